namespace Core.Shooting {
	public interface IBehaviour {
		Upgrade Upgrade { get; }
	}
}
