using System.Collections.Generic;
using System.Linq;
using HitBehaviours;

namespace Core.Shooting {
	/// <summary>
	/// One player's spells and the level of each. Owns the single shot and simple damage from the start.
	/// </summary>
	public class BulletConfiguration {
		private readonly Dictionary<Upgrade, int> levels = new Dictionary<Upgrade, int>();

		public BulletConfiguration() {
			levels.Add(ShootBehaviour.Upgrade, 0);
			TryAdd(BehaviourConfigurations.simpleDamage);
		}

		public IShootBehaviour ShootBehaviour { get; } = BehaviourConfigurations.singleShot;
		public IFlyBehaviour FlyBehaviour { get; private set; }
		public HitBehaviour HitBehaviour { get; } = new HitBehaviour();

		private IEnumerable<IBehaviour> OwnedBehaviours =>
			new IBehaviour[] { ShootBehaviour, FlyBehaviour }.Concat(HitBehaviour).Where(behaviour => behaviour != null);

		public List<IBehaviour> GetNewSpells() {
			return BehaviourConfigurations.shopBehaviours.Where(behaviour => !HasUpgrade(behaviour.Upgrade)).ToList();
		}

		public List<IBehaviour> GetUpgradableSpells() {
			return OwnedBehaviours.Where(behaviour => levels[behaviour.Upgrade] < behaviour.Upgrade.upgrades.upgrade.Length - 1).ToList();
		}

		public bool HasUpgrade(Upgrade upgrade) {
			return levels.ContainsKey(upgrade);
		}

		/// <summary>
		/// -1 where the upgrade is not owned.
		/// </summary>
		public int GetLevelForUpgrade(Upgrade upgrade) {
			return levels.TryGetValue(upgrade, out int level) ? level : -1;
		}

		/// <summary>
		/// A fly behaviour replaces the one before; a hit behaviour may replace the one of its type.
		/// What is replaced is no longer owned. Returns true only when something changed.
		/// </summary>
		public bool TryAdd(IBehaviour behaviour) {
			IBehaviour replaced;
			switch (behaviour) {
				case IFlyBehaviour fly when fly != FlyBehaviour:
					replaced = FlyBehaviour;
					FlyBehaviour = fly;
					break;
				case IHitBehaviour hit:
					replaced = hit.type == HitType.Damage ? HitBehaviour.Damage : hit.type == HitType.Displacement ? HitBehaviour.Displacement : null;
					if (!HitBehaviour.TryAdd(hit)) {
						return false;
					}
					break;
				default:
					return false;
			}

			if (replaced != null) {
				levels.Remove(replaced.Upgrade);
			}
			levels[behaviour.Upgrade] = 0;
			return true;
		}

		/// <summary>
		/// One level up, if owned and below its last level.
		/// </summary>
		public bool TryUpgrade(Upgrade upgrade) {
			if (!levels.TryGetValue(upgrade, out int level) || level >= upgrade.upgrades.upgrade.Length - 1) {
				return false;
			}

			levels[upgrade] = level + 1;
			return true;
		}
	}
}
