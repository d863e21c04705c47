using TMPro;
using UnityEngine;

/// <summary>
/// One player's shop panel: the selected spell's name, description and cost.
/// </summary>
public class BuyPanel : MonoBehaviour
{
	#region Fields

	[SerializeField]
	private TextMeshProUGUI nameText;
	[SerializeField]
	private TextMeshProUGUI descriptionText;
	[SerializeField]
	private TextMeshProUGUI costText;
	#endregion

	#region Methods

	public void SetName(string spellName)
	{
		nameText.text = spellName;
	}

	public void SetDescription(string description)
	{
		descriptionText.text = description;
	}

	/// <summary>
	/// htmlColour is an RGBA hex string without the leading '#'.
	/// </summary>
	public void SetCost(int cost, int points, string htmlColour)
	{
		costText.text = $"<color=#{htmlColour}>{cost}</color> / {points} points";
	}
	#endregion
}
