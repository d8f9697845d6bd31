/*
 * Moves this object under the portrait or landscape parent on each layout change and, if
 * SendRepositionMessage is set, repositions a UITable found on the new parent.
 */
using UnityEngine;

[AddComponentMenu("UISavedLayouts/UI Saved Layout Parent")]
[ExecuteInEditMode]
public class UISavedLayoutParent : UISavedLayout
{	
	public Transform portraitParent;
	public Transform landscapeParent;
	public bool SendRepositionMessage;
	
	private void Update()
	{
	}
		
	protected override void Reposition(UISavedLayoutType layout)
	{
		base.Reposition(layout);
		
		if(layout == UISavedLayoutType.Portrait)
		{
			transform.parent = portraitParent;
		}
		else
		{
			transform.parent = landscapeParent;
		}
		if(SendRepositionMessage) {
			UITable panelTable = this.transform.parent.GetComponent<UITable>();
			if(panelTable != null) {
				panelTable.Reposition();
			}
		}
	}
}
