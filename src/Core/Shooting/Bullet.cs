using UnityEngine;

namespace Core.Shooting {
	/// <summary>
	/// Flies by its configuration's fly behaviour, or straight at its own speed where there is none,
	/// and applies the configuration's hit behaviours to the first collider it touches.
	/// </summary>
	public class Bullet : MonoBehaviour {
		[SerializeField]
		private float speed = 20f;
		[SerializeField]
		private float range = 20f;

		public BulletConfiguration configuration;
		public Vector3 direction;
		public float distanceTraveled;
		public bool isReturningToSender;
		public Collider playerCollider;
		public int controllerId;

		private void Update() {
			IFlyBehaviour flight = configuration.FlyBehaviour;
			Vector3 step = flight == null
				? direction.normalized * (speed * Time.deltaTime)
				: flight.Fly(this, configuration.GetLevelForUpgrade(flight.Upgrade));

			transform.position += step;
			distanceTraveled += step.magnitude;

			if (distanceTraveled >= (flight?.Range ?? range) && !(flight?.ContinueAtMaxRange ?? false)) {
				Destroy();
			}
		}

		private void OnTriggerEnter(Collider other) {
			if (other == playerCollider) {
				return;
			}

			foreach (IHitBehaviour hit in configuration.HitBehaviour) {
				if (hit != null) {
					hit.OnHit(GetComponent<Rigidbody>(), other.gameObject, configuration.GetLevelForUpgrade(hit.Upgrade));
				}
			}

			Destroy();
		}

		public void Destroy() {
			Destroy(gameObject);
		}
	}
}
