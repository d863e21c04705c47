/*
 * Asset with two colours: the shop shows costs red when unaffordable and green otherwise.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New UI Colors", menuName = "UI Colors")]
public class UIColours : ScriptableObject
{
	public Color red;
	public Color green;
}
