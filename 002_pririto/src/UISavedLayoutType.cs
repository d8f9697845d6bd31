/// <summary>
/// The saved UI layouts. Landscape is 0: UISavedLayoutsManager steps through the values and
/// wraps back to Landscape.
/// </summary>
public enum UISavedLayoutType
{
	Landscape = 0,
	Portrait
}
