/*
 * Points a position tween's from and to values at the portrait or landscape pair for the current
 * layout. It does not restart the tween.
 */
using UnityEngine;

public class UITweenPositionOrientation : MonoBehaviour 
{
	public TweenPosition TP;
	public Vector3	landscapeFrom 	= Vector3.zero;
	public Vector3	landscapeTo 	= Vector3.zero;
	public Vector3	portraitFrom	= Vector3.zero;
	public Vector3	portraitTo		= Vector3.zero;
	
	void Start() 	{ OnLayoutChange();	}
	
	void OnLayoutChange ()
	{		
		if (UISavedLayoutsManager.Instance.currentLayoutType == UISavedLayoutType.Portrait)
		{
			TP.to   = portraitTo;
			TP.from = portraitFrom;
		}
		else
		{
			TP.to   = landscapeTo;
			TP.from = landscapeFrom;		
		}	
	}
}
