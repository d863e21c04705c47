/*
 * On/off menu toggle. A submit or a click flips isOn, rewrites the label from onText or offText,
 * plays a sound and invokes a configurable UnityEvent. Start only writes the label for the
 * serialized isOn.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UI
{
	[RequireComponent(typeof(AudioSource))]
	public class SettingToggle : MonoBehaviour, ISubmitHandler, IPointerClickHandler
	{
		#region Fields

		[SerializeField]
		private TMP_Text toggleText;
		[SerializeField]
		private string onText = "On";
		[SerializeField]
		private string offText = "Off";
		public bool isOn;
		[SerializeField]
		private AudioClip toggleSound;
		private AudioSource audioSource;
		[SerializeField]
		private UnityEvent action;
		#endregion

		#region Methods

		private void Start()
		{
			audioSource = GetComponent<AudioSource>();
			ApplyText();
		}

		/// <summary>
		/// The flag flips before the event fires, so listeners read the new isOn value.
		/// </summary>
		private void Toggle()
		{
			isOn = !isOn;
			ApplyText();
			audioSource.clip = toggleSound;
			audioSource.Play();
			action?.Invoke();
		}

		private void ApplyText()
		{
			toggleText.text = isOn ? onText : offText;
		}

		public void OnSubmit(BaseEventData eventData)
		{
			Toggle();
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			Toggle();
		}
		#endregion
	}
}
