using UnityEngine;

/// <summary>A label made by ScriptedUI; its text is set through Label.</summary>
public class ScriptedLabel : MonoBehaviour
{
	public UILabel Label;
}
