/*
 * Activates or deactivates a target object according to the active state saved for portrait,
 * landscape or tablet.
 */
using UnityEngine;

[AddComponentMenu("UISavedLayouts/UI Saved Layout SetActive")]
[ExecuteInEditMode]
public class UISavedLayoutSetActive : UISavedLayout
{
	public GameObject target;
	private UISavedLayoutData currentLayout;	
	public UISavedLayoutData portraitLayout;
	public UISavedLayoutData landscapeLayout;
	public UISavedLayoutData tabletLayout;
	
	protected void Update()
	{
	}
	
	
	protected override void Reposition(UISavedLayoutType layout, UISavedLayoutDevice device)
	{
		base.Reposition(layout, device);
		if(layout == UISavedLayoutType.Portrait)
		{
			currentLayout = portraitLayout;
		}
		else
		{
			currentLayout = landscapeLayout;
		}
		
		// Tablet takes precedence over orientation: on a tablet device the tablet data is used
		// whether the layout is portrait or landscape.
		if(device == UISavedLayoutDevice.Tablet) {
			currentLayout = tabletLayout;	
		}
		
		target.SetActive(currentLayout.activeState);

	}
	
	[System.Serializable]
	public class UISavedLayoutData
	{
		public bool activeState = false;
	}
}
