/*
 * Moves a bullet outward until its next step reaches Range, then homes it back to the firing
 * player and destroys it on arrival; the bullet's isReturningToSender flag holds the phase between
 * calls.
 */
using Core.Shooting;
using UnityEngine;

namespace FlyBehaviours {
	public class BoomerangFlight : IFlyBehaviour {
		const float returningDestroyDistance = 2f;

		public BoomerangFlight(float range, float speed, Upgrades upgrades) {
			Range = range;
			Speed = speed;
			this.Upgrade = new Upgrade(
				"Boomerang",
				"At maximum range your projectile returns to you.",
				"Speed",
				upgrades
			);
		}

		public float Range { get; set; }
		public float Speed { get; set; }

		public bool ContinueAtMaxRange { get; set; } = true;

		public Vector3 Fly(Bullet owner, int upgradeLevel) {
			// The upgrade stat scales the step in both phases.
			float frameSpeed = Time.deltaTime * Speed * Upgrade.upgrades.upgrade[upgradeLevel].stat;

			Vector3 movement;
			if (!owner.isReturningToSender) {
				movement = owner.direction.normalized * frameSpeed;

				// The step that reaches Range is still returned outward; the turn starts on the
				// next call.
				if (owner.distanceTraveled + movement.magnitude >= Range) {
					owner.isReturningToSender = true;
				}

				return movement;
			}
			if (owner.playerCollider == null) {
				owner.Destroy();
				return Vector3.zero;
			}

			Vector3 directionToPlayer = owner.playerCollider.transform.position - owner.transform.position;

			// A squared distance under 2 means within about 1.41 units; this frame's step is still
			// returned.
			if (directionToPlayer.sqrMagnitude < returningDestroyDistance) {
				owner.Destroy();
			}

			return directionToPlayer.normalized * frameSpeed;
		}

		public Upgrade Upgrade { get; set; }
	}
}
