/*
 * On hitting a player, attaches a new damage-over-time component that carries the damage amount
 * and duration; each hit adds another component.
 */
using Core.Shooting;
using UnityEngine;

namespace HitBehaviours.Effect {
	public class DotShot : IHitBehaviour {
		public float DamageAmount { get; set; }
		public float TimeLeft { get; set; }

		public DotShot(float damageAmount, float timeLeft, Upgrades upgrades) {
			DamageAmount = damageAmount;
			TimeLeft = timeLeft;

			Upgrade = new Upgrade(
				"Poison effect",
				"Applies damage over time effect.",
				"Damage",
				upgrades
			);
		}

		public HitType type { get; } = HitType.Effect;

		public void OnHit(Rigidbody sender, GameObject receiver, int upgradeLevel) {
			// Might want to change that if a shot ever wants to damage itself or something.
			if (!receiver.tag.Equals("Player"))
				return;

			DamageOverTimeComponent overTimeComponent = receiver.AddComponent<DamageOverTimeComponent>();
			// The stat is raised to the upgrade level, so upgrades compound: level 0 gives a
			// factor of 1, and stat 1.5 at level 2 gives 2.25.
			overTimeComponent.DamageAmount = DamageAmount * Mathf.Pow(Upgrade.upgrades.upgrade[upgradeLevel].stat, upgradeLevel);
			overTimeComponent.timeLeft = TimeLeft;
		}

		public Upgrade Upgrade { get; set; }
	}
}
