using UnityEngine;

/// <summary>A checkbox made by ScriptedUI; callers listen to Checkbox.onStateChange.</summary>
public class ScriptedCheckbox : MonoBehaviour
{
	public UICheckbox Checkbox;
}
