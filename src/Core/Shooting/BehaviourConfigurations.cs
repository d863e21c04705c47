using FlyBehaviours;
using HitBehaviours.Damage;
using HitBehaviours.Displacement;
using HitBehaviours.Effect;
using UnityEngine;

namespace Core.Shooting {
	/// <summary>
	/// The behaviours of the game and their upgrade levels. Stats multiply the base values.
	/// </summary>
	public static class BehaviourConfigurations {
		public const float MeleeAoeRange = 2.5f;
		public const float MeleeCooldown = 1f;
		public const float ShootCooldown = 0.5f;
		public const int DefaultUpgradeLevel = 0;

		public static readonly SingleShot singleShot = new SingleShot(ShootCooldown, Levels((1f, 0), (1.5f, 2), (2f, 3)));
		public static readonly SimpleKnockback simpleKnockback = new SimpleKnockback(400f, Levels((1f, 1), (1.5f, 2), (2f, 3)));
		public static readonly SimpleDamage simpleDamageMelee = new SimpleDamage(5f, Levels((1f, 0)));

		public static readonly BoomerangFlight boomerangFlight = new BoomerangFlight(12f, 15f, Levels((1f, 2), (1.25f, 2), (1.5f, 3)));
		public static readonly SteeringFlight steeringFlight = new SteeringFlight(20f, 12f, Levels((1f, 2), (1.25f, 2), (1.5f, 3)));
		public static readonly SimpleDamage simpleDamage = new SimpleDamage(10f, Levels((1f, 0), (1.5f, 2), (2f, 3)));
		public static readonly RangeDamage rangeDamage = new RangeDamage(10f, 10f, 1f, Levels((1f, 2), (1.2f, 2), (1.4f, 3)));
		public static readonly RangeKnockback rangeKnockback = new RangeKnockback(400f, 10f, 1f, Levels((1f, 2), (1.2f, 2), (1.4f, 3)));
		public static readonly DotShot dotShot = new DotShot(5f, 3f, Levels((1.2f, 1), (1.2f, 2), (1.2f, 3)));
		public static readonly SlowShot slowShot = new SlowShot(40f, 2f, Levels((1.1f, 1), (1.1f, 2), (1.1f, 3)));

		/// <summary>
		/// What the shop sells.
		/// </summary>
		public static readonly IBehaviour[] shopBehaviours = {
			boomerangFlight, steeringFlight, simpleDamage, rangeDamage, simpleKnockback, rangeKnockback, dotShot, slowShot
		};

		private static Upgrades Levels(params (float stat, int cost)[] levels) {
			Upgrades upgrades = ScriptableObject.CreateInstance<Upgrades>();
			upgrades.upgrade = new UpgradeLevel[levels.Length];
			for (int i = 0; i < levels.Length; i++) {
				upgrades.upgrade[i] = new UpgradeLevel { stat = levels[i].stat, cost = levels[i].cost };
			}
			return upgrades;
		}
	}
}
