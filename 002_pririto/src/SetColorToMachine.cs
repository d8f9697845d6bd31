using UnityEngine;

/// <summary>
/// Tints widgets (its own children when none are set) in the machine colour of a level.
/// </summary>
public class SetColorToMachine : MonoBehaviour
{
	public UIWidget[] widgets;

	public void SetColor(int levelIndex)
	{
		Color color = LevelManager.Instance.levels[levelIndex].machineLevelColor;
		UIWidget[] targets = widgets != null && widgets.Length > 0 ? widgets : GetComponentsInChildren<UIWidget>(true);
		foreach (UIWidget widget in targets)
		{
			widget.color = color;
		}
	}
}
