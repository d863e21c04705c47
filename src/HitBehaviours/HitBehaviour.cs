/*
 * Holds a bullet's hit behaviours in three slots by HitType: one damage, one displacement and a
 * set of effects. TryAdd routes each behaviour by its type and replaces the single slots, and
 * enumeration yields the slots in a fixed order.
 */
using System.Collections;
using System.Collections.Generic;
using Core.Shooting;
using UnityEngine;

namespace HitBehaviours {
	public class HitBehaviour : IEnumerable<IHitBehaviour> {
		public HashSet<IHitBehaviour> Effects { get; } = new HashSet<IHitBehaviour>();
		public IHitBehaviour Displacement { get; private set; }
		public IHitBehaviour Damage { get; private set; }

		public bool TryAdd(IHitBehaviour hit) {
			switch (hit.type) {
				case HitType.Damage: {
					// Returns true only if a different instance replaces the slot; re-adding the
					// same one returns false.
					bool hasChanged = Damage != hit;
					Damage = hit;
					return hasChanged;
				}
				case HitType.Displacement: {
					bool hasChanged = Displacement != hit;
					Displacement = hit;
					return hasChanged;
				}
				case HitType.Effect:
					return Effects.Add(hit);
				default: {
					Debug.Log($"Couldn't add Hitbehaviour '{hit}' because the HitType '{hit.type}' is not supported!");
					return false;
				}
			}
		}

		public IEnumerator<IHitBehaviour> GetEnumerator() {
			// An unset slot is yielded as null, and both single slots come before any effects.
			yield return Displacement;
			yield return Damage;
			foreach (IHitBehaviour behaviour in Effects) {
				yield return behaviour;
			}
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
	}
}
