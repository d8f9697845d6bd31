/*
 * Sets a slider's value at once, or animates it with a coroutine that lerps from one fraction to
 * the other over the given seconds of frame time.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Animates a slider's value from one fraction to another.
/// </summary>
public class TweenSlider : MonoBehaviour
{
	public UISlider slider;

	public void DoTweenSlider(float from, float to, float duration)
	{
		if (slider == null)
			slider = GetComponent<UISlider>();
		// A new call replaces any running tween, so two never fight over the value.
		StopAllCoroutines();
		// An inactive object cannot run the coroutine, so it jumps straight to the end value.
		if (!gameObject.activeInHierarchy || duration <= 0f)
		{
			slider.sliderValue = to;
			return;
		}
		StartCoroutine(tween(from, to, duration));
	}

	IEnumerator tween(float from, float to, float duration)
	{
		float elapsed = 0f;
		slider.sliderValue = from;
		while (elapsed < duration)
		{
			elapsed += Time.deltaTime;
			slider.sliderValue = Mathf.Lerp(from, to, Mathf.Clamp01(elapsed / duration));
			yield return null;
		}
		slider.sliderValue = to;
	}
}
