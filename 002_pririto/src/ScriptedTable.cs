using UnityEngine;

/// <summary>A UITable of widgets made by ScriptedUI, filled in column order.</summary>
public class ScriptedTable : ScriptedContainer
{
	public UITable Table;

	public void Init(ScriptedUI owner, int columns, UITable.Direction direction, float paddingX, float paddingY)
	{
		this.owner = owner;
		Table = gameObject.AddComponent<UITable>();
		Table.columns = columns;
		Table.direction = direction;
		Table.padding = new Vector2(paddingX, paddingY);
	}
}
