namespace Core.Shooting {
	/// <summary>
	/// Shop text and prices of one behaviour, per level of its Upgrades asset.
	/// </summary>
	public class Upgrade {
		private readonly string name;
		private readonly string description;
		private readonly string statName;
		public Upgrades upgrades;

		public Upgrade(string name, string description, string statName, Upgrades upgrades) {
			this.name = name;
			this.description = description;
			this.statName = statName;
			this.upgrades = upgrades;
		}

		public string GetName() {
			return name;
		}

		public string GetDescription() {
			return description;
		}

		/// <summary>
		/// What buying the level gives: its stat as it is, or as a change from the base of 1.
		/// </summary>
		public string GetUpgradeDescription(int level) {
			float stat = upgrades.upgrade[level].stat;
			return upgrades.isAbsolute ? $"{statName}: {stat}" : $"{statName}: +{(stat - 1) * 100:0}%";
		}

		public int GetCost(int level) {
			return upgrades.upgrade[level].cost;
		}
	}
}
