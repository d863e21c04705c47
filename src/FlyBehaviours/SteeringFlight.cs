/*
 * Gives a bullet a per-frame step along the right-stick aim of the firing controller, and falls
 * back to the bullet's own direction when no aim is read.
 */
using Core.Shooting;
using UnityEngine;

namespace FlyBehaviours {
	public class SteeringFlight : IFlyBehaviour {
		public SteeringFlight(float range, float speed, Upgrades upgrades) {
			Range = range;
			Speed = speed;
			this.Upgrade = new Upgrade(
				"Steering spell",
				"Steer your spell with right stick.",
				"Speed",
				upgrades
			);
		}

		public float Range { get; set; }
		public float Speed { get; set; }
		public bool ContinueAtMaxRange { get; set; }

		public Vector3 Fly(Bullet owner, int upgradeLevel) {
			if (Movement.TryGetAxisAim(owner.controllerId, out Vector3 axis)) {
				// Step length is deltaTime times Speed times the upgrade stat, the same in both
				// branches.
				return axis.normalized * (Time.deltaTime * Speed * Upgrade.upgrades.upgrade[upgradeLevel].stat);
			}
			else {
				return owner.direction.normalized * (Time.deltaTime * Speed * Upgrade.upgrades.upgrade[upgradeLevel].stat);
			}
		}

		public Upgrade Upgrade { get; set; }
	}
}
