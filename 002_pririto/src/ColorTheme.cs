/// <summary>
/// Which colour of the current level (LevelManager's level definition) a widget is painted with.
/// </summary>
public enum ColorTheme
{
	BackgroundColor,
	ButtonColor,
	MachineLevelColor,
	ReelColor
}
