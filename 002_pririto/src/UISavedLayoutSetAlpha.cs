/*
 * Sets a panel's or widget's alpha to the value stored for the current orientation on each layout
 * change.
 */
using UnityEngine;

[AddComponentMenu("UISavedLayouts/UI Saved Layout Set Alpha")]
[ExecuteInEditMode]
public class UISavedLayoutSetAlpha : UISavedLayout
{
	public UIPanel panel;
	public UIWidget widget;
	private UISavedLayoutData currentLayout;	
	public UISavedLayoutData portraitLayout;
	public UISavedLayoutData landscapeLayout;
	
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
		
		// The panel wins when both are assigned; with neither assigned, nothing changes.
		if(panel != null) {
			panel.alpha = currentLayout.alpha;
		} else if(widget != null) {
			widget.alpha = currentLayout.alpha;
		}
	}
	
	[System.Serializable]
	public class UISavedLayoutData
	{
		public float alpha = 1f;
	}
}
