/*
 * Holds a window's background-darkening type and click-through flag; it has no methods.
 */
using UnityEngine;

public class QueuedWindow : MonoBehaviour 
{

	[SerializeField]
	public WindowDarkenType DarkenBackgroundType;

	[HideInInspector]
	public bool AllowClickThrough = false;

}
