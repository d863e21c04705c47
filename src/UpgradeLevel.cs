using System;

/// <summary>
/// One level of an Upgrades asset: the stat it gives and what it costs.
/// </summary>
[Serializable]
public class UpgradeLevel
{
	public float stat;
	public int cost;
}
