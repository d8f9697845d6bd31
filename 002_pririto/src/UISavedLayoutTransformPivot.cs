/*
 * Sets the attached UIWidget's pivot from portrait or landscape data on each layout change, and
 * can then zero the object's local x position.
 */
using System;

using UnityEngine;

[AddComponentMenu("UISavedLayouts/UI Saved Layout Transform Pivot")]
[ExecuteInEditMode]
public class UISavedLayoutTransformPivot : UISavedLayout
{
	private UISavedLayoutData currentLayout;
	private UIWidget mWidget;
	
	public UISavedLayoutData portraitLayout;
	public UISavedLayoutData landscapeLayout;

	private UIWidget uiWidget {
		get{ 
			if (mWidget == null) {
				mWidget = transform.GetComponent<UIWidget> ();
			}
			return mWidget;
		}
	}
						
	[SerializeField] private bool zeroX = false;
	/// <summary>
	/// Set by Reposition when zeroX is on and consumed once in the next LateUpdate.
	/// </summary>
	private bool zeroXLate = false;

	protected void Update()
	{
	}
	protected void LateUpdate() {
		// Zeroing happens in LateUpdate, after the frame's Update calls, and keeps y and z; for
		// example (120, 40, 0) becomes (0, 40, 0).
		if(zeroXLate) {
			Vector3 newPos = new Vector3(0,this.transform.localPosition.y, this.transform.localPosition.z);
			this.gameObject.transform.localPosition = newPos;
			zeroXLate = false;
		}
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
		
		uiWidget.pivot = currentLayout.pivot;	
		if(zeroX) {
			zeroXLate = true;
		}
	}
	
	private void saveNow(UISavedLayoutData layout)
	{
		layout.saveNow = false;
		layout.pivot = uiWidget.pivot;
	}
	
	[System.Serializable]
	public class UISavedLayoutData
	{
		public bool saveNow = false;
		public UIWidget.Pivot pivot = UIWidget.Pivot.Center;
	}
}
