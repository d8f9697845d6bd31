using UnityEngine;

/// <summary>
/// Adds a two-part title header above a component in the inspector.
/// </summary>
public class HeaderTitleAttribute : PropertyAttribute
{
	public readonly string title;
	public readonly string subtitle;

	public HeaderTitleAttribute(string title, string subtitle)
	{
		this.title = title;
		this.subtitle = subtitle;
	}
}
