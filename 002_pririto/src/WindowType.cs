/// <summary>
/// Queue priorities of particular windows (lower shows first; the default is 128).
/// </summary>
public static class WindowType
{
	public const int GAME_OF_THE_WEEK = 64;
}
