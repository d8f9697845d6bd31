using UnityEngine;

/// <summary>
/// Native achievements (Google Play Games on Android): unlocks by id, each id reported once, and
/// opens the platform's achievements screen.
/// </summary>
public static class AchievementsManager
{
	public const string BINGO_COLLECT_DAILY_BONUS = "bingo_collect_daily_bonus";
	public const string BINGO_COMPLETE_FLORIDA_ITEMS = "bingo_complete_florida_items";
	public const string BINGO_GET_BINGO = "bingo_get_bingo";
	public const string BINGO_PLAY_4_CARD_GAME = "bingo_play_4_card_game";
	public const string BINGO_REACH_LEVEL_7 = "bingo_reach_level_7";

	private const string PREFS_PREFIX = "achievement_unlocked_";

	public static void UnlockAchievement(string id)
	{
		if (PlayerPrefs.GetInt(PREFS_PREFIX + id, 0) == 1) return;
		Plugin().CallStatic("unlockAchievement", id);
		PlayerPrefs.SetInt(PREFS_PREFIX + id, 1);
		PlayerPrefs.Save();
	}

	public static void DisplayAchievements()
	{
		Plugin().CallStatic("showAchievements");
	}

	private static AndroidJavaClass Plugin()
	{
		return new AndroidJavaClass("com.pririto.plugins.GameServicesPlugin");
	}
}
