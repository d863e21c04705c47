/*
 * Asset holding an array of upgrade levels and an isAbsolute flag, editable in the editor.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Spell Upgrade", menuName = "SpellUpgrade")]
public class Upgrades : ScriptableObject
{
	public UpgradeLevel[] upgrade;

	public bool isAbsolute;
}
