namespace Core.Shooting {
	/// <summary>
	/// Damage comes first: it is the type of a behaviour that sets none.
	/// </summary>
	public enum HitType {
		Damage,
		Displacement,
		Effect
	}
}
