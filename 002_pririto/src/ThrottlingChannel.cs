/// <summary>
/// Queue priorities of popup kinds (lower shows first; the default is 128).
/// </summary>
public static class ThrottlingChannel
{
	public const int HIGHEST_POPUP = 1;
	public const int POPUP = 100;
	public const int CELEBRATION = 110;
}
