/*
 * Turns the sibling option picker into a volume control, in steps of 5 from 0 to 100, for one
 * exposed AudioMixer parameter. Start reads the parameter in decibels and selects the matching
 * step. OnVolumeChanged converts the chosen step back to decibels and writes it.
 */
using System.Linq;
using Core;
using UI;
using UnityEngine;
using UnityEngine.Audio;

[RequireComponent(typeof(SettingOptions))]
public class VolumeOption : MonoBehaviour
{
	#region Fields

	private SettingOptions options;
	[SerializeField]
	private AudioMixer mixer;
	[SerializeField]
	private string mixerParameterName;
	#endregion

	#region Methods

	// Start is called before the first frame update
	private void Start()
	{
		options = GetComponent<SettingOptions>();
		options.options.Clear();

		// Twenty-one entries, "0" to "100", so the index times 5 gives the volume.
		for (int i = 0; i <= 100; i += 5)
		{
			options.options.Add(i.ToString());
		}

		mixer.GetFloat(mixerParameterName, out float volumeDb);
		// E.g. -6 dB becomes about 50.1, which rounds to 50 and selects index 10. A rounded value
		// with no entry gives null.
		string currentOption = GetOptionFromVolume(Mathf.RoundToInt(ConvertDecibelsToVolume(volumeDb) / 5f) * 5);

		options.SetOptionsText(currentOption);
		options.currentIndex = options.options.IndexOf(currentOption);
	}

	private string GetOptionFromVolume(int volume)
	{
		return options.options.FirstOrDefault(s => s == volume.ToString());
	}

	public void OnVolumeChanged()
	{
		mixer.SetFloat(mixerParameterName, ConvertVolumeToDecibels(float.Parse(options.options[options.currentIndex])));
	}

	private float ConvertVolumeToDecibels(float volume)
	{
		if (volume > 0.01f)
		{
			// Converts a percentage to decibels: 50 gives about -6 dB and 100 gives 0 dB. 0 maps
			// to -80 dB, because the log of 0 is undefined.
			return 20 * Mathf.Log(volume / 100, 10);
		}

		return -80;
	}

	private float ConvertDecibelsToVolume(float decibels)
	{
		if (decibels <= -80)
		{
			return 0;
		}

		return 100 * Mathf.Pow(10, decibels / 20);
	}






	#endregion
}
