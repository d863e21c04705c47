using System.Collections.Generic;
using System.Linq;

namespace Core.Shooting {
	public static class BulletConfigurationManager {
		/// <summary>
		/// One configuration per player id, kept across scene loads.
		/// </summary>
		public static List<BulletConfiguration> PlayerConfigs { get; } =
			Enumerable.Range(0, PlayerManager.MaxPlayerCount).Select(_ => new BulletConfiguration()).ToList();
	}
}
