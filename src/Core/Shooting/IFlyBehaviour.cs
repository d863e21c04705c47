using UnityEngine;

namespace Core.Shooting {
	public interface IFlyBehaviour : IBehaviour {
		float Range { get; }
		float Speed { get; }
		/// <summary>
		/// When false, the bullet is destroyed once it has flown Range.
		/// </summary>
		bool ContinueAtMaxRange { get; }

		/// <summary>
		/// This frame's step of the bullet.
		/// </summary>
		Vector3 Fly(Bullet owner, int upgradeLevel);
	}
}
