namespace Core.Shooting {
	public interface ICooldown {
		float Cooldown { get; }
		float RemainingCooldown { get; set; }

		void UpdateCooldown();
	}
}
