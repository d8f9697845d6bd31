/*
 * Applies the column count, direction and padding saved per orientation to the required UITable on
 * each layout change, and can reposition the table right away.
 */
using UnityEngine;

[RequireComponent(typeof(UITable))]
[AddComponentMenu("UISavedLayouts/UI Saved Layout UITable")]
[ExecuteInEditMode]
public class UISavedLayoutUITable : UISavedLayout
{
	private UISavedLayoutUITableData currentLayoutData;
	private UITable table;
	
	public UISavedLayoutUITableData portraitLayoutData;
	public UISavedLayoutUITableData landscapeLayoutData;
	[SerializeField] public bool repositionOnLayoutChange = false;

	protected override void Awake()
	{
		base.Awake();
		
		table = GetComponent<UITable>();
	}
	
	protected override void Reposition(UISavedLayoutType layout) 
	{
		base.Reposition(layout);
		
		if(layout == UISavedLayoutType.Portrait)
		{
			currentLayoutData = portraitLayoutData;
		}
		else
		{
			currentLayoutData = landscapeLayoutData;
		}
		
		// Fetches the table here if Awake has not cached it yet.
		if(table == null) {
			table = GetComponent<UITable>();	
		}
		
		table.columns = currentLayoutData.columns;
		table.direction = currentLayoutData.direction;
		table.padding = currentLayoutData.padding;
		// Without repositionOnLayoutChange, the new settings are only stored on the table and take
		// effect when it next repositions.
		if(this.repositionOnLayoutChange) {
			table.Reposition();
		}
	}
	
	[System.Serializable]
	public class UISavedLayoutUITableData
	{
		public int columns = 0;
		public UITable.Direction direction = UITable.Direction.Down;
		public Vector2 padding = Vector2.zero;
	}
}
