using UnityEngine;

/// <summary>A UIGrid of widgets made by ScriptedUI, aligned on its origin by center.</summary>
public class ScriptedGrid : ScriptedContainer
{
	public UIGrid Grid;

	public void Init(ScriptedUI owner, UIGrid.Arrangement arrangement, UIGrid.Center center, int maxPerLine, float cellWidth, float cellHeight)
	{
		this.owner = owner;
		Grid = gameObject.AddComponent<UIGrid>();
		Grid.arrangement = arrangement;
		Grid.center = center;
		Grid.maxPerLine = maxPerLine;
		Grid.cellWidth = cellWidth;
		Grid.cellHeight = cellHeight;
	}
}
