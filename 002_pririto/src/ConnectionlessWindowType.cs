/// <summary>
/// Identifies a window or popup kind; None is zero, the default value.
/// </summary>
public enum ConnectionlessWindowType
{
	None,
	WatchVideosPopupStandalone,
    MiniBoardWindow,
    CollectionsPopupWindow,
    DailyGoals,
    SettingsWindow,
    AutoDaubWindow,
    PlayerProgressWindow,
    HowToPlaySpecialWindow,
    SecretGiftPopUp,
    SecretGiftAnimation,
    LimitedTimePerksWindow
}
