/*
 * Applies the local position, rotation and scale stored for portrait, landscape or tablet to this
 * transform on each layout change.
 */
using System;

using UnityEngine;

[AddComponentMenu("UISavedLayouts/UI Saved Layout Transform")]
[ExecuteInEditMode]
public class UISavedLayoutTransform : UISavedLayout
{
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
		
		// A tablet device overrides the orientation choice when tablet data is present; for
		// example Landscape on Tablet uses tabletLayout.
		if(device == UISavedLayoutDevice.Tablet && tabletLayout != null) {
			currentLayout = tabletLayout;
		}
		
		transform.localPosition = currentLayout.position;
		transform.localRotation = Quaternion.Euler(currentLayout.rotation);
		transform.localScale = currentLayout.scale;
	}
	
	/// <summary>
	/// Captures the transform's current local values into the given data set, with rotation as
	/// Euler angles, and clears saveNow.
	/// </summary>
	private void saveNow(UISavedLayoutData layout)
	{
		layout.saveNow = false;
		
		layout.position = transform.localPosition;
		layout.rotation = transform.localRotation.eulerAngles;
		layout.scale = transform.localScale;
	}
	
	[System.Serializable]
	public class UISavedLayoutData
	{
		public bool saveNow = false;
		public Vector3 position;
		public Vector3 rotation;
		public Vector3 scale = new Vector3(1,1,1);
	}
}
