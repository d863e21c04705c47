namespace HitBehaviours {
	/// <summary>
	/// Values RangeHelper scales by the distance a bullet has flown.
	/// </summary>
	public interface IRange {
		float BaseValue { get; }
		float Amortization { get; }
		float Exponent { get; }
		float ExponentMultiplier { get; }
	}
}
