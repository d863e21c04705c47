/*
 * Asset of per-player colors and materials, indexed by player id 0 to 3.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Player Colors", menuName = "Player Colors")]
public class PlayerAppearance : ScriptableObject
{
    public Color[] colors = new Color[4];
    public Material[] materials = new Material[4];
}
