using UnityEngine;

/// <summary>
/// A UIGrid of widgets made by ScriptedUI. The grid is laid out from its left edge; the
/// centred alignments shift each row so it is centred on the grid's origin.
/// </summary>
public class ScriptedGrid : MonoBehaviour
{
	public UIGrid Grid;
	public UIGrid.Center center;
	ScriptedUI owner;

	public void Init(ScriptedUI owner, UIGrid.Arrangement arrangement, UIGrid.Center center, int maxPerLine, float cellWidth, float cellHeight)
	{
		this.owner = owner;
		this.center = center;
		Grid = gameObject.AddComponent<UIGrid>();
		Grid.arrangement = arrangement;
		Grid.maxPerLine = maxPerLine;
		Grid.cellWidth = cellWidth;
		Grid.cellHeight = cellHeight;
	}

	public GameObject GenerateButton(string text, Color color, int width, int height)
	{
		GameObject button = owner.MakeButton(gameObject, text, color, width, height);
		layout();
		return button;
	}

	public ScriptedCheckbox GenerateCheckbox()
	{
		ScriptedCheckbox checkbox = owner.MakeCheckbox(gameObject);
		layout();
		return checkbox;
	}

	public ScriptedLabel GenerateLabel(string text, int width)
	{
		ScriptedLabel label = owner.MakeLabel(gameObject, text, width);
		layout();
		return label;
	}

	void layout()
	{
		owner.Relayout();
	}

	/// <summary>Shifts the laid-out cells for a centred alignment; run after the grid repositions.</summary>
	public void ApplyCenter()
	{
		if (center.ToString() == "Left")
			return;
		int perLine = Grid.maxPerLine > 0 ? Grid.maxPerLine : transform.childCount;
		int inRow = Mathf.Min(perLine, transform.childCount);
		float shift = (inRow - 1) * Grid.cellWidth * 0.5f;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			t.localPosition = new Vector3(t.localPosition.x - shift, t.localPosition.y, t.localPosition.z);
		}
	}
}
