/// <summary>
/// How a queued window darkens what is behind it.
/// </summary>
public enum WindowDarkenType
{
	None,
	Darken
}
