/*
 * Counts how many games from a package list are installed and works out the bonus they earn, then
 * decides when the player may collect it. Refresh and RefreshSlowly re-query InstalledAppsPlugin,
 * reset the four static counters, recount the installed entries in PackagesToCheck and raise
 * refreshRatio so listeners can redraw from the properties below. Because the counters are static,
 * every reader sees the most recent count until the next refresh. CanCollect compares the player's
 * stored last-collection time with collectInterval, and setting it to false stamps the current
 * time and saves it. GoIncreaseBonus and ReturnToLobby share increaseBonusClicked so the bonus
 * window can reopen after a trip to the more-games screen.
 */
using UnityEngine;
using System.Collections;
using pririto.plugins;

public class MoreGamesBonusManager : MonoBehaviour
{
	private const string old_can_show_key = "CanShowBonusBonus";

	/// <summary>
	/// These start at zero and are rebuilt from zero on each refresh, so before the first refresh
	/// every ratio reads 0.
	/// </summary>
	private static int totalBonus;
	private static int totalPossible;
	private static int gamesInstalled;
	private static int gamesPossible;
	/// <summary>
	/// Both totals scale by this value: 4 packages with 2 installed at 1 each give "$2 / $4".
	/// </summary>
	public static int amountPerInstall = 1;
	/// <summary>
	/// The interval is in seconds, so 86400 is one day.
	/// </summary>
	public const double collectInterval = 86400;

	private static MoreGamesBonusManager mInstance;
	public delegate void RefreshBonusRatio();
	public static event RefreshBonusRatio refreshRatio;
	
	public static string BonusRatioString { get { return "$" + totalBonus + " / $" + totalPossible; } }
	public static string GamesInstalledRatio { get { return gamesInstalled.ToString() + " / " + gamesPossible.ToString(); } }
	/// <summary>
	/// Integer division gives true only once the installed count reaches the possible count: 3 / 5
	/// gives 0 and false, while 5 / 5 gives 1 and true. With nothing possible it returns false
	/// instead of dividing by zero.
	/// </summary>
	public static bool AllInstalled { get { return gamesPossible == 0 ? false : gamesInstalled / gamesPossible >= 1; } }
	public static bool CanShowMoreGames
	{
		get
		{
			// CanCollect also checks this, so while the feature is locked, collection stays closed
			// whatever the timestamp says.
			if (!FeatureLocker.IsFeatureUnlocked(featureName: "MORE GAMES", defaultUnlockLevel: MonetizationPopup.MoreGames)) return false;
			return true;
		}
	}
	
	public static bool CanCollect
	{
		get 
		{
			if (!CanShowMoreGames) return false;
			DeleteOldKey();
			// A stamp 23 hours old gives 82800 seconds, which is not over 86400, so the result is
			// false; at 25 hours it is 90000 and true.
			return (System.DateTime.UtcNow - App.Player.Properties.last_more_games_bonus).TotalSeconds > collectInterval;
		}
		set
		{
			DeleteOldKey();
			// Only false is acted on, so setting true cannot wind the timestamp back.
			if (!value)
			{
				App.Player.Properties.last_more_games_bonus = System.DateTime.UtcNow;
				App.Player.SaveState();
			}
		}
	}

	public static int GetTotalBonus() { return totalBonus; }
	/// <summary>
	/// Both accessors of CanCollect call this, so it runs often but does nothing once the key is
	/// gone.
	/// </summary>
	private static void DeleteOldKey() { if (PlayerPrefs.HasKey(old_can_show_key)) { PlayerPrefs.DeleteKey(old_can_show_key); } }

	public static MoreGamesBonusManager Instance
	{
		get
		{
			// The result is cached after the first scene search; while no instance exists, every
			// access searches again and returns null.
			if (mInstance == null)
				mInstance = GameObject.FindObjectOfType(typeof(MoreGamesBonusManager)) as MoreGamesBonusManager;
			return mInstance;
		}
	}
	void Start()
	{
		if (GameOfTheWeek.Instance == null)
		{
		}
	}

	public void OpportuneRefresh()
	{
		// Any refresh coroutine still running on this component is stopped before a new one
		// starts, so triggers don't pile up.
		StopAllCoroutines();
		DelayedRefresh();
	}

