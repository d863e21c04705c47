using UnityEngine;

namespace Core.Shooting {
	public class BulletSpawner : Singleton<BulletSpawner>, IBulletProvider {
		[SerializeField]
		private GameObject bulletPrefab;

		public Bullet GetBullet(Vector3 position, Vector3 direction, BulletConfiguration configuration, int controllerId, Collider playerCollider, EffectsGroup bulletEffect, float size) {
			GameObject instance = Instantiate(bulletPrefab, position, Quaternion.LookRotation(direction, Vector3.up));
			instance.transform.localScale *= size;

			Bullet bullet = instance.GetComponent<Bullet>();
			bullet.configuration = configuration;
			bullet.direction = direction;
			bullet.controllerId = controllerId;
			bullet.playerCollider = playerCollider;
			return bullet;
		}
	}
}
