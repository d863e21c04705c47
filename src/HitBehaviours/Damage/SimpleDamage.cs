/*
 * Deals a fixed damage, scaled by the upgrade stat, to a receiver tagged Player; other tags are
 * ignored.
 */
using UnityEngine;
using Core.Shooting;

namespace HitBehaviours.Damage {
	public class SimpleDamage : IHitBehaviour {
		public SimpleDamage(float damage, Upgrades upgrades) {
			Damage = damage;
			Upgrade = new Upgrade(
				"Damage",
				"That's a lot of damage!",
				"Damage",
				upgrades
			);
		}

		public float Damage { get; set; }

		public void OnHit(Rigidbody sender, GameObject receiver, int upgradeLevel) {
			if (receiver.tag.Equals("Player")) {
				// Example: Damage 10 with stat 1.5 deals 15.
				receiver.GetComponent<Health>().TakeDamage(Damage * Upgrade.upgrades.upgrade[upgradeLevel].stat);
			}
		}

		public HitType type { get; }

		public Upgrade Upgrade { get; set; }
	}
}
