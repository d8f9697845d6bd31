/*
 * Builds a foldable section inside a ScriptedUI. Init adds a one-column table with a header button
 * and a Content table under it, and clicking the header shows or hides Content. Generated tables
 * and grids are placed under Content, so they fold with it, and after each change the owner lays
 * itself out again. Init must run before GenerateTable, GenerateGrid or Content are used, because
 * they rely on owner and content.
 */
using UnityEngine;

/// <summary>
/// A section of a ScriptedUI: a coloured header button that folds and unfolds the content, a
/// column of tables, grids, buttons, labels and spaces.
/// </summary>
public class ScriptedCollapsibleSection : ScriptedContainer
{
	GameObject header;
	UITable content;
	bool expanded = true;

	public void Init(ScriptedUI owner, Color color, string title)
	{
		this.owner = owner;
		UITable table = gameObject.AddComponent<UITable>();
		table.columns = 1;
		table.direction = UITable.Direction.Down;
		// The header is twice the owner's default button width and its default height.
		header = owner.MakeButton(gameObject, title, color, owner.defaultButtonWidth * 2, owner.defaultButtonHeight);
		UIEventListener.Get(header).onClick += OnHeaderClicked;

		GameObject go = NGUITools.AddChild(gameObject);
		go.name = "Content";
		content = go.AddComponent<UITable>();
		content.columns = 1;
		content.direction = UITable.Direction.Down;
	}

	void OnHeaderClicked(GameObject sender)
	{
		expanded = !expanded;
		NGUITools.SetActive(content.gameObject, expanded);
		// The owner needs a new layout because hidden content no longer takes up room around it.
		owner.Relayout();
	}

	protected override GameObject Content
	{
		get { return content.gameObject; }
	}

	public ScriptedTable GenerateTable(int columns, UITable.Direction direction, float paddingX, float paddingY)
	{
		GameObject go = NGUITools.AddChild(content.gameObject);
		go.name = "Table";
		ScriptedTable table = go.AddComponent<ScriptedTable>();
		table.Init(owner, columns, direction, paddingX, paddingY);
		owner.Relayout();
		return table;
	}

	public ScriptedGrid GenerateGrid(UIGrid.Arrangement arrangement, UIGrid.Center center, int maxPerLine, float cellWidth, float cellHeight)
	{
		GameObject go = NGUITools.AddChild(content.gameObject);
		go.name = "Grid";
		ScriptedGrid grid = go.AddComponent<ScriptedGrid>();
		grid.Init(owner, arrangement, center, maxPerLine, cellWidth, cellHeight);
		owner.Relayout();
		return grid;
	}
}
