/*
 * Computes BaseValue times (distance / Amortization) raised to Exponent times ExponentMultiplier.
 */
using UnityEngine;

namespace HitBehaviours {
	public static class RangeHelper {
		public static float GetAbsoluteValue(float distance, IRange range) {
			float amortization = distance / range.Amortization;

			float exponent = range.Exponent * range.ExponentMultiplier;
			// Example: base 10, amortization 5, distance 10, exponent 1 and multiplier 2 give 10 ×
			// 2² = 40.
			float value = range.BaseValue * Mathf.Pow(amortization, exponent);

			return value;
		}
	}
}
