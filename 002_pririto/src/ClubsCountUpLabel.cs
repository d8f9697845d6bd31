using UnityEngine;
using System.Collections;

/// <summary>
/// Club points label that counts from startValue up to the target over countDuration. SetText
/// is a coroutine for the caller to start.
/// </summary>
public class ClubsCountUpLabel : MonoBehaviour
{
	public UILabel label;
	public float countDuration = 1f;
	public int startValue;
	public int targetValue;

	public IEnumerator SetText(int target)
	{
		targetValue = target;
		if (label == null)
			label = GetComponent<UILabel>();
		float elapsed = 0f;
		while (elapsed < countDuration && startValue < targetValue)
		{
			elapsed += Time.deltaTime;
			int value = startValue + Mathf.FloorToInt((targetValue - startValue) * Mathf.Clamp01(elapsed / countDuration));
			if (label != null)
				label.text = value.ToString("#,##0");
			yield return null;
		}
		startValue = targetValue;
		if (label != null)
			label.text = targetValue.ToString("#,##0");
	}
}
