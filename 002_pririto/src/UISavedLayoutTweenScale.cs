/*
 * Writes from and to scales stored for portrait or landscape into the object's TweenScale on each
 * layout change; any non-Portrait layout uses the landscape data.
 */
using UnityEngine;

[AddComponentMenu("UISavedLayouts/UI Saved Layout Tween Scale")]
[ExecuteInEditMode]
public class UISavedLayoutTweenScale : UISavedLayout
{
	private UISavedLayoutData currentLayout;
		
	public UISavedLayoutData portraitLayout;
	public UISavedLayoutData landscapeLayout;
	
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
		
		// Looked up on each call, not cached.
		TweenScale scale = gameObject.GetComponent<TweenScale>();
		scale.to = currentLayout.to;
		scale.from = currentLayout.from;
	}
	
	/// <summary>
	/// Copies the tween's current from and to values into the given data set and clears saveNow.
	/// </summary>
	private void saveNow(UISavedLayoutData layout)
	{
		layout.saveNow = false;
		
		layout.to = gameObject.GetComponent<TweenScale>().to;
		layout.from = gameObject.GetComponent<TweenScale>().from;
	}
	
	[System.Serializable]
	public class UISavedLayoutData
	{
		public bool saveNow = false;
		public Vector3 from;
		public Vector3 to;
	}
}
