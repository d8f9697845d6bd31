/*
 * When disabled, resets and re-enables every UITweener on this object and all its descendants.
 */
using UnityEngine;

public class OnDisableResetTween : MonoBehaviour 
{
	void OnDisable()
	{
		ResetEffectRecursively(this.transform);
	}

	public void ResetEffectRecursively(Transform t)
	{
		UITweener[] tweens = t.GetComponents<UITweener>();
		
		if (tweens.Length > 0)
		{
			for (int i = 0; i < tweens.Length; i++)
			{
				tweens[i].Reset();
				tweens[i].enabled = true;
			}
		}
		
		foreach (Transform child in t)
		{
			// Recurses into each child, so the whole hierarchy under this object is covered.
			ResetEffectRecursively(child);
		}
	}
}
