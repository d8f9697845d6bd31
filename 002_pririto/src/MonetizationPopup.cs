/// <summary>
/// Default unlock levels of the monetization popups (FeatureLocker knobs can override them).
/// </summary>
public static class MonetizationPopup
{
	public const int MoreGames = 4;
	public const int WatchVideos = 6;
}
