using UnityEngine;

/// <summary>
/// Base of the ScriptedUI containers (sections, tables, grids): the Generate* helpers add a widget
/// made by the owner to Content and lay the UI out again.
/// </summary>
public class ScriptedContainer : MonoBehaviour
{
	protected ScriptedUI owner;

	protected virtual GameObject Content
	{
		get { return gameObject; }
	}

	public GameObject GenerateButton(string text, Color color)
	{
		return GenerateButton(text, color, owner.defaultButtonWidth, owner.defaultButtonHeight);
	}

	public GameObject GenerateButton(string text, Color color, int width, int height)
	{
		GameObject button = owner.MakeButton(Content, text, color, width, height);
		owner.Relayout();
		return button;
	}

	public ScriptedCheckbox GenerateCheckbox()
	{
		ScriptedCheckbox checkbox = owner.MakeCheckbox(Content);
		owner.Relayout();
		return checkbox;
	}

	public ScriptedLabel GenerateLabel(string text)
	{
		return GenerateLabel(text, owner.defaultLabelWidth);
	}

	public ScriptedLabel GenerateLabel(string text, int width)
	{
		ScriptedLabel label = owner.MakeLabel(Content, text, width);
		owner.Relayout();
		return label;
	}

	public void GenerateSpace(float width, float height)
	{
		owner.MakeSpace(Content, width, height);
		owner.Relayout();
	}
}
