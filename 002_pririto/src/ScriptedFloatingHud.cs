using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// A floating debug HUD: a title and rows of "key: value" (or just the value when the key is
/// not shown), kept in the order they were added.
/// </summary>
public class ScriptedFloatingHud : MonoBehaviour
{
	class Row
	{
		public string key;
		public string value;
		public bool showKey;
	}

	UILabel label;
	string title = string.Empty;
	List<Row> rows = new List<Row>();

	public void Init(ScriptedUI owner, string title)
	{
		this.title = title;
		label = owner.MakeLabel(gameObject, title, owner.defaultLabelWidth * 2).Label;
	}

	public void AddInfo(string key, string value, bool showKey)
	{
		Row row = find(key);
		if (row == null)
		{
			row = new Row();
			row.key = key;
			rows.Add(row);
		}
		row.value = value;
		row.showKey = showKey;
		refresh();
	}

	public void UpdateInfo(string key, string value, bool showKey)
	{
		AddInfo(key, value, showKey);
	}

	public void Clear()
	{
		rows.Clear();
		refresh();
	}

	Row find(string key)
	{
		foreach (Row r in rows)
		{
			if (r.key == key)
				return r;
		}
		return null;
	}

	void refresh()
	{
		if (label == null)
			return;
		StringBuilder sb = new StringBuilder();
		sb.Append(title);
		foreach (Row r in rows)
		{
			sb.Append('\n');
			if (r.showKey)
				sb.Append(r.key).Append(": ");
			sb.Append(r.value);
		}
		label.text = sb.ToString();
	}
}
