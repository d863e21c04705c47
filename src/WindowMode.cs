/*
 * Each call flips between windowed and exclusive full screen; the first call always goes windowed.
 */
using UI;
using UnityEngine;

[RequireComponent(typeof(SettingToggle))]
public class WindowMode : MonoBehaviour
{
	#region Fields

	private bool isWindowed;
	#endregion

	#region Methods

	public void ToggleWindow()
	{
		isWindowed = !isWindowed;
		Screen.fullScreenMode = isWindowed ? FullScreenMode.Windowed : FullScreenMode.ExclusiveFullScreen;
	}
	#endregion
}
