/*
 * On each layout change, picks the target stored for the orientation and, a quarter second later,
 * asks a UICenterOnTarget component to recenter on it.
 */
using UnityEngine;

[AddComponentMenu("UISavedLayouts/UI Saved Layout Set Center On Target")]
[ExecuteInEditMode]
public class UISavedLayoutSetCenterOnTarget : UISavedLayout
{	
	private UISavedLayoutData currentLayout;
	
	public UISavedLayoutData portraitLayout;
	public UISavedLayoutData landscapeLayout;
	
	public UICenterOnTarget centerOnTarget;
	
	protected override void Awake()
	{
		base.Awake();
		
		// Falls back to a component on this object when none is assigned.
		if(centerOnTarget == null)
		{
			centerOnTarget = gameObject.GetComponent<UICenterOnTarget>();
		}
	}
	
	protected void Update()
	{	
	}
	
	
	protected override void Reposition(UISavedLayoutType layout)
	{
		base.Reposition(layout);
		
		if(layout == UISavedLayoutType.Portrait)
		{
			currentLayout = portraitLayout;
		}
		else
		{
			currentLayout = landscapeLayout;
		}
		
		// Cancelling pending invokes first means rapid layout changes leave a single recenter, for
		// the latest layout.
		CancelInvoke();
		Invoke("RepositionDelayed", 0.25f);
	}
	
	private void RepositionDelayed() {
		centerOnTarget.RecenterOnGameObject(currentLayout.target);	
	}
	
	[System.Serializable]
	public class UISavedLayoutData
	{
		public GameObject target;
	}
}
