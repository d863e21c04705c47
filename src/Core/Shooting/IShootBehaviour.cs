using UnityEngine;

namespace Core.Shooting {
	public interface IShootBehaviour : IBehaviour {
		Bullet Shoot(IBulletProvider provider, BulletConfiguration configuration, Vector3 position, Vector3 direction, int controllerId, Collider playerCollider, EffectsGroup bulletEffect, int upgradeLevel);
	}
}
