using UnityEngine;

namespace Core.Shooting {
	public interface IBulletProvider {
		Bullet GetBullet(Vector3 position, Vector3 direction, BulletConfiguration configuration, int controllerId, Collider playerCollider, EffectsGroup bulletEffect, float size);
	}
}
