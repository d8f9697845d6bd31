/*
 * Hides this object at start when the player level is outside the configured bounds.
 */
using UnityEngine;

public class HideBasedOnPlayerLevel : MonoBehaviour
{
	public int hideIfBelowLevel = 2;
	public int hideIfAboveLevel = 999999;

	public void Start()
	{
		// Both bounds are exclusive. With the defaults, level 1 is hidden and level 2 stays shown.
		// This only ever hides the object.
		if (App.Player.level < hideIfBelowLevel)
		{
			NGUITools.SetActive(gameObject, false);
		}
		if (App.Player.level > hideIfAboveLevel)
		{
			NGUITools.SetActive(gameObject, false);
		}
	}

}
