/*
 * Sets the required BoxCollider's center and size from a portrait or landscape data set whenever
 * the base class reports a layout change; any layout other than Portrait uses the landscape data.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[AddComponentMenu("UISavedLayouts/UI Saved Layout Box Collider")]
[ExecuteInEditMode]
public class UISavedLayoutBoxCollider : UISavedLayout
{
	private UISavedLayoutDataBoxCollider currentLayout;	
	
	public UISavedLayoutDataBoxCollider portraitLayout;
	public UISavedLayoutDataBoxCollider landscapeLayout;
	
	private BoxCollider _BoxColl;
	/// <summary>
	/// Looks up the collider on first access and caches it.
	/// </summary>
	private BoxCollider BoxColl
	{
		get
		{
			if(null == _BoxColl)
			{
				_BoxColl = gameObject.GetComponent<BoxCollider>();
			}
			return _BoxColl;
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
		
		BoxColl.center = currentLayout.center;
		BoxColl.size = currentLayout.size;
	}
	
	/// <summary>
	/// Copies the collider's current center and size into the given data set and clears its saveNow
	/// flag.
	/// </summary>
	private void saveNow(UISavedLayoutDataBoxCollider layout)
	{
		layout.saveNow = false;
		
		layout.center = BoxColl.center;
		layout.size = BoxColl.size;
	}
	
	[System.Serializable]
	public class UISavedLayoutDataBoxCollider
	{
		public bool saveNow = false;
		public Vector3 center;
		public Vector3 size = new Vector3(1,1,1);
	}
}
