using UnityEngine;

/// <summary>
/// attach this to a GameObject, and give it a UIWidget component. It allows you to paint various UIWidgets with the colors used in the current LevelManager
/// </summary>
public class ButtonLevelLoaderSetColor : MonoBehaviour
{
	/// <summary>
	/// The parent ButtonLevelLoader instance that is a reference to the LevelManager that is using this button.
	/// Assigned externally
	/// </summary>
	public ButtonLevelLoader parent;
	/// <summary>
	/// the color to use from the LevelManager
	/// </summary>
	public ColorTheme colorToUse;
	
	/// <summary>
	/// the UIWidget component reference
	/// </summary>
	UIWidget widget;

    void Start()
    {
        // A missing UIWidget leaves this component doing nothing; parent is only read when a
        // widget exists, so it must be assigned before Start in that case.
        widget = GetComponent(typeof(UIWidget)) as UIWidget;
        if (widget != null)
        {
			switch (colorToUse)
			{
			case ColorTheme.BackgroundColor:
				widget.color = parent.levelDef.background;
				break;
			case ColorTheme.ButtonColor:
				widget.color = parent.levelDef.buttons;
				break;
			case ColorTheme.MachineLevelColor:
				widget.color = parent.levelDef.machineLevelColor;
				break;
			case ColorTheme.ReelColor:
				widget.color = parent.levelDef.reelsBG;
				break;
			// Any ColorTheme value not listed above falls through to magenta so an unhandled theme
			// is visible on screen.
			default:
				widget.color = Color.magenta; // if this isn't set, magenta, it's so bad it's good
				break;
			}
        }
    }
}
