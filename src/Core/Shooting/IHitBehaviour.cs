using UnityEngine;

namespace Core.Shooting {
	public interface IHitBehaviour : IBehaviour {
		HitType type { get; }

		void OnHit(Rigidbody sender, GameObject receiver, int upgradeLevel);
	}
}
