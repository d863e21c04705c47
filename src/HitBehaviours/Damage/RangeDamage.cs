/*
 * Damages a hit player by an amount that grows with how far the bullet flew, computed through
 * RangeHelper from this object's base value, amortization and exponent.
 */
using Core.Shooting;
using UnityEngine;

namespace HitBehaviours.Damage {
	public class RangeDamage : IHitBehaviour, IRange {
		public RangeDamage(float baseDamage, float rangeFactor, float exponent, Upgrades upgrades) {
			BaseValue = baseDamage;
			Amortization = rangeFactor;
			Exponent = exponent;
			Upgrade = new Upgrade(
				"Range-based damage",
				"Damage scales with distance traveled.",
				"Damage",
				upgrades
			);
		}

		public Upgrade Upgrade { get; set; }

		public HitType type { get; }

		public float BaseValue { get; set; }
		public float Amortization { get; set; }
		public float Exponent { get; set; }
		public float ExponentMultiplier { get; set; }

		public void OnHit(Rigidbody sender, GameObject receiver, int upgradeLevel) {
			if (receiver.tag.Equals("Player")) {
				// Set before the helper call because RangeHelper reads ExponentMultiplier from
				// this instance, so the upgrade stat scales the exponent rather than the damage.
				ExponentMultiplier = Upgrade.upgrades.upgrade[upgradeLevel].stat;
				//Get distance traveled
				float distanceTraveled = sender.GetComponent<Bullet>().distanceTraveled;

				float value = RangeHelper.GetAbsoluteValue(distanceTraveled, this);

				receiver.GetComponent<Health>().TakeDamage(value);
			}
		}
	}
}
