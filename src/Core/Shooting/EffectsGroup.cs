using System;
using UnityEngine;

namespace Core.Shooting {
	[Serializable]
	public class EffectsGroup {
		public GameObject projectile;
	}
}
