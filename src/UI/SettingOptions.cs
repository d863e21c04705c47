/*
 * Left/right option picker for menus. It shows options[currentIndex] in a text, and steps the
 * index on left/right navigation or through Next and Previous. After each step it plays a switch
 * sound and invokes a configurable UnityEvent. The arrow buttons show while the control is
 * selected or hovered. A held left mouse button clears keyboard selection, so the mouse and
 * navigation do not both drive the picker. Other components fill options and may set currentIndex
 * and the text directly.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UI
{
	[RequireComponent(typeof(AudioSource))]
	public class SettingOptions : MonoBehaviour, IMoveHandler, ISelectHandler, IDeselectHandler, IPointerEnterHandler, IPointerExitHandler, IUpdateSelectedHandler
	{
		#region Fields

		[SerializeField]
		private TMP_Text text;
		public List<string> options = new List<string>();
		/// <summary>
		/// Index into options. Owners such as VolumeOption set it directly to match the text they
		/// show.
		/// </summary>
		public int currentIndex;
		[SerializeField]
		private bool allowLooping = true;
		[SerializeField]
		private RectTransform leftButton;
		[SerializeField]
		private RectTransform rightButton;
		[SerializeField]
		private AudioClip switchSound;
		private AudioSource audioSource;
		[SerializeField]
		private UnityEvent action;
		#endregion

		#region Methods

		private void Start()
		{
			audioSource = GetComponent<AudioSource>();
			SetDirectionButtonsActive(false);
		}

		public void SetOptionsText(string optionsText)
		{
			text.text = optionsText;
		}

		public void OnMove(AxisEventData eventData)
		{
			switch (eventData.moveDir)
			{
				case MoveDirection.Left:
					Previous();
					return;
				case MoveDirection.Right:
					Next();
					return;
			}
		}

		public void Next()
		{
			currentIndex++;

			if (allowLooping)
			{
				// Wraps past the last entry back to 0. options must hold at least one entry, or
				// the modulo divides by zero.
				currentIndex %= options.Count;
			}
			else if (currentIndex >= options.Count)
			{
				currentIndex = options.Count - 1;
			}

			text.text = options[currentIndex];
			audioSource.clip = switchSound;
			audioSource.Play();
			action?.Invoke();
		}

		public void Previous()
		{
			currentIndex--;

			if (allowLooping)
			{
				// In C#, % keeps the sign, so stepping back from 0 with 14 options gives -1, and
				// the next lines turn that into 13.
				currentIndex %= options.Count;
				if (currentIndex < 0)
				{
					currentIndex = options.Count + currentIndex;
				}
			}
			else if (currentIndex < 0)
			{
				currentIndex = 0;
			}

			text.text = options[currentIndex];
			audioSource.clip = switchSound;
			audioSource.Play();
			action?.Invoke();
		}

		private void SetDirectionButtonsActive(bool active)
		{
			leftButton.gameObject.SetActive(active);
			rightButton.gameObject.SetActive(active);
		}

		public void OnSelect(BaseEventData eventData)
		{
			SetDirectionButtonsActive(true);
		}

		public void OnDeselect(BaseEventData eventData)
		{
			// The buttons stay up while the left mouse button is held, so a click that deselects
			// the control does not hide them.
			if (!eventData.currentInputModule.input.GetMouseButton(0))
			{
				SetDirectionButtonsActive(false);
			}
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			SetDirectionButtonsActive(true);
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			SetDirectionButtonsActive(false);
		}

		public void OnUpdateSelected(BaseEventData eventData)
		{
			// Any held left click drops the selection, which leaves the pointer handlers in charge
			// of the buttons.
			if (eventData.currentInputModule.input.GetMouseButton(0))
			{
				EventSystem.current.SetSelectedGameObject(null);
			}
		}
		#endregion
	}
}
