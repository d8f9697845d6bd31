/*
 * Writes from and to positions stored for portrait, landscape or tablet into the object's
 * TweenPosition on each layout change.
 */
using System;

using UnityEngine;

[AddComponentMenu("UISavedLayouts/UI Saved Layout Tween Position")]
[ExecuteInEditMode]
public class UISavedLayoutTweenPosition : UISavedLayout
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
		
		
		// On a tablet device the tablet data replaces the orientation choice.
		if(device == UISavedLayoutDevice.Tablet) {
			currentLayout = tabletLayout;
		}

		// The TweenPosition is looked up on every call rather than cached.
		TweenPosition position = gameObject.GetComponent<TweenPosition>();
		position.to = currentLayout.to;
		position.from = currentLayout.from;
	}
	
	/// <summary>
	/// Copies the tween's current endpoints into the given data set and clears saveNow.
	/// </summary>
	private void saveNow(UISavedLayoutData layout)
	{
		layout.saveNow = false;
		
		layout.to = gameObject.GetComponent<TweenPosition>().to;
		layout.from = gameObject.GetComponent<TweenPosition>().from;
	}
	
	[System.Serializable]
	public class UISavedLayoutData
	{
		public bool saveNow = false;
		public Vector3 from;
		public Vector3 to;
	}
}
