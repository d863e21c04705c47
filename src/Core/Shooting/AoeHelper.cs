using System;
using UnityEngine;

namespace Core.Shooting {
	public static class AoeHelper {
		/// <summary>
		/// Calls action for every collider within range of the source, leaving out the source's own.
		/// </summary>
		public static void ApplyAoe(GameObject source, float range, Action<Collider> action) {
			foreach (Collider collider in Physics.OverlapSphere(source.transform.position, range)) {
				if (collider.gameObject != source) {
					action(collider);
				}
			}
		}
	}
}
