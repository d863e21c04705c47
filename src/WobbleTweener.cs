/*
 * Plays a short scale shake on a RectTransform. Any running tween on it finishes first, so shakes
 * don't stack, and the shake ignores Time.timeScale.
 */
using DG.Tweening;
using UnityEngine;

public class WobbleTweener : MonoBehaviour
{
	#region Fields

	[SerializeField]
	private Vector3 wobble = Vector3.zero;
	[SerializeField]
	private float multiplier = 0.2f;
	[SerializeField]
	private float duration = 0.3f;
	[SerializeField]
	private RectTransform rect;
	#endregion

	#region Methods

	public void Wobble()
	{
		rect.DOComplete();
		rect.DOShakeScale(duration, wobble * multiplier, 10, 90, true).SetUpdate(true);
	}
	#endregion

}
