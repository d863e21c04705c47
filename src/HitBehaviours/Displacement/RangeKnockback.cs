/*
 * Pushes a hit player away from the bullet with a force that depends on the bullet's travelled
 * distance, using the same RangeHelper formula as range damage.
 */
using Core.Shooting;
using UnityEngine;

namespace HitBehaviours.Displacement {
	public class RangeKnockback : IHitBehaviour, IRange {
		public RangeKnockback(float knockbackStrength, float rangeFactor, float exponent, Upgrades upgrades) {
			Amortization = rangeFactor;
			Exponent = exponent;
			type = HitType.Displacement;
			BaseValue = knockbackStrength;
			Upgrade = new Upgrade(
				"Knock back hit",
				"On activation knocks targets in range back.",
				"Strength",
				upgrades
			);
		}

		public Upgrade Upgrade { get; set; }

		public HitType type { get; }

		public void OnHit(Rigidbody sender, GameObject receiver, int upgradeLevel) {
			if (receiver.tag.Equals("Player")) {
				// Must come before the helper call, which reads this property; the upgrade stat
				// multiplies the exponent.
				ExponentMultiplier = Upgrade.upgrades.upgrade[upgradeLevel].stat;
				//Get distance traveled
				float distanceTraveled = sender.GetComponent<Bullet>().distanceTraveled;

				float value = RangeHelper.GetAbsoluteValue(distanceTraveled, this);

				//Calculate direction from shot to target
				Vector3 direction = receiver.transform.position - sender.transform.position;
				// Zeroing y keeps the push horizontal, and normalizing afterwards keeps its
				// magnitude equal to the computed value.
				direction.y = 0f;
				receiver.GetComponent<Rigidbody>().AddForce(direction.normalized * value);
			}
		}

		public float BaseValue { get; set; }
		public float Amortization { get; set; }
		public float Exponent { get; set; }
		public float ExponentMultiplier { get; set; }
	}
}
