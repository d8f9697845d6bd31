using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of UI built from code (the debug panel): collapsible sections stacked in a column, each
/// filled with tables, grids, buttons, labels, checkboxes and spaces made of plain NGUI widgets,
/// plus floating info HUDs. The Make* helpers build the single widgets for the containers.
/// </summary>
public class ScriptedUI : MonoBehaviour
{
	public UIAtlas atlas;
	public string buttonSprite = "button";
	public string checkboxSprite = "checkbox";
	public string checkmarkSprite = "checkmark";
	public int fontSize = 24;
	public int defaultButtonWidth = 250;
	public int defaultButtonHeight = 60;
	public int defaultLabelWidth = 250;

	UITable sectionsTable;

	protected UITable SectionsTable
	{
		get
		{
			if (sectionsTable == null)
			{
				GameObject go = NGUITools.AddChild(gameObject);
				go.name = "Sections";
				sectionsTable = go.AddComponent<UITable>();
				sectionsTable.columns = 1;
				sectionsTable.direction = UITable.Direction.Down;
			}
			return sectionsTable;
		}
	}

	public ScriptedCollapsibleSection GenerateCollapsibleSection(Color color, string title)
	{
		GameObject go = NGUITools.AddChild(SectionsTable.gameObject);
		go.name = title;
		ScriptedCollapsibleSection section = go.AddComponent<ScriptedCollapsibleSection>();
		section.Init(this, color, title);
		Relayout();
		return section;
	}

	public ScriptedFloatingHud GenerateScriptedFloatingHud(string title, Transform parent)
	{
		GameObject go = NGUITools.AddChild(parent != null ? parent.gameObject : gameObject);
		go.name = title;
		ScriptedFloatingHud hud = go.AddComponent<ScriptedFloatingHud>();
		hud.Init(this, title);
		// HUDs are shown on demand.
		NGUITools.SetActive(go, false);
		return hud;
	}

	/// <summary>Repositions every table and grid, the innermost first.</summary>
	public void Relayout()
	{
		UITable[] tables = GetComponentsInChildren<UITable>(true);
		UIGrid[] grids = GetComponentsInChildren<UIGrid>(true);
		foreach (UIGrid g in grids)
			g.Reposition();
		for (int i = tables.Length - 1; i >= 0; i--)
			tables[i].Reposition();
	}

	public ScriptedLabel MakeLabel(GameObject parent, string text, int width)
	{
		GameObject go = NGUITools.AddChild(parent);
		go.name = "Label";
		UILabel label = go.AddComponent<UILabel>();
		label.text = text;
		label.lineWidth = width;
		label.color = Color.white;
		go.transform.localScale = new Vector3(fontSize, fontSize, 1f);
		ScriptedLabel scripted = go.AddComponent<ScriptedLabel>();
		scripted.Label = label;
		return scripted;
	}

	/// <summary>A sprite button with a caption; the GameObject is what UIEventListener.Get takes.</summary>
	public GameObject MakeButton(GameObject parent, string text, Color color, int width, int height)
	{
		GameObject go = NGUITools.AddChild(parent);
		go.name = text.Trim();
		UISprite bg = go.AddComponent<UISprite>();
		bg.atlas = atlas;
		bg.spriteName = buttonSprite;
		bg.color = color;
		go.transform.localScale = new Vector3(width, height, 1f);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = Vector3.one;

		GameObject labelGo = NGUITools.AddChild(go);
		labelGo.name = "Label";
		UILabel label = labelGo.AddComponent<UILabel>();
		label.text = text;
		label.color = Color.black;
		label.depth = bg.depth + 1;
		// The label sits under the scaled button, so its scale is divided back out.
		labelGo.transform.localScale = new Vector3(fontSize / (float)width, fontSize / (float)height, 1f);
		return go;
	}

	public ScriptedCheckbox MakeCheckbox(GameObject parent)
	{
		GameObject go = NGUITools.AddChild(parent);
		go.name = "Checkbox";
		UISprite bg = go.AddComponent<UISprite>();
		bg.atlas = atlas;
		bg.spriteName = checkboxSprite;
		go.transform.localScale = new Vector3(defaultButtonHeight, defaultButtonHeight, 1f);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = Vector3.one;

		GameObject markGo = NGUITools.AddChild(go);
		markGo.name = "Checkmark";
		UISprite mark = markGo.AddComponent<UISprite>();
		mark.atlas = atlas;
		mark.spriteName = checkmarkSprite;
		mark.depth = bg.depth + 1;

		UICheckbox checkbox = go.AddComponent<UICheckbox>();
		checkbox.checkSprite = mark;
		checkbox.isChecked = false;
		ScriptedCheckbox scripted = go.AddComponent<ScriptedCheckbox>();
		scripted.Checkbox = checkbox;
		return scripted;
	}

	/// <summary>An invisible widget that takes up width x height in a table or grid.</summary>
	public void MakeSpace(GameObject parent, float width, float height)
	{
		GameObject go = NGUITools.AddChild(parent);
		go.name = "Space";
		UISprite space = go.AddComponent<UISprite>();
		space.color = new Color(0f, 0f, 0f, 0f);
		go.transform.localScale = new Vector3(width, height, 1f);
	}
}
