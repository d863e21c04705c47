/*
 * Applies a horizontal push away from the bullet to a hit player, with strength knockBackStrength
 * times the upgrade stat.
 */
using Core.Shooting;
using UnityEngine;

namespace HitBehaviours.Displacement {
	public class SimpleKnockback : IHitBehaviour  {
		private float knockBackStrength;
		public SimpleKnockback(float knockBackStrength, Upgrades upgrades) {
			this.knockBackStrength = knockBackStrength;
			Upgrade = new Upgrade(
				"Knockback",
				"Yeet enemies!",
				"Knockback Strength",
				upgrades);
		}

		public void OnHit(Rigidbody sender, GameObject receiver, int upgradeLevel) {
			if (receiver.tag.Equals("Player")) {
				Vector3 direction = receiver.transform.position - sender.transform.position;
				// The vertical offset is dropped before normalizing, so height differences neither
				// lift the target nor weaken the push.
				direction.y = 0f;
				receiver.GetComponent<Rigidbody>().AddForce(direction.normalized * (knockBackStrength * Upgrade.upgrades.upgrade[upgradeLevel].stat));
			}
		}

		public Upgrade Upgrade { get; set; }

		public HitType type { get; } = HitType.Displacement;
	}
}
