/*
 * Draws an on-screen debug and cheat panel with Unity's immediate-mode GUI, rebuilt on every OnGUI
 * call. The left scroll column holds buttons that change player state and game flags, and the
 * right column holds tools and read-only diagnostics. Most state-changing buttons follow one
 * order: change App.Player, call SaveState, then post UpdatePlayerStats through NotificationCenter
 * so listeners refresh. The panel closes by sending OnDoubleClick upward, which a
 * DebugGameTriggerBox on this object or an ancestor handles by toggling its debug object. Every
 * GUILayout Begin call must stay paired with its End within the same call.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System;

public class DebugGame : MonoBehaviour {
	public Vector2 scrollPosition;
	public Vector2 scrollPosition2;
	public Vector2 scrollPosition3;
	public static string LastReelResults = string.Empty;
	private Localization localization;
	public GameObject betChoice;
	public GameObject[] togglables;
	public GameObject couponCheater;
	public GUISkin guiSkin;
	public string longString = "This is a long-ish string";
	/// <summary>
	/// The initial value is replaced at the start of every OnGUI, so the panel follows the current
	/// screen size.
	/// </summary>
	Vector2 windowSize = new Vector2(Screen.width, Screen.height);

	/// <summary>
	/// The coin amount that the second Add Coins button adds; it defaults to 1000.
	/// </summary>
	public int creditsAddAmount = 1000;

	public void Start() {
		// Looked up once here; OnGUI reads its currentLanguage in the diagnostics column.
		localization = FindObjectOfType(typeof(Localization)) as Localization;
	}

	/// <summary>
	/// Unity may call this several times per frame for layout and input events, so every lookup and
	/// label below runs on each call, while a button's body runs only on the call where it was
	/// clicked.
	/// </summary>
	public void OnGUI() {		
		windowSize = new Vector2(Screen.width, Screen.height);

		// Font sizes and scrollbar sizes are written into the skin on each call before it is
		// assigned to GUI.skin. The horizontal bar's height is copied from the vertical bar's
		// width so both directions are equally thick.
		guiSkin.button.fontSize = 25;
		guiSkin.label.fontSize = 25;

		guiSkin.horizontalScrollbar.fixedHeight = guiSkin.verticalScrollbar.fixedWidth;
		guiSkin.horizontalScrollbarThumb.fixedHeight = guiSkin.verticalScrollbarThumb.fixedWidth;
		GUI.skin = guiSkin;

		GUILayout.BeginArea(new Rect(0, 0, windowSize.x, windowSize.y));
		GUILayout.BeginHorizontal(GUILayout.Width(windowSize.x / 3));
		// The X button closes the panel the same way CloseWindow does.
		if( GUILayout.Button( "X", GUILayout.Width(88), GUILayout.Height(88)) ) {
			SendMessageUpwards("OnDoubleClick");
		}

		GUILayout.Box("Bingo", GUILayout.Width(windowSize.x / 3), GUILayout.Height(33));

		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		// The left column is about half the screen wide (1920 px gives about 914 px) and 104 px
		// shorter than the screen, which leaves room for the 88 px header row.
		scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(windowSize.x / 2.1f), GUILayout.Height(windowSize.y - 104));

		GUILayout.Label("__ Player Stats _____");

		GUILayout.BeginHorizontal();
		// Adds twice the balance, so it triples (100 becomes 300); a balance below 1 gains 1
		// instead.
		if( GUILayout.Button( "+200% Credits", GUILayout.Height(88)) ) {
			if (App.Player.credits < 1) {
				App.Player.AddCredits(1);
			} else {
				App.Player.AddCredits(App.Player.credits*2);
			}
			App.Player.SaveState();
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		}
		// Removes half the balance (100 becomes 50); a balance under 2 has 2 subtracted instead.
		if( GUILayout.Button( "-50% Credits", GUILayout.Height(88)) ) {
			if (App.Player.credits < 2) {
				App.Player.AddCredits(-2);
			} else {
				App.Player.AddCredits(-App.Player.credits/2);
			}
			App.Player.SaveState();
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		}
		if( GUILayout.Button( "Out of Credits", GUILayout.Height(88)) ) {
			// Adds the negative of the balance, leaving it at zero.
			App.Player.AddCredits(-App.Player.credits);
			App.Player.SaveState();
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		}
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		if( GUILayout.Button( "Reset Player Level", GUILayout.Height(88)) ) {
			// Restores starting values: level 1, experience 10, and no powerups, coins or keys.
			App.Player.level = 1;
			App.Player.experience = 10;
			App.Player.Properties.powerups_count = 0;
			App.Player.Properties.coins = 0;
			App.Player.Properties.keys = 0;
			App.Player.SaveState();
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		}
		if( GUILayout.Button( "Reset Player Collections", GUILayout.Height(88)) ) {
			// Replaces the five collection dictionaries with new empty ones rather than clearing
			// the existing ones.
			App.Player.Properties.ranks = new Dictionary<string, int>();
			App.Player.Properties.items = new Dictionary<string, Dictionary<string, int>>();
			App.Player.Properties.LOMHSitems = new Dictionary<string, Dictionary<string, int>>();
			App.Player.Properties.ranksMC = new Dictionary<string, int>();
			App.Player.Properties.megaCards = new Dictionary<string, Dictionary<string, int>>();

			App.Player.SaveState();
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");

			// A server data flush is requested after the local save, but only on a CompanyDevice.
			if( AllowedDevices.CompanyDevice() ) {
				ServerHandler.Instance.RequestDataFlush( false );
			}
		}
		if( GUILayout.Button( "Reset Player", GUILayout.Height(88)) ) {
			// Resets nothing itself. It reuses a DebugConfirmPopup already in the scene, or adds
			// one to this object, and then sets its active flag.
			DebugConfirmPopup confirmPopup = FindObjectOfType(typeof(DebugConfirmPopup)) as DebugConfirmPopup;
			if (confirmPopup == null) {
				confirmPopup = gameObject.AddComponent<DebugConfirmPopup>();
			}

			if (confirmPopup != null) {
				confirmPopup.active = true;
			}
			
		}
		if( GUILayout.Button( "Add Level", GUILayout.Height(88)) ) {
			App.Player.level++;
			App.Player.SaveState();
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
			// Store contents are refreshed only when a StoreController instance exists.
			if (StoreController.Instance != null) {
				StoreController.Instance.UpdateStore();
			}
		}
		GUILayout.EndHorizontal();

		GUILayout.Label("__ Collection Tiers _____");

		// Draws one award button per location; see DrawAwardCollectionTierButtons.
		DrawAwardCollectionTierButtons();

		GUILayout.BeginHorizontal();
		if( GUILayout.Button( "Reset Bonus Collect", GUILayout.Height(88)) ) {
			// Moves the last daily collection time ten periodic intervals into the past; with a
			// 3600 s interval that is 36000 s before now.
			App.Player.last_daily_credits = DateTime.UtcNow.AddSeconds(Economy.periodicIntervalSeconds * -10);
			App.Player.SaveState();
		}
		if( GUILayout.Button( "Increase & Reset Bonus Collect", GUILayout.Height(88)) ) {
			// Each press sets the hacked flag and raises hackedBonusAmount by 5 (10 becomes 15).
			// It then back-dates collection the same way as Reset Bonus Collect.
			BingoApp.Data.hackedBonusCollect = true;
			BingoApp.Data.hackedBonusAmount = BingoApp.Data.hackedBonusAmount + 5;
			App.Player.last_daily_credits = DateTime.UtcNow.AddSeconds(Economy.periodicIntervalSeconds * -10);
			App.Player.SaveState();
		}
		if( GUILayout.Button( "Reset More Games Bonus", GUILayout.Height(88)) ) {
			App.Player.Properties.ResetLastMoreGames();
		}

		GUILayout.EndHorizontal();

		GUILayout.Label("__ Game Specific _____");

		GUILayout.BeginHorizontal();
		// The Board is looked up again for the label and on click. The label names the action a
		// press will take, so it reads "Restore Bingo logic" while InstantBingo is on.
		if (FindObjectOfType<Board>() != null) {
			if( GUILayout.Button( FindObjectOfType<Board>().InstantBingo ? "Restore Bingo logic" : "Get an easy Bingo", GUILayout.Height(88)) ) {
				Board b = FindObjectOfType<Board>();
				b.InstantBingo = ! b.InstantBingo;
			}
		}
		if( GUILayout.Button( "Add Powerups", GUILayout.Height(88)) ) {
			App.Player.Properties.powerups_count++;
			App.Player.SaveState();
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		}
		if( GUILayout.Button( "Remove Powerups", GUILayout.Height(88)) ) {
			App.Player.Properties.powerups_count = 0;
			App.Player.SaveState();
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		}
		if( GUILayout.Button( "Add Keys", GUILayout.Height(88)) ) {
			App.Player.Properties.keys++;
			App.Player.SaveState();
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		}
		if( GUILayout.Button( "Remove Keys", GUILayout.Height(88)) ) {
			App.Player.Properties.keys = 0;
			App.Player.SaveState();
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		}
		GUILayout.EndHorizontal();
		
				
		
		GUILayout.BeginHorizontal();
		if( GUILayout.Button( "Add Coins", GUILayout.Height(88)) ) {
			// Adds half the current coins, or 2 when coins are 1 or fewer, so 10 coins become 15.
			App.Player.AddCoins(App.Player.Properties.coins <= 1 ? 2 : App.Player.Properties.coins/2);
			App.Player.SaveState();
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		}
		if( GUILayout.Button( "Remove Coins", GUILayout.Height(88)) ) {
			// Takes away half of the coins and clamps any result below 1 to 0.
			App.Player.Properties.coins -= App.Player.Properties.coins/2;
			if (App.Player.Properties.coins < 1) {
				App.Player.Properties.coins = 0;
			}
			App.Player.SaveState();
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		}
		if( GUILayout.Button( "Add Credits", GUILayout.Height(88)) ) {
			// Applies the same rule as Add Coins above to credits, so 10 credits become 15.
			App.Player.AddCredits(App.Player.credits <= 1 ? 2 : App.Player.credits/2);
			App.Player.SaveState();
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		}
		if( GUILayout.Button( "Remove Credits", GUILayout.Height(88)) ) {
			// Removes half the credits, then SetCredits(0) pins a zero or negative result at
			// exactly 0.
			App.Player.AddCredits(App.Player.credits/2 * -1);
			if (App.Player.credits <= 0) {
				App.Player.SetCredits(0);
			}
			App.Player.SaveState();
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		}
		GUILayout.EndHorizontal();
		
		
		
		GUILayout.BeginHorizontal();
		if( GUILayout.Button( "Add Coins", GUILayout.Height(88)) ) {
			// Unlike the row above, these buttons use fixed amounts: they add creditsAddAmount
			// coins or remove 500.
			App.Player.AddCoins(creditsAddAmount);
			App.Player.SaveState();
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		}
		if( GUILayout.Button( "Remove Coins", GUILayout.Height(88)) ) {
			App.Player.Properties.coins -= 500;
			App.Player.SaveState();
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		}
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.EndHorizontal();
		
		GUILayout.Label("__ Cheats _______");

		GUILayout.BeginHorizontal();
		if( GUILayout.Button( "Bribe", GUILayout.Height(88)) ) {
		}
		if( GUILayout.Button( "Make Purchaser", GUILayout.Height(88)) ) {
			// Sets TotalPurchase to 90. Reset Purchaser zeroes it and also clears no_ads; neither
			// button posts UpdatePlayerStats.
			App.Player.TotalPurchase = 90f;
			App.Player.SaveState();
		}
		if( GUILayout.Button( "Reset Purchaser", GUILayout.Height(88)) ) {
			App.Player.TotalPurchase = 0.0f;
			App.Player.no_ads = 0;
			App.Player.SaveState();
		}
		
		// Binds the static flag on ScratchCardHandler directly to the toggle, so a click changes
		// it at once.
		ScratchCardHandler.toggleIter = GUILayout.Toggle(ScratchCardHandler.toggleIter, "Toggle Scratcher Iteration", GUILayout.Height(88));

		if( GUILayout.Button( "Reset Daily Goals", GUILayout.Height(88)) ) {
			// These three buttons delegate entirely to DailyGoalsManager's QAHACK methods.
			DailyGoalsManager.Instance.QAHACKResetDailyGoals();
		}

		if( GUILayout.Button( "Reset Daily Goals (Random)", GUILayout.Height(88)) ) {
			DailyGoalsManager.Instance.QAHACKResetRandomDailyGoals();
		}
		if( GUILayout.Button( "Complete Daily Goals", GUILayout.Height(88)) ) {
			DailyGoalsManager.Instance.QAHACKCompleteAllGoals();
		}

		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		if( GUILayout.Button( "Show VIP Recognition Friday", GUILayout.Height(88)) ) {
			// Nothing happens when no VipRecognitionFriday is in the scene.
			VipRecognitionFriday vipFriday = FindObjectOfType<VipRecognitionFriday>();
			if (vipFriday != null){
				vipFriday.DebugHackShowFridayAward();
			}
		}


		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		// Each ad button's label reflects the current forced state, and a press flips between
		// forcing and restoring that mode.
		if( GUILayout.Button( AdsWrapper.AdsHacked() ? "Restore ads logic" : "Force ads to show", GUILayout.Height(88)) ) {
			if (AdsWrapper.AdsHacked()) {
				AdsWrapper.RestoreAdsLogic();
			} else {
				AdsWrapper.ForceAdsToShow();
			}
		}
		if( GUILayout.Button( AdsWrapper.ChartboostForced() ? "Restore Chartboost logic" : "Force Chartboost ads", GUILayout.Height(88)) ) {
			if (AdsWrapper.ChartboostForced()) {
				AdsWrapper.RestoreChartboostLogic();
			} else {
				AdsWrapper.ForceChartboostOnly();
			}
		}
		if( GUILayout.Button( AdsWrapper.ApplovinForced() ? "Restore Applovin logic" : "Force Applovin ads", GUILayout.Height(88)) ) {
			if (AdsWrapper.ApplovinForced()) {
				AdsWrapper.RestoreApplovinLogic();
			} else {
				AdsWrapper.ForceApplovinOnly();
			}
		}
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		// The label shows the client version reported by DeviceIdPlugin; a press calls
		// UpdatePrompt.DebugResetPlayerStatsVersion.
		string lastVersion = DeviceIdPlugin.GetClientVersion();
		if( GUILayout.Button( "Reset VersionCode to "+lastVersion, GUILayout.Height(88)) ) {
			UpdatePrompt.DebugResetPlayerStatsVersion();
		}
		GUILayout.EndHorizontal();

		// The bingo-forcing buttons appear only in these two scenes and go through
		// Game.getInstance().
		if (Application.loadedLevelName == "Game_PetsRock_Scene" || Application.loadedLevelName == "Game_Scene") {
			GUILayout.BeginHorizontal();
			if( GUILayout.Button( "ONE BINGO!", GUILayout.Height(88)) ) {
				Game.getInstance().forceOneBingo();
			}
			if( GUILayout.Button( "ALL BINGO!", GUILayout.Height(88)) ) {
				Game.getInstance().forceAllBingo();
			}
			if( GUILayout.Button( "Upgrade Collection Tier!", GUILayout.Height(88)) ) {
				// A tier upgrade is applied only in the PetsRock and HighStakes rooms; in any
				// other room the press does nothing.
				if (GameRoom.room == GameRoom.Room.PetsRock || GameRoom.room == GameRoom.Room.HighStakes) {
					Game.getInstance().upgradeCollectionTier();
				}
			}
			GUILayout.EndHorizontal();	
		}
				
		GUILayout.BeginHorizontal();
		GUILayout.Box("Frames Per Second : ");
		if( GUILayout.Button( "Show", GUILayout.Height(88)) ) {
			// The message goes to the parent only, where DebugGameTriggerBox's ShowFPS and HideFPS
			// switch the FPS panel.
			transform.parent.SendMessage("ShowFPS");
		}
		if( GUILayout.Button( "Hide", GUILayout.Height(88)) ) {
			transform.parent.SendMessage("HideFPS");
		}
		GUILayout.EndHorizontal();
			
		GUILayout.Label("Toggle:");
		// Each entry shows its name and current state, and a press sets the opposite state through
		// NGUITools.SetActive.
		for (int i = 0; i < togglables.Length; i++) {
			if (togglables[i].activeSelf) {
				if( GUILayout.Button( togglables[i].name + ": on", GUILayout.Height(88)) ) {
					NGUITools.SetActive(togglables[i], false);
				}
			} else {
				if( GUILayout.Button( togglables[i].name + ": off", GUILayout.Height(88)) ) {
					NGUITools.SetActive(togglables[i], true);
				}
			}
		}
		
		GUILayout.EndScrollView();


		// The right column is as wide as the left one and 40 px taller.
		scrollPosition2 = GUILayout.BeginScrollView(scrollPosition2, GUILayout.Width(windowSize.x / 2.1f), GUILayout.Height(windowSize.y - 64));
		GUILayout.Label("_________________");
		GUILayout.BeginHorizontal();
		if( GUILayout.Button( "Debug Backend ("+App.DataHandler.GameName()+"App)", GUILayout.Height(48)) ) {
			DebugBackend debugBackend = FindObjectOfType(typeof(DebugBackend)) as DebugBackend;
			// Reuses an existing DebugBackend or adds one to this object, then sets activate.
			if (debugBackend == null) {
				debugBackend = gameObject.AddComponent<DebugBackend>();
			}
			if (debugBackend != null) {
				debugBackend.activate = true;
			}
		}
		if( GUILayout.Button( "Debug Events", GUILayout.Height(48)) ) {
			AuditTracker debugGame = FindObjectOfType(typeof(AuditTracker)) as AuditTracker;
			// Unlike DebugBackend, a missing AuditTracker is put on a new GameObject. Either way
			// its activate flag is set and this panel closes.
			if (debugGame == null) {
				GameObject go = new GameObject();
				go.AddComponent<AuditTracker>();
				debugGame = go.GetComponent<AuditTracker>();
				debugGame.activate = true;
			} else {
				debugGame.activate = true;
			}
			CloseWindow();
		}
		GUILayout.EndHorizontal();

		GUILayout.Label("_________________");

		// Read-only diagnostics run from here to the end of the column and are recomputed on every
		// OnGUI call.
		GUILayout.Box("Player..credits: " + App.Player.credits +
		              "\nPlayer..exp: " + App.Player.experience +
		              "\nPlayer..videoRewardsAvailable: " + AdsWrapper.VideoRewardsAvailable() +
		              "\nPlayer is purchaser: "+ AdsWrapper.IsPurchaser() + 
		              "\n'Video rewards count: " + AdsWrapper.videoRewardsCount +
		              "\nAds Wrapper  is init: " + AdsWrapper.initialized);

		GUILayout.Box("Active windows: " + AbstractWindowsManager.Instance.DebugGetActiveWindowsCount() +
		              "\nQueued Windows: " + AbstractWindowsManager.Instance.DebugGetQueuedWindowsCount() +
		              "\n" + AbstractWindowsManager.Instance.DebugGetCurrentWindowName() +
		              "\n" + AbstractWindowsManager.Instance.DebugGetQueuedWindowsList() +  "\n");
		
		
		// In the no-ads line, a missing player_no_ads key falls back to 3, which compares above 1
		// and reads as True.
		GUILayout.Box("####### ADS INFO ####### " +
              "\n AdsWrapper.initialized: " + AdsWrapper.initialized +
		              "\n AdsWrapper.gamesPlayed (no-win spins): " + AdsWrapper.gamesPlayed + 
		              "\n AdsWrapper.gamesToShowInterstitials: " + AdsWrapper.GamesToShowInterstitials +
		              "\n AdsWrapper.InterstitialAdsEnabled(): " + AdsWrapper.InterstitialAdsEnabled() +
				      " ... " +
		              "\n ~~~~~ AdsWrapper.IsPurchaser(): " + AdsWrapper.IsPurchaser() +
		              "\n ~~~~~ Purchased Remove Ads: " + (PlayerPrefs.GetInt("player_no_ads", 3) > 1) +
		              "\n" );
		
		GUILayout.Box( "%%%%%%% VIDEOS INFO %%%%%%% " +
              "\n AdsWrapper.videoRewardsAvailable(): " + AdsWrapper.VideoRewardsAvailable() +
				      " ... " +
		              "\n ***** Application.isEditor: " + Application.isEditor +
		              "\n ***** AdsWrapper.IsPurchaser(): " + AdsWrapper.IsPurchaser() +
		              "\n ***** AdsWrapper.videoRewardsCount: " + AdsWrapper.videoRewardsCount +
		              "\n SponsorPayPlugin.OffersAvailable: " + SponsorPayPlugin.OffersAvailable );


		// Cycles through quality levels and wraps past the last one to 0; with six levels, index 5
		// goes to 0.
		if( GUILayout.Button( "Quality: " + QualitySettings.names[QualitySettings.GetQualityLevel()])) {
			var newQ = QualitySettings.GetQualityLevel()+1;
			if (newQ > QualitySettings.names.Length - 1) {
				newQ = 0;
			}
			QualitySettings.SetQualityLevel(newQ);
		}

		// Passing false reads the count without forcing a collection, and "#,###" groups the
		// digits in thousands.
		GUILayout.Box("GC.GetTotalMemory(): " + GC.GetTotalMemory(false).ToString("#,###"));


		GUILayout.Box(
				"System Language : " + Application.systemLanguage.ToString() +
				"\n System CultureInfo : " + CultureInfo.CurrentCulture.Name + " / " + CultureInfo.CurrentCulture.Parent.Name +
				"\n System CurrentUICulture : " + CultureInfo.CurrentUICulture.Name +
				"\n PlayerPrefs i18n: " + PlayerPrefs.GetString("i18n") +
				"\n Localization: " + localization.currentLanguage +
				"\n   \n");


		// FindObjectsOfTypeAll also returns loaded fonts that are not in the scene. The text is
		// rebuilt on every OnGUI call.
		UnityEngine.Object[] uiFonts = Resources.FindObjectsOfTypeAll(typeof(UIFont));
		string txtUIFonts = "UIFonts (" + uiFonts.Length + ")\n";
		foreach(UIFont uiFont in uiFonts)
		{
			txtUIFonts += uiFont.name + " " + (uiFont.isDynamic ? "(*DYNAMIC)" : string.Empty) + "\n";
		}
		GUILayout.Box("UIFonts:\n " + txtUIFonts);



		GUILayout.EndScrollView();

		GUILayout.EndHorizontal();
		
		GUILayout.EndArea();
	}

	/// <summary>
	/// Closes the panel with the same OnDoubleClick message as the X button.
	/// </summary>
	public void CloseWindow() {
		SendMessageUpwards("OnDoubleClick");
	}

	/// <summary>
	/// Each button shows a location's current rank from GetRankByLocation. A press calls
	/// IncreaseCollectionRank for that location and closes the panel.
	/// </summary>
	private void DrawAwardCollectionTierButtons() {
		List<String> locationNames = LocationsManager.Instance.GetLocationsNames();
		foreach(string location in locationNames) {
			if( GUILayout.Button( "Award "+location+" : " + App.Player.Properties.GetRankByLocation(location), GUILayout.Height(88)) ) {
				App.Player.Properties.IncreaseCollectionRank(location);
				CloseWindow();
			}
		}
	}

}
