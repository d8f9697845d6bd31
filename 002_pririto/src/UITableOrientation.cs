/*
 * Picks the table's column count for the current layout, then repositions the table so the new
 * count takes effect.
 */
using UnityEngine;

public class UITableOrientation : MonoBehaviour 
{
	public int		landscapeColumns;
	public int		portraitColumns;
	public UITable	table;

	void Start() 	{ OnLayoutChange();	}
	
	void OnLayoutChange ()
	{
		table.columns = (UISavedLayoutsManager.Instance.currentLayoutType == UISavedLayoutType.Portrait) ? portraitColumns : landscapeColumns;
		table.Reposition();
	}
}
