/*
 * On hitting a player, attaches a new slow component with a percentage and a duration; the base
 * percentage is clamped to 0–100 at construction.
 */
using UnityEngine;
using Core.Shooting;

namespace HitBehaviours.Effect {
	public class SlowShot : IHitBehaviour {
		//0% = no slow; 100% = max slow (could disable movement; values above would let the enemy move faster)
		public SlowShot(float slowPercent, float time, Upgrades upgrades) {
			SlowPercent = Mathf.Clamp(slowPercent, 0f, 100f);
			Time = time;
			Upgrade = new Upgrade(
				"Slow effect",
				"Slows enemies on hit.",
				"Slow effect",
				upgrades
			);
		}

		public Upgrade Upgrade { get; set; }

		public HitType type { get; } = HitType.Effect;
		public float SlowPercent { get; }

		public float Time { get; }

		public void OnHit(Rigidbody sender, GameObject receiver, int upgradeLevel) {
			if (receiver.tag.Equals("Player")) {
				SlowComponent slowComponent = receiver.AddComponent<SlowComponent>();
				// The upgrade stat raised to the level compounds the base: 20% with stat 1.2 at
				// level 2 gives 28.8%.
				slowComponent.SlowPercent = SlowPercent * Mathf.Pow(Upgrade.upgrades.upgrade[upgradeLevel].stat, upgradeLevel);
				slowComponent.Duration = Time;
			}
		}
	}
}
