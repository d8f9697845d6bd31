using UnityEngine;

/// <summary>A UITable of widgets made by ScriptedUI, filled in column order.</summary>
public class ScriptedTable : MonoBehaviour
{
	public UITable Table;
	ScriptedUI owner;

	public void Init(ScriptedUI owner, int columns, UITable.Direction direction, float paddingX, float paddingY)
	{
		this.owner = owner;
		Table = gameObject.AddComponent<UITable>();
		Table.columns = columns;
		Table.direction = direction;
		Table.padding = new Vector2(paddingX, paddingY);
	}

	public GameObject GenerateButton(string text, Color color)
	{
		return GenerateButton(text, color, owner.defaultButtonWidth, owner.defaultButtonHeight);
	}

	public GameObject GenerateButton(string text, Color color, int width, int height)
	{
		GameObject button = owner.MakeButton(gameObject, text, color, width, height);
		owner.Relayout();
		return button;
	}

	public ScriptedCheckbox GenerateCheckbox()
	{
		ScriptedCheckbox checkbox = owner.MakeCheckbox(gameObject);
		owner.Relayout();
		return checkbox;
	}

	public ScriptedLabel GenerateLabel(string text)
	{
		return GenerateLabel(text, owner.defaultLabelWidth);
	}

	public ScriptedLabel GenerateLabel(string text, int width)
	{
		ScriptedLabel label = owner.MakeLabel(gameObject, text, width);
		owner.Relayout();
		return label;
	}

	public void GenerateSpace(float width, float height)
	{
		owner.MakeSpace(gameObject, width, height);
		owner.Relayout();
	}
}
