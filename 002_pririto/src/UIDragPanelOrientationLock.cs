/*
 * Sets a draggable panel's scale to the portrait or landscape vector for the current layout, at
 * start and whenever OnLayoutChange runs.
 */
using UnityEngine;

public class UIDragPanelOrientationLock : MonoBehaviour
{
	public UIDraggablePanel	target;
	public Vector3	landscapeScale		= Vector3.zero;
	public Vector3	portraitScale		= Vector3.zero;
	
	void Start() 	{ OnLayoutChange();	}
	
	void OnLayoutChange ()
	{		
		target.scale = (UISavedLayoutsManager.Instance.currentLayoutType == UISavedLayoutType.Portrait) ? portraitScale : landscapeScale;	
	}
}
