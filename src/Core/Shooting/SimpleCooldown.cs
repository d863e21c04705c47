using UnityEngine;

namespace Core.Shooting {
	public class SimpleCooldown : ICooldown {
		public SimpleCooldown(float cooldown, float remainingCooldown) {
			Cooldown = cooldown;
			RemainingCooldown = remainingCooldown;
		}

		public float Cooldown { get; }
		public float RemainingCooldown { get; set; }

		public void UpdateCooldown() {
			RemainingCooldown -= Time.deltaTime;
		}
	}
}
