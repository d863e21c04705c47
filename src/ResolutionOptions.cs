/*
 * Fills the sibling option picker with a fixed list of fourteen resolutions and applies the one
 * picked. Start builds the list, copies its "WxH" labels into the picker and shows the current
 * screen resolution as the text. OnResolutionOptionChanged reads the picker's index and sets that
 * size, keeping the current full-screen mode.
 */
using System.Collections.Generic;
using System.Linq;
using UI;
using UnityEngine;

[RequireComponent(typeof(SettingOptions))]
public class ResolutionOptions : MonoBehaviour
{
	#region Fields

	private SettingOptions options;
	private List<Vector2Int> stuff;
	#endregion

	#region Methods

	// Start is called before the first frame update
	private void Start()
	{
		options = GetComponent<SettingOptions>();

		stuff = new List<Vector2Int>
		{
			new Vector2Int(800, 600),
			new Vector2Int(1024, 768),
			new Vector2Int(1280, 720),
			new Vector2Int(1280, 960),
			new Vector2Int(1440, 1080),
			new Vector2Int(1600, 1200),
			new Vector2Int(1920, 1080),
			new Vector2Int(1920, 1440),
			new Vector2Int(2560, 1440),
			new Vector2Int(2560, 1920),
			new Vector2Int(3200, 1800),
			new Vector2Int(3200, 2400),
			new Vector2Int(3840, 2160),
			new Vector2Int(4096, 2160),
		};

		options.options = stuff.Select(s => string.Format("{0}x{1}", s.x, s.y)).ToList();
		options.SetOptionsText(string.Format("{0}x{1}", Screen.currentResolution.width, Screen.currentResolution.height));
	}

	public void OnResolutionOptionChanged()
	{
		// Indexes the list built in Start with the picker's index, so the labels and this list
		// must stay in the same order.
		Screen.SetResolution(stuff[options.currentIndex].x, stuff[options.currentIndex].y, Screen.fullScreenMode);
	}
	#endregion





}