	void DelayedRefresh()
	{
		StartCoroutine(RefreshSlowly());
	}


	void OnApplicationPause(bool pauseState)
	{
		// A false pauseState means the app has resumed, so games installed while away get counted.
		if (!pauseState)
		{
			OpportuneRefresh();
		}
	}

	public void Refresh(string messageFromNative = "")
	{
		if (messageFromNative != string.Empty)
		{
		}

		// The installed state is updated first so the isInstalled reads below see it.
		RefreshPackages();

		// Resetting before counting keeps repeated calls from adding up; with an empty list the
		// counters stay zero and listeners are still told.
		gamesInstalled = 0;
		totalBonus = 0;
		totalPossible = 0;
		gamesPossible = 0;

		if (InstalledAppsPlugin.PackagesToCheck.Length <= 0)
		{
			if (refreshRatio != null) { refreshRatio(); }
			return;
		}

		totalPossible = InstalledAppsPlugin.PackagesToCheck.Length * amountPerInstall;
		gamesPossible = InstalledAppsPlugin.PackagesToCheck.Length;

		for (int i = 0; i < InstalledAppsPlugin.PackagesToCheck.Length; i++)
		{
			bool wasAlreadyInstalled = InstalledAppsPlugin.PackagesToCheck[i].isInstalled;

			if (wasAlreadyInstalled)
			{
				gamesInstalled++;
				totalBonus += amountPerInstall;
			}
		}
		// This fires only after all four counters are set, because listeners read them through the
		// properties.
		if (refreshRatio != null) { refreshRatio(); }
	}

	/// <summary>
	/// This does the same counting as Refresh, but inside the coroutine that OpportuneRefresh
	/// starts.
	/// </summary>
	public IEnumerator RefreshSlowly(string messageFromNative = "")
	{
		if (messageFromNative != string.Empty)
		{
		}

		RefreshPackages();

		gamesInstalled = 0;
		totalBonus = 0;
		totalPossible = 0;
		gamesPossible = 0;

		if (InstalledAppsPlugin.PackagesToCheck.Length <= 0)
		{
			if (refreshRatio != null) { refreshRatio(); }
			yield return null;
		}

		totalPossible = InstalledAppsPlugin.PackagesToCheck.Length * amountPerInstall;
		gamesPossible = InstalledAppsPlugin.PackagesToCheck.Length;

		for (int i = 0; i < InstalledAppsPlugin.PackagesToCheck.Length; i++)
		{
			bool wasAlreadyInstalled = InstalledAppsPlugin.PackagesToCheck[i].isInstalled;

			if (wasAlreadyInstalled)
			{
				gamesInstalled++;
				totalBonus += amountPerInstall;
			}
		}
		if (refreshRatio != null) { refreshRatio(); }

		yield return null;
	}

	public void RefreshPackages()
	{
		InstalledAppsPlugin.UpdateInstalledApps();
	}

	public static void AwardPlayer()
	{
		// Pays whatever the last refresh counted, which is zero if nothing is installed; the stats
		// notification follows so displays read the new balance.
		App.Player.AddCredits(totalBonus, true);
		NotificationCenter.DefaultCenter.PostNotification(null, "UpdatePlayerStats");
	}

	public void ShowNetworkBonus()
	{
		// The window opens only while CanCollect holds, meaning the feature is unlocked and more
		// than a day has passed.
		if (CanCollect) ConnectionlessPopupManager.EnableWindow<UIMoreGamesBonus>(ConnectionlessPopupManager.WindowState.Focused, true);
	}

	private bool increaseBonusClicked = false;

	public void GoIncreaseBonus(bool fromBonusPopup = true)
	{
		if (fromBonusPopup) increaseBonusClicked = true;

		// The more-games screen opens by sending OnClick to the object tagged MoreGamesButton; if
		// no such object exists, nothing happens.
		GameObject go = GameObject.FindGameObjectWithTag("MoreGamesButton");
		if (go != null)
		{
			go.SendMessage("OnClick");
		}
	}

	public void ReturnToLobby()
	{
		// The flag is cleared after one use, so each increase click reopens the popup at most
		// once, still subject to CanCollect.
		if (increaseBonusClicked)
		{
			ShowNetworkBonus();
			increaseBonusClicked = false;
		}
	}
}
