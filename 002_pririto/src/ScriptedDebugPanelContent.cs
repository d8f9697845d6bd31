/*
 * Builds and runs an in-game cheat panel. generate() lays out colored collapsible sections of
 * labels, buttons, checkboxes and floating HUDs, and hooks each control's click or state-change
 * event to a handler in this class. Most handlers change App.Player or a singleton manager, save,
 * and then post an "UpdatePlayerStats" notification. Awake registers this object for that
 * notification, so the post comes back to UpdatePlayerStats, which copies the player's values into
 * the labels. Update copies the credit-gain trace into its HUD every 30 frames. Label, button and
 * HUD fields stay null until generate() has run, so handlers that use them depend on it having
 * been called first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using pririto.plugins;

public class ScriptedDebugPanelContent : ScriptedUI {
	/// <summary>
	/// Every label field is assigned only inside generate(). UpdatePlayerStats treats a null
	/// playerCredits as a sign that generate() has not run yet and returns before touching any
	/// label.
	/// </summary>
	ScriptedLabel playerCredits;
	ScriptedLabel playerCoins;
	ScriptedLabel playerKeys;
	ScriptedLabel PlayerPowerups;
	ScriptedLabel playerLevel;
	ScriptedLabel playerVipLevel;
	ScriptedLabel playerTotalPurchaseAmount;
	ScriptedLabel lastLoad;
	ScriptedLabel rngBoostedSpins;
	ScriptedLabel earlySessionSpins;
	ScriptedLabel bonusWheelBoosted;
	ScriptedLabel engagementSpins;
	ScriptedLabel incentiveDay;

	ScriptedLabel forceBigWin;
	ScriptedLabel forceWheelJackpot;
	ScriptedLabel forceTenXFreeSpin;
	ScriptedLabel giveSixtyFTUXSpins;

	ScriptedLabel currentDate;
	ScriptedLabel timeScaleValue;
	ScriptedLabel githubLog;

	/// <summary>
	/// The date buttons are kept as fields because AddDays has no other way to tell which one was
	/// pressed: it compares the clicked sender against each of these references in turn.
	/// </summary>
	GameObject minus21days;
	GameObject plus21days;

	GameObject minus14days;
	GameObject plus14days;

	GameObject minus1days;
	GameObject plus1days;

	GameObject minus1daysQuiet;
	GameObject plus1daysQuiet;

	// time scaler
	GameObject timePlusQuarter;
	/// <summary>
	/// Like the date buttons, these time-scale buttons are matched by reference in
	/// TimeScaleSliderChange, so each must keep the exact GameObject that GenerateButton returned.
	/// </summary>
	GameObject timePlusHalf;
	GameObject timePluseThreeQuarter;
	GameObject timeOne;
	GameObject timePlusOneAndHalf;
	GameObject timePlusTwo;

	/// <summary>
	/// Floating HUDs created by generate() under OtherDebugsParent. trackersInfoDynamicHUD is
	/// shared by the four plugin-tracker buttons, each of which clears it and writes its own single
	/// entry.
	/// </summary>
	ScriptedFloatingHud playerInfoDynamicHUD;
	ScriptedFloatingHud trackersInfoDynamicHUD;
	ScriptedFloatingHud vipFridayDynamicHUD;
	ScriptedFloatingHud addedCreditsTrackingHUD;

	public Camera levelCamera;
	public Transform levelSelector;
	public Transform languageSelector;
	public UILabel SeasonalSaleStatusLabel;

	public Transform OtherDebugsParent;

	public UIPanel debugFPSPanel;
	public UIPanel debugMemoryPanel;

	public DebugInfoPanel debugInfoPanel;
	public DebugSlotsEngine debugSlotsEngine;
	public DebugLastHit debugLastHit;
	public DebugQueuedWindows debugQueuedWindowsPanel;

	/// <summary>
	/// Frame counter for the throttle in Update. It is incremented once per Update call and tested
	/// against targTickCount.
	/// </summary>
	private int tick = 0;

	[SerializeField]
	private GameObject exitingAppWindow;
	[SerializeField]
	private UILabel exitingAppLabel;

	/// <summary>
	/// One button per slot reel, in reel order. SetFixedResults reads entry i as the forced symbol
	/// for reel i, so the list order must match the reel order.
	/// </summary>
	private List<GameObject> reelButtons = new List<GameObject>();

#region Colors
	/// <summary>
	/// To maps a 0–255 channel to Unity's 0–1 range, so 210 becomes about 0.824 and 255 becomes
	/// exactly 1. Alpha is left at its default of 1.
	/// </summary>
	private Color section_lightBlue = new Color(To(37),To(210),To(210));
	private Color section_lightGreen = new Color(To(74),To(218),To(46));
	private Color section_lightYellow = new Color(To(243),To(246),To(69));
	private Color section_orange = new Color(To(255),To(174),To(0));
	private Color section_lightPurple = new Color(To(125),To(0),To(255));
	private Color section_pink = new Color(To(209), To(0),To(255));
	private Color section_red = new Color(To(214),To(0),To(0));
	private Color section_white = Color.white;
	private Color section_blue = new Color(To(47),To(129),To(255));
	private Color section_green = new Color(To(25),To(124),To(0));

	private Color button_lightYellow = new Color(To(243),To(246),To(69));
	private Color button_orange = new Color(To(255),To(174),To(0));
	private Color button_lightPurple = new Color(To(125),To(0),To(255));
	private Color button_pink = new Color(To(251),To(184),To(255));
	private Color button_blue = new Color(To(47),To(129),To(255));
#endregion
	/// <summary>
	/// With 30, Update does its work on the frames where tick is 0, 30, 60 and so on before the
	/// increment. That is the first frame and then every 30th frame after it.
	/// </summary>
	private int targTickCount = 30;
	/// <summary>
	/// Registers for the "UpdatePlayerStats" notification that the handlers post, then refreshes
	/// once. When Awake runs before generate(), that refresh returns at once because the labels do
	/// not exist yet.
	/// </summary>
	void Awake() {
		NotificationCenter.DefaultCenter.AddObserver(this, "UpdatePlayerStats");
		UpdatePlayerStats();
	}

	/// <summary>
	/// Removes the registration made in Awake, using the same notification name.
	/// </summary>
	void OnDestroy() {
		NotificationCenter.DefaultCenter.RemoveObserver(this, "UpdatePlayerStats");
	}

	/// <summary>
	/// The post-increment test runs first, so the body is skipped on 29 of every 30 frames.
	/// </summary>
	void Update() {
		if (tick++ % targTickCount != 0) return;

		// Checking for null covers frames before generate() has created the HUD.
		// isActiveAndEnabled restricts the rebuild to times when the HUD is visible, which is when
		// the player opened it with "See Added Credits Trace".
		if (addedCreditsTrackingHUD && addedCreditsTrackingHUD.isActiveAndEnabled) {
			// The trace is copied to an array and joined with a newline after every entry, so
			// ["+100", "+50"] becomes "+100\n+50\n". The "nfo" key matches the single entry that
			// generate() added to this HUD.
			string[] lines = App.Player.DebugTracedCreditGains.ToArray();
			string info = string.Empty;
			for (int i = 0; i < lines.Length; ++i) info += lines[i] + "\n";
			addedCreditsTrackingHUD.UpdateInfo("nfo", info, false);
		}
	}

	/// <summary>
	/// Copies the current player values into the panel labels. It is called directly and also
	/// through the notification registered in Awake.
	/// </summary>
	public void UpdatePlayerStats() {
		// Only playerCredits is tested. Every other label written below is created in the same
		// generate() call, so they become non-null together.
		if (playerCredits == null) return;
		playerCredits.Label.text = App.Player.credits.ToString();
		playerCoins.Label.text = App.Player.Properties.coins.ToString();
		playerKeys.Label.text = App.Player.Properties.keys.ToString();
		PlayerPowerups.Label.text = App.Player.Properties.powerups_count.ToString();
		playerLevel.Label.text = App.Player.level.ToString();
		// The VIP level shown here is read from VipHandler. The VIP buttons in this class change
		// it only by changing App.Player.TotalPurchase.
		playerVipLevel.Label.text = VipHandler.Instance.GetVIPLevel().ToString();
		playerTotalPurchaseAmount.Label.text = App.Player.TotalPurchase.ToString();
		LocationsManager locMgr = LocationsManager.Instance;
	}

	/// <summary>
	/// Converts a byte-style colour channel to Unity's float scale. For example, 74 / 255 gives
	/// about 0.29.
	/// </summary>
	public static float To (float _255) { return _255 / 255f; }
	/// <summary>
	/// Builds the whole panel from top to bottom in the order the sections appear, hooking each
	/// control to its handler as it goes. It also assigns the label, button and HUD fields that the
	/// handlers and Update rely on, and it appends to reelButtons. It ends by calling
	/// UpdatePlayerStats so the new labels show real values in place of their placeholder text.
	/// </summary>
	public void generate () {

		// ================================ Plugin Dev TRACKER
		ScriptedCollapsibleSection pluginTrackerSection = GenerateCollapsibleSection(section_lightBlue, "Plugin Tracker");
		// Each table has two columns. The four buttons across these two tables all write into the
		// same trackersInfoDynamicHUD, so whichever was pressed last decides what it shows.
		ScriptedTable pluginTrackerTable = pluginTrackerSection.GenerateTable(2, UITable.Direction.Down, 20f, 20f);
		UIEventListener.Get(pluginTrackerTable.GenerateButton("Github Log", button_pink)).onClick += OnClickGithubInfoPanel;
		UIEventListener.Get(pluginTrackerTable.GenerateButton("Trackers", button_pink)).onClick += OnClickTrackersInfoPanel;
		ScriptedTable pluginTrackerTable02 = pluginTrackerSection.GenerateTable(2, UITable.Direction.Down, 20f, 20f);
		UIEventListener.Get(pluginTrackerTable02.GenerateButton("Ads & Videos", button_pink)).onClick += OnClickAdNetworksInfoPanel;
		UIEventListener.Get(pluginTrackerTable02.GenerateButton("Purchases", button_pink)).onClick += OnClickPurchaseBridgeInfoPanel;

		// dynamic huds
		trackersInfoDynamicHUD = GenerateScriptedFloatingHud("Tracker HUD", OtherDebugsParent);
		// Only the row keys are set here, each with an empty or newline value. Nothing in this
		// class writes to these rows afterwards.
		playerInfoDynamicHUD = GenerateScriptedFloatingHud("Random HUD", OtherDebugsParent);
		{
			playerInfoDynamicHUD.AddInfo("PLAYER INFO", string.Empty, true);
			// player hud
			playerInfoDynamicHUD.AddInfo("last load", "\n", true);
			playerInfoDynamicHUD.AddInfo("in FTUX", string.Empty, true);
			playerInfoDynamicHUD.AddInfo("RNG boosted spins", string.Empty, true);
			playerInfoDynamicHUD.AddInfo("early session spins", string.Empty, true);
			playerInfoDynamicHUD.AddInfo("next bonus wheel boosted", "\n", true);
			playerInfoDynamicHUD.AddInfo("engagement spins", string.Empty, true);
			playerInfoDynamicHUD.AddInfo("engagement incentive day", string.Empty, true);
			playerInfoDynamicHUD.AddInfo(" force big win", string.Empty, true);
			playerInfoDynamicHUD.AddInfo(" force wheel jackpot", string.Empty, true);
			playerInfoDynamicHUD.AddInfo(" force 10x freespin", string.Empty, true);
			playerInfoDynamicHUD.AddInfo(" give 60 RNG spins", "\n", true);
			playerInfoDynamicHUD.AddInfo("lucky day", string.Empty, true);
			playerInfoDynamicHUD.AddInfo("lucky day chances", string.Empty, true);
			playerInfoDynamicHUD.AddInfo("lucky day purchase made", "\n", true);
			playerInfoDynamicHUD.AddInfo("device id", string.Empty, true);
			playerInfoDynamicHUD.AddInfo("last/curr app ver", string.Empty, true);
		} // dynamic huds
		vipFridayDynamicHUD = GenerateScriptedFloatingHud("VIP HUD", OtherDebugsParent);

		// The "nfo" row added here is the one Update overwrites with the credit-gain trace. "info"
		// is only the initial text.
		addedCreditsTrackingHUD = GenerateScriptedFloatingHud("CREDIT GAINS", OtherDebugsParent);
		addedCreditsTrackingHUD.AddInfo("nfo", "info", false);

		// ================================ GENERAL
		ScriptedCollapsibleSection generalSection = GenerateCollapsibleSection(section_lightGreen, "General");

		// SELECTOR ITEMS
		ScriptedTable generalTable_01 = generalSection.GenerateTable(2, UITable.Direction.Down, 20f, 20f);
		UIEventListener.Get(generalTable_01.GenerateButton("Machines", button_orange)).onClick += ShowLevelSelector;
		UIEventListener.Get(generalTable_01.GenerateButton("Languages", button_orange)).onClick += ShowLanguageSelector;
		// Toggles the whitelisted-device state through AllowedDevices and then recolours the main
		// debug panel to match.
		UIEventListener.Get(generalSection.GenerateButton("Track as whitelisted", button_orange).gameObject).onClick += OnClickSwitchToWhiteListedDevice;

// ================================ Player Section Begin ================================
		ScriptedCollapsibleSection playerSection = GenerateCollapsibleSection(section_lightYellow, "Player");

		// LEVEL
		ScriptedTable playerLevelTable = playerSection.GenerateTable(2, UITable.Direction.Down, 10f, 20f);
		{
			playerLevelTable.GenerateLabel("Level: ");
			playerLevel = playerLevelTable.GenerateLabel("no Level info!");
		}
		// The minus and plus buttons go into this three-column table. "Reset Player" is added to
		// the section itself rather than to the table.
		ScriptedTable levelTable_01 = playerSection.GenerateTable(3, UITable.Direction.Down, 10f, 20f);
		UIEventListener.Get(levelTable_01.GenerateButton("    -   ", button_blue)).onClick += OnLevelDownButtonClicked;
		UIEventListener.Get(playerSection.GenerateButton("Reset Player", button_blue)).onClick += OnResetPlayerButtonClicked;
		UIEventListener.Get(levelTable_01.GenerateButton("   +   ", button_blue)).onClick += OnLevelUpButtonClicked;

		// CREDITS
		ScriptedTable playerCreditsTable = playerSection.GenerateTable(2, UITable.Direction.Down, 10f, 20f);
		{
			playerCreditsTable.GenerateLabel("Credits:");
			playerCredits = playerCreditsTable.GenerateLabel("no Credits info!");
		}
		ScriptedTable creditsTable_01 = playerSection.GenerateTable(2, UITable.Direction.Down, 10f, 20f);
		// The ±1 buttons are 80×80. Reset and 2X use GenerateButton's default size.
		UIEventListener.Get(creditsTable_01.GenerateButton("-1", button_orange, 80, 80)).onClick += MinusOneCreditsButtonClicked;
		UIEventListener.Get(creditsTable_01.GenerateButton("+1", button_pink, 80, 80)).onClick += PlusOneCreditsButtonClicked;
		UIEventListener.Get(creditsTable_01.GenerateButton("Reset", button_blue)).onClick += ResetCreditsButtonClicked;
		UIEventListener.Get(creditsTable_01.GenerateButton("2X", button_blue)).onClick += DoubleCreditsButtonClicked;

		// COINS
		ScriptedTable playerCoinsTable = playerSection.GenerateTable(2, UITable.Direction.Down, 10f, 20f);
		{
			playerCoinsTable.GenerateLabel("Coins:");
			playerCoins = playerCoinsTable.GenerateLabel("no Coins info!");
		}
		ScriptedTable coinsTable_01 = playerSection.GenerateTable(2, UITable.Direction.Down, 10f, 20f);
		UIEventListener.Get(coinsTable_01.GenerateButton("Reset", button_blue)).onClick += ResetCoinsButtonClicked;
		UIEventListener.Get(coinsTable_01.GenerateButton("2X", button_blue)).onClick += DoubleCoinsButtonClicked;

		// KEYS
		ScriptedTable playerKeysTable = playerSection.GenerateTable(2, UITable.Direction.Down, 10f, 20f);
		{
			playerKeysTable.GenerateLabel("Keys:");
			playerKeys = playerKeysTable.GenerateLabel("no Keys info!");
		}
		ScriptedTable keysTable_01 = playerSection.GenerateTable(2, UITable.Direction.Down, 10f, 20f);
		UIEventListener.Get(keysTable_01.GenerateButton("Reset", button_blue)).onClick += ResetKeysButtonClicked;
		UIEventListener.Get(keysTable_01.GenerateButton("2X", button_blue)).onClick += DoubleKeysButtonClicked;

		// POWERUPS
		ScriptedTable playerPowerupsTable = playerSection.GenerateTable(2, UITable.Direction.Down, 10f, 20f);
		{
			playerPowerupsTable.GenerateLabel("PowerUps:");
			PlayerPowerups = playerPowerupsTable.GenerateLabel("no Powerup info!");
		}
		ScriptedTable powerupsTable_01 = playerSection.GenerateTable(2, UITable.Direction.Down, 10f, 20f);
		UIEventListener.Get(powerupsTable_01.GenerateButton("Reset", button_blue)).onClick += ResetPowerUpsButtonClicked;
		UIEventListener.Get(powerupsTable_01.GenerateButton("2X", button_blue)).onClick += DoublePowerUpsButtonClicked;
// ================================ Player Section End =================================

		// ================================ MINI LOBBY BEGIN
		{
			ScriptedCollapsibleSection miniLobbySection = GenerateCollapsibleSection(section_orange, "Main Menu/Lobby");

			// miniLobbyTable1 is created but nothing is placed in it. The Daily Goal label is
			// added to the section itself.
			ScriptedTable miniLobbyTable1 = miniLobbySection.GenerateTable(2, UITable.Direction.Down, 10f, 10f);
			miniLobbySection.GenerateLabel("Daily Goal");

			ScriptedTable miniLobbyTable2 = miniLobbySection.GenerateTable(3, UITable.Direction.Down, 10f, 10f);
			UIEventListener.Get(miniLobbyTable2.GenerateButton("Reset", button_lightPurple)).onClick += OnResetDailyGoalButtonClicked;
			UIEventListener.Get(miniLobbyTable2.GenerateButton("Random", button_lightPurple)).onClick += OnRandomDailyGoalButtonClicked;
			UIEventListener.Get(miniLobbyTable2.GenerateButton("Finish", button_lightPurple)).onClick += OnFinishDailyGoalButtonClicked;

			miniLobbySection.GenerateSpace(10f, 10f);

			ScriptedTable miniLobbyTable3 = miniLobbySection.GenerateTable(1, UITable.Direction.Down, 10f, 10f);
			miniLobbyTable3.GenerateLabel("Force Notifications", 550);
			UIEventListener.Get(miniLobbyTable3.GenerateButton("Set", button_lightPurple)).onClick += ForceNotifications;
		}
		// ================================ MINI LOBBY END

		// ================================ BINGO BEGIN
		// if we are in the bingo game scene then show following debugs
		if (Application.loadedLevelName == "Game_Scene")
		{
			// This section exists only when the loaded scene is named "Game_Scene". Its handlers
			// assume a running bingo game and a current location.
			ScriptedCollapsibleSection bingoSection = GenerateCollapsibleSection(section_orange, "Bingo Cheats");
			ScriptedTable bingoTable1 = bingoSection.GenerateTable(1, UITable.Direction.Down, 10f, 10f);
			bingoSection.GenerateLabel("Use only in Game Scene", 550);
			bingoSection.GenerateSpace(10f, 10f);

			ScriptedTable bingoTable2 = bingoSection.GenerateTable(2, UITable.Direction.Down, 10f, 10f);
			UIEventListener.Get(bingoTable2.GenerateButton("Force 1 Bingo", button_blue)).onClick += ForceOneBingoButtonClicked;
			UIEventListener.Get(bingoTable2.GenerateButton("Force All  ", button_blue)).onClick += ForceAllBingoButtonClicked;
			bingoSection.GenerateSpace(10f, 10f);

			ScriptedTable bingoTable3 = bingoSection.GenerateTable(1, UITable.Direction.Down, 10f, 10f);
			UIEventListener.Get(bingoTable3.GenerateButton("Finish Special Collection Items", button_blue)).onClick += UpgradeCollectionTierButtonClicked;
			bingoSection.GenerateSpace(10f, 10f);

			ScriptedTable bingoTable4 = bingoSection.GenerateTable(1, UITable.Direction.Down, 10f, 10f);
			UIEventListener.Get(bingoTable4.GenerateButton("Reset Special Collection Items", button_blue)).onClick += ResetCollectionsButtonClicked;
			bingoSection.GenerateSpace(20f, 20f);

			ScriptedTable bingoTableGeneric = bingoSection.GenerateTable(1, UITable.Direction.Down, 10f, 10f);
			bingoSection.GenerateLabel("Increase Collection Item Rank", 550);
			bingoSection.GenerateSpace(20f, 20f);

			ScriptedTable bingoTableMoney = bingoSection.GenerateTable(2, UITable.Direction.Down, 10f, 10f);
			// The location name is read once, when the panel is built. The rank buttons below look
			// up the location again on each click.
			bingoTableMoney.GenerateLabel(LocationsManager.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex).ToUpper(), 300);
			bingoTableMoney.GenerateSpace(1f,1f);

			UIEventListener.Get(bingoTableMoney.GenerateButton("  +  ", button_blue)).onClick += IncreaseRankButtonClicked;
			UIEventListener.Get(bingoTableMoney.GenerateButton("  -  ", button_blue)).onClick += DecreaseRankButtonClicked;
			UIEventListener.Get(bingoTableMoney.GenerateButton("COMPLETE", button_blue)).onClick += CompleteLocationItemsClicked;
			UIEventListener.Get(bingoTableMoney.GenerateButton("RESET", button_blue)).onClick += ResetLocationItemsClicked;
			bingoSection.GenerateSpace(20f, 20f);

			ScriptedTable bingoTable5 = bingoSection.GenerateTable(1, UITable.Direction.Down, 10f, 10f);
			UIEventListener.Get(bingoTable5.GenerateButton("Reset Postcard Progress", button_blue)).onClick += ResetPostcardProgressClicked;
			UIEventListener.Get(bingoTable5.GenerateButton("Force Incentive Popup", button_blue)).onClick += ForceIncentivePopupClicked;

			bingoSection.GenerateLabel("Make Powerup Ready", 550);

			// Two-column table with 150-unit cell padding holding the seven power-up buttons. Each
			// button makes one Powerup.Type ready.
			ScriptedTable bingoTable6 = bingoSection.GenerateTable(2, UITable.Direction.Down, 150f, 10f);
			UIEventListener.Get(bingoTable6.GenerateButton("Daub", button_blue)).onClick += ReadyPowerupDaub;
			UIEventListener.Get(bingoTable6.GenerateButton("2x Daub", button_blue)).onClick += ReadyPowerupDaubX2;
			UIEventListener.Get(bingoTable6.GenerateButton("Coin Sq", button_blue)).onClick += ReadyPowerupCoinSquare;
			UIEventListener.Get(bingoTable6.GenerateButton("Inst Win", button_blue)).onClick += ReadyPowerupInstantWin;
			UIEventListener.Get(bingoTable6.GenerateButton("2x Payout", button_blue)).onClick += ReadyPowerupPayoutX2;
			UIEventListener.Get(bingoTable6.GenerateButton("Chest", button_blue)).onClick += ReadyPowerupTreasureChest;
			UIEventListener.Get(bingoTable6.GenerateButton("2x XP", button_blue)).onClick += ReadyPowerupXPX2;
		}
		// ================================ BINGO CHEATS END


		// ================================ SLOTS_LITE CHEATS START
		ScriptedCollapsibleSection slotsSection = GenerateCollapsibleSection(section_blue, "Slots Lite Cheats");
		{
			ScriptedTable table4 = slotsSection.GenerateTable(2, UITable.Direction.Down, 10f, 10f);
			// The checkbox state is passed straight to SlotsEngine flags, so checking and
			// unchecking turns the forced free spin on and off.
			ScriptedCheckbox freeSpinCheckbox = table4.GenerateCheckbox();
			freeSpinCheckbox.Checkbox.onStateChange += ToggleForceFreeSpinsButtonClicked;
			freeSpinCheckbox.gameObject.SetActive(true);
			table4.GenerateLabel("Force Free Spins", 300);

			ScriptedTable table5 = slotsSection.GenerateTable(2, UITable.Direction.Down, 10f, 10f);
			ScriptedCheckbox fixedLineCheckbox = table5.GenerateCheckbox();
			fixedLineCheckbox.Checkbox.onStateChange += ToggleForceLineButtonClicked;
			fixedLineCheckbox.gameObject.SetActive(true);
			table5.GenerateLabel("Force Fixed Line", 300);

			slotsSection.GenerateSpace(20f, 20f);

			// The reel count is read from the slot machine at build time. This requires
			// SlotsEngine.Instance and its machine to exist whenever generate() runs, whatever the
			// scene, and it sets both the grid width and the number of reel buttons.
			int reelCount = SlotsEngine.Instance.machine.numberOfReels;

			ScriptedGrid table7 = slotsSection.GenerateGrid(UIGrid.Arrangement.Horizontal, UIGrid.Center.BottomCenter, reelCount, 100f, 100f);

			for (int i = 0; i < reelCount; i++)
			{
				// Every reel button starts with the label "07". OnSetToNextSymbol then steps it
				// through the machine's symbol list, and the label text itself is what becomes the
				// forced result.
				reelButtons.Add(table7.GenerateButton("07", Color.gray, 80, 80));
				// The button just added is always the last entry in the list, so the handler is
				// attached to it by index Count − 1.
				UIEventListener.Get(reelButtons[reelButtons.Count - 1].gameObject).onClick += OnSetToNextSymbol;
			}
		}
		// ================================ SLOTS_LITE CHEATS END

		// ================================ OTHER START
		ScriptedCollapsibleSection otherSection = GenerateCollapsibleSection(section_lightPurple, "Other Cheats");
		{
			UIEventListener.Get(otherSection.GenerateButton("Reset Bonus Collect", button_lightPurple)).onClick += ResetBonusCollect;
			UIEventListener.Get(otherSection.GenerateButton("Reset More Games Bonus", button_lightYellow)).onClick += ResetMoreGamesClick;
			UIEventListener.Get(otherSection.GenerateButton("Refresh Complimentary VIP Perk", button_lightYellow)).onClick += RefreshVipPerk;

			otherSection.GenerateSpace(10f, 40f);
			ScriptedTable tableForceJackpotWheel = otherSection.GenerateTable(2, UITable.Direction.Down, 10f, 10f);
			ScriptedCheckbox checkboxJackpotWheel = tableForceJackpotWheel.GenerateCheckbox();
			// This checkbox calls setDebugJackpotAlways on the JackpotWheelPopup window that
			// ConnectionlessPopupManager returns, each time its state changes.
			checkboxJackpotWheel.Checkbox.onStateChange += ToggleJackpotWheelButtonClicked;
			checkboxJackpotWheel.gameObject.SetActive(true);
			tableForceJackpotWheel.GenerateLabel("Force Jackpot Wheel", 300);
			// ================================ VIP FRIDAY BEGIN
			otherSection.GenerateSpace(10f, 40f);
			otherSection.GenerateLabel("--- VIP Friday Hacks ---", 600);
			// This button and the one in the Debug HUDs section share ShowVipDebug, so both open
			// the same VIP HUD.
			UIEventListener.Get(otherSection.GenerateButton("VIP HUD", Color.green)).onClick += ShowVipDebug;
			UIEventListener.Get(otherSection.GenerateButton("Send VIP Friday Award", button_lightYellow)).onClick += ShowVIPRecognitionFriday;
			UIEventListener.Get(otherSection.GenerateButton("RESET FRIDAYS", button_blue)).onClick += ResetVIPRecognitionFriday;
			otherSection.GenerateLabel("(^ allows refresh-on-minimize ^)", 600);
			otherSection.GenerateLabel("(^       date hacks to work        ^)", 600);
			otherSection.GenerateLabel("(^  but will make BonusWheel  ^)", 600);
			otherSection.GenerateLabel("(^        not work properly ;(        ^)", 600);
			otherSection.GenerateLabel("--- End VIP Friday Hacks ---", 600);
			// ================================ VIP FRIDAY END

			otherSection.GenerateSpace(10f, 40f);

			// Horizontal grid with two cells per row, so the label and its checkbox sit side by
			// side.
			ScriptedGrid table8 = otherSection.GenerateGrid(UIGrid.Arrangement.Horizontal, UIGrid.Center.Left, 2, 220f, 100f);
			table8.GenerateLabel("Force Win Double Up", 350);
			ScriptedCheckbox table8Check = table8.GenerateCheckbox();
			otherSection.GenerateSpace(100f, 90f);
		}
		// ================================ OTHER END

		// ================================ DEBUG HUDS START
		ScriptedCollapsibleSection debugHudSection = GenerateCollapsibleSection(section_pink, "Debug HUDs");
		{
			UIEventListener.Get(debugHudSection.GenerateButton("See Added Credits Trace", Color.cyan).gameObject).onClick += ShowAddedCreditsDebug;
			UIEventListener.Get(debugHudSection.GenerateButton("Debug Info Panel", Color.grey)).onClick += OnClickDebugInfoPanel;
			UIEventListener.Get(debugHudSection.GenerateButton("Player Info HUD", Color.yellow)).onClick += OnClickRandomHud;
			UIEventListener.Get(debugHudSection.GenerateButton("See Queued Windows", Color.grey)).onClick += OnClickDebugQueuedWindows;
			UIEventListener.Get(debugHudSection.GenerateButton("VIP HUD", Color.green)).onClick += ShowVipDebug;
			UIEventListener.Get(debugHudSection.GenerateButton("Slots Engine", Color.grey)).onClick += OnClickDebugSlotsEngine;
			UIEventListener.Get(debugHudSection.GenerateButton("Last Hit Window", Color.grey)).onClick += OnClickDebugLastHit;
			UIEventListener.Get(debugHudSection.GenerateButton("Debug Backend", Color.grey)).onClick += DebugBackend;
			UIEventListener.Get(debugHudSection.GenerateButton("Debug events", Color.grey)).onClick += DebugEvents;
			// Each button toggles its panel based on the panel's current activeInHierarchy state.
			// The "SHOW" text in the label is fixed and does not change.
			UIEventListener.Get(debugHudSection.GenerateButton("Frame Rate: SHOW", Color.grey)).onClick += OnToggleFPS;
			UIEventListener.Get(debugHudSection.GenerateButton("Memory Use: SHOW", Color.grey)).onClick += OnToggleMemoryUse;
		}
		// ================================ DEBUG HUDS END

		// ================================ ECONOMY START
		ScriptedCollapsibleSection ecoSection = GenerateCollapsibleSection(section_red, "Economy");
		{
			UIEventListener.Get(ecoSection.GenerateButton("Increment Bet", Color.red)).onClick += OnIncrementBet;
			UIEventListener.Get(ecoSection.GenerateButton("Decrement Bet", Color.red)).onClick += OnDecrementBet;

			UIEventListener.Get(ecoSection.GenerateButton("Clear Sample Data", Color.white)).onClick += OnResetSamplingClick;
			// All four sampler buttons share one handler, which reads the sample count from the
			// clicked GameObject's name.
			UIEventListener.Get(ecoSection.GenerateButton("Sample 1k Plays", Color.red)).onClick += OnSamplerButtonClick;
			UIEventListener.Get(ecoSection.GenerateButton("Sample 10k Plays", Color.red)).onClick += OnSamplerButtonClick;
			UIEventListener.Get(ecoSection.GenerateButton("Sample 100k Plays", Color.red)).onClick += OnSamplerButtonClick;
			UIEventListener.Get(ecoSection.GenerateButton("Sample 1M Plays", Color.red)).onClick += OnSamplerButtonClick;
		}
		// ================================ ECONOMY END
		// ================================ STORE START
		ScriptedCollapsibleSection storeSection = GenerateCollapsibleSection(section_white, "Store");
		{
			ScriptedTable tablePurchase = storeSection.GenerateTable(2, UITable.Direction.Down, 10f, 10f);
			tablePurchase.GenerateLabel("Total Purchase : ", 350);
			// "25" is placeholder text. The UpdatePlayerStats call at the end of generate()
			// overwrites both this label and the VIP level label.
			playerTotalPurchaseAmount = tablePurchase.GenerateLabel("25", 300);

			tablePurchase.GenerateLabel("Vip Level : ", 300);
			playerVipLevel = tablePurchase.GenerateLabel("25", 300);

			ScriptedTable tableVips = storeSection.GenerateTable(3, UITable.Direction.Down, 10f, 10f);
			// VIP level is changed indirectly, by moving TotalPurchase to the spending boundaries
			// that VipHandler reports.
			UIEventListener.Get(tableVips.GenerateButton(" - ", Color.red)).onClick += DeductVipLevel;
			UIEventListener.Get(tableVips.GenerateButton("RESET", Color.red)).onClick += OnResetVipLevelButtonClicked;
			UIEventListener.Get(tableVips.GenerateButton(" + ", Color.red)).onClick += AddVipLevel;

			ScriptedTable table12 = storeSection.GenerateTable(2, UITable.Direction.Down, 10f, 10f);
			table12.GenerateLabel("Scratcher Iteration Cheat: ", 300);
			ScriptedCheckbox cheatToggle = table12.GenerateCheckbox();
			// The checkbox state is copied into the static ScratchCardHandler.toggleIter flag.
			cheatToggle.Checkbox.onStateChange += ToggleScratcherIteration;

			ScriptedTable table13 = storeSection.GenerateTable(1, UITable.Direction.Down, 15f, 10f);
			UIEventListener.Get(table13.GenerateButton("Show Game of the Week", Color.red)).onClick += ShowGameOfTheWeekClicked;
			UIEventListener.Get(table13.GenerateButton("Reset LT Perks", Color.red)).onClick += ResetLTPerks;
			UIEventListener.Get(table13.GenerateButton("1-Min LTO: SHOW NEXT!", Color.red)).onClick += OneMinutesSales;
			UIEventListener.Get(table13.GenerateButton("LTO: SHOW NEXT!", Color.red)).onClick += ProgressLTO;

			ScriptedTable table1 = storeSection.GenerateTable(1, UITable.Direction.Down, 10f, 10f);
			UIEventListener.Get(table1.GenerateButton("Reset Purchases", Color.red)).onClick += ResetPurchasesButtonClicked;
			UIEventListener.Get(storeSection.GenerateButton("Remove Ads: PURCHASE!", Color.red)).onClick += PurchaseNoAds;
		}
		// ================================ STORE END

		// ================================ DATE & TIME BEGIN
		ScriptedCollapsibleSection dateSection = GenerateCollapsibleSection(section_blue, "Date & Time");
		{
			ScriptedTable dateTable_01 = dateSection.GenerateTable(2, UITable.Direction.Down, 10f, 10f);
			dateTable_01.GenerateLabel("Simulated Date:", 300);
			// The label starts with the simulated date at build time. AddDays and OnResetDays
			// refresh it after each change.
			currentDate = dateTable_01.GenerateLabel(DateTimeCheat.GetSimulatedDate(), 300);

			// Three columns per row: minus button, a 200-wide spacer, then plus button. That gives
			// a −21/+21 row and a −14/+14 row.
			ScriptedTable dateTable_03 = dateSection.GenerateTable(3, UITable.Direction.Down, 10f, 10f);

			minus21days = dateTable_03.GenerateButton("-21", Color.blue);
			UIEventListener.Get(minus21days).onClick += AddDays;

			dateTable_03.GenerateSpace(200f, 10f);

			plus21days = dateTable_03.GenerateButton("+21", Color.blue);
			UIEventListener.Get(plus21days).onClick += AddDays;

			minus14days = dateTable_03.GenerateButton("-14", Color.blue);
			UIEventListener.Get(minus14days).onClick += AddDays;

			dateTable_03.GenerateSpace(200f, 10f);

			plus14days = dateTable_03.GenerateButton("+14", Color.blue);
			UIEventListener.Get(plus14days).onClick += AddDays;

			ScriptedTable dateTable_02 = dateSection.GenerateTable(3, UITable.Direction.Down, 10f, 10f);

			minus1days = dateTable_02.GenerateButton("-1", Color.blue);
			UIEventListener.Get(minus1days).onClick += AddDays;

			// This RESET and the one in the "(Minimize)" row both call OnResetDays.
			UIEventListener.Get(dateTable_02.GenerateButton("RESET", Color.red)).onClick += OnResetDays;

			plus1days = dateTable_02.GenerateButton("+1", Color.blue);
			UIEventListener.Get(plus1days).onClick += AddDays;

			dateSection.GenerateLabel("(Minimize)", 200);

			ScriptedTable dateTable_04 = dateSection.GenerateTable(3, UITable.Direction.Down, 10f, 10f);

			// This second ±1 pair passes false as AddDays' second argument, where the other day
			// buttons pass true.
			minus1daysQuiet = dateTable_04.GenerateButton("-1", Color.blue);
			UIEventListener.Get(minus1daysQuiet).onClick += AddDays;
			UIEventListener.Get(dateTable_04.GenerateButton("RESET", Color.red)).onClick += OnResetDays;
			plus1daysQuiet = dateTable_04.GenerateButton("+1", Color.blue);
			UIEventListener.Get(plus1daysQuiet).onClick += AddDays;
			// Starts the same three-second countdown as Reset Player and then quits the
			// application. No relaunch happens in this class.
			UIEventListener.Get(dateSection.GenerateButton("RESTART GAME", Color.red)).onClick += doExitApp;

			ScriptedTable tableD = dateSection.GenerateTable(2, UITable.Direction.Down, 10f, 10f);
			tableD.GenerateLabel("TimeScale ", 300);
			// Reflects the last time-scale button pressed. It starts at "1.00 " whatever
			// Time.timeScale actually is.
			timeScaleValue = tableD.GenerateLabel("1.00 ", 200);

			// Six columns, so all six time-scale buttons sit on one row.
			ScriptedTable tableTimeScale = dateSection.GenerateTable(6, UITable.Direction.Down, 10f, 10f);
			timePlusQuarter = tableTimeScale.GenerateButton(".25", new Color(0.25f, 0.25f, 1), 80, 80);
			timePlusHalf = tableTimeScale.GenerateButton(".5", new Color(0.5f, 0.5f, 0.9f), 80, 80);
			timePluseThreeQuarter = tableTimeScale.GenerateButton(".75", new Color(0.75f, 0.75f, 0.85f), 80, 80);
			timeOne = tableTimeScale.GenerateButton("1", new Color(0.8f, 0.8f, 0.8f), 80, 80);
			timePlusOneAndHalf = tableTimeScale.GenerateButton("1.5", Color.red, 80, 80);
			timePlusTwo = tableTimeScale.GenerateButton("2", new Color(1, 0.35f, 0), 80, 80);

			UIEventListener.Get(timePlusQuarter).onClick += TimeScaleSliderChange;
			UIEventListener.Get(timePlusHalf).onClick += TimeScaleSliderChange;
			UIEventListener.Get(timePluseThreeQuarter).onClick += TimeScaleSliderChange;
			UIEventListener.Get(timeOne).onClick += TimeScaleSliderChange;
			UIEventListener.Get(timePlusOneAndHalf).onClick += TimeScaleSliderChange;
			UIEventListener.Get(timePlusTwo).onClick += TimeScaleSliderChange;
		}
		// ================================ DATE & TIME END

		// ================================ ADS START
		ScriptedCollapsibleSection adsSection = GenerateCollapsibleSection(section_green, "Ads");
		{
			ScriptedTable table1 = adsSection.GenerateTable(2, UITable.Direction.Down, 20f, 20f);
			UIEventListener.Get(table1.GenerateButton("Force Ads", button_lightYellow)).onClick += ForceAdsToShow;
			UIEventListener.Get(table1.GenerateButton("Video Ads", button_lightYellow)).onClick += ForceVideoAdsToShow;

			ScriptedTable table2 = adsSection.GenerateTable(2, UITable.Direction.Down, 20f, 20f);
			UIEventListener.Get(table2.GenerateButton("Chartboost", button_lightYellow)).onClick += ForceChartboostAdsToShow;
			UIEventListener.Get(table2.GenerateButton("Apploving", button_lightYellow)).onClick += ForceApplovinAdsToShow;
		}
		// ================================= ADS END
		UpdatePlayerStats();
	}

	public void ShowLevelSelector(GameObject sender) {
		// Both lines read the selector's state before it is changed, so the level camera and the
		// level selector are switched on or off together. The debug tweak panel is hidden
		// afterwards either way.
		NGUITools.SetActive(levelCamera.gameObject, !levelSelector.gameObject.activeInHierarchy);
		NGUITools.SetActive(levelSelector.gameObject, !levelSelector.gameObject.activeInHierarchy);
		ScriptedDebugPanel.Instance.ShowDebugTweakPanel(false);
	}

	void ShowLanguageSelector(GameObject sender) {
		// Toggles only the language selector. No camera is switched, unlike the level selector.
		NGUITools.SetActive(languageSelector.gameObject, !languageSelector.gameObject.activeInHierarchy);
		ScriptedDebugPanel.Instance.ShowDebugTweakPanel(false);
	}

	void onDestroyThisPanel(GameObject sender) {
		// Deactivates this panel's GameObject. Despite the method name, nothing is destroyed.
		NGUITools.SetActive(gameObject, false);
	}

#region Player Callbacks
	/// <summary>
	/// Returns the player to starting values and then quits after a countdown. PlayerPrefs are
	/// wiped first, so the PlayerPrefs value written below and anything saved by SaveState are
	/// written into a cleared store.
	/// </summary>
	void OnResetPlayerButtonClicked(GameObject sender) {
		PlayerPrefs.DeleteAll();
		App.Player.level = 1;
		Economy.setLevel(1);
		App.Player.experience = new decimal(0);
		// Adds the difference needed to land exactly on Economy.initialCredits. With 5000 credits
		// and an initial value of 1000 it adds −4000.
		App.Player.AddCredits(-App.Player.credits + Economy.initialCredits, true);
		App.Player.Properties.keys = Economy.initialKeys;
		App.Player.Properties.powerups_count = Economy.initialPowerups;
		App.Player.Properties.coins = (decimal)Economy.initialCoins;
		BingoApp.Data.hackedBonusCollect = false;
		BingoApp.Data.hackedBonusAmount = 0;
		App.Player.legacyBonus = 0;
		// Moves the last daily-credit time back by ten periodic intervals. With a 3600-second
		// interval that is 36000 seconds before now.
		App.Player.last_daily_credits = DateTime.UtcNow.AddSeconds(Economy.periodicIntervalSeconds * -10);
		App.Player.Properties.ResetNewRooms();
		App.Player.Properties.profile_name = "Player";
		App.Player.Properties.profile_avatar_id = 0;
		App.Player.isNew = true;
		PlayerPrefs.SetInt("GLOWDAUB", 0);
		App.Player.TotalPurchase = 0f;
		App.Player.no_ads = 0;

		// The null check skips the timed-sales reset when no handler exists.
		// DailyGoalsManager.Instance, on the next line, is used without such a check.
		if (TimedSalesHandler.Instance != null) {
			TimedSalesHandler.Instance.QAHACK_resetAllLTO();
		}
		DailyGoalsManager.Instance.QAHACKResetDailyGoals();

		// The same five collection dictionaries that ResetCollectionsButtonClicked clears are
		// replaced here with new empty ones.
		App.Player.Properties.ranks = new Dictionary<string, int>();
		App.Player.Properties.items = new Dictionary<string, Dictionary<string, int>>();
		App.Player.Properties.LOMHSitems = new Dictionary<string, Dictionary<string, int>>();
		App.Player.Properties.ranksMC = new Dictionary<string, int>();
		App.Player.Properties.megaCards = new Dictionary<string, Dictionary<string, int>>();
		App.Player.Properties.unlockedLOMLvlOne = 0;
		App.Player.Properties.unlockedHighStakesLvlOne = 0;
		PlayerProgress.resetData ();
		App.Player.Properties.ResetLastMoreGames();
		// Saving comes before the notification, so UpdatePlayerStats and any other observers read
		// the values that were just reset.
		App.Player.SaveState();
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");

		// The server flush is requested only when AllowedDevices reports a company device.
		if (AllowedDevices.CompanyDevice()) {
			ServerHandler.Instance.RequestDataFlush(false);
		}

		// Unity's SendMessage calls ResetWindowPosition on every component of this GameObject that
		// defines it.
		this.SendMessage("ResetWindowPosition");

		// The coroutine runs on this component, so the panel's GameObject must stay active until
		// Application.Quit is reached.
		StartCoroutine(ExitApp());
	}

	void doExitApp (GameObject sender ) {
		StartCoroutine(ExitApp());
	}

	/// <summary>
	/// Shows the exiting window and counts down from 3 to 0 before quitting. WaitForSeconds uses
	/// scaled time, so at Time.timeScale 0.25 each step takes 4 real seconds and the whole
	/// countdown takes 12.
	/// </summary>
	IEnumerator ExitApp() {
		NGUITools.SetActive(exitingAppWindow.gameObject, true);
		exitingAppLabel.text = "Exiting App in... 3";
		yield return new WaitForSeconds(1f);
		exitingAppLabel.text = "Exiting App in... 2";
		yield return new WaitForSeconds(1f);
		exitingAppLabel.text = "Exiting App in... 1";
		yield return new WaitForSeconds(1f);
		exitingAppLabel.text = "Exiting App in... 0";
		Application.Quit();
	}

	void OnResetVipLevelButtonClicked(GameObject sender) {
		// Setting TotalPurchase to 0 is what resets the VIP level. Observers of
		// "UpdatePlayerVIPBar" and "UpdatePlayerStats" are notified after the save.
		App.Player.TotalPurchase = 0f ;
		App.Player.SaveState();
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerVIPBar");
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}

	void ShowGameOfTheWeekClicked(GameObject sender)
	{
		// The promo data from InstalledAppsPlugin.NetworkPromos is loaded before the window is
		// enabled, so the window opens with that data already set.
		GameOfTheWeek.Instance.init(InstalledAppsPlugin.NetworkPromos);
		ConnectionlessPopupManager.EnableWindow<GameOfTheWeekWindow>(128, true);
	}

	void ResetLTPerks(GameObject sender) {
		// Does nothing if no TimedSalesHandler exists.
		if (TimedSalesHandler.Instance == null)
			return;
		TimedSalesHandler.Instance.QAHACK_resetAllLTO();
	}

	void OneMinutesSales(GameObject sender) {
		if (SalesController.Instance != null) {
			// Each press flips hackedTime, so pressing twice turns it back off. Reset and
			// SaleExpired then run on every press.
			SalesController.Instance.hackedTime = !SalesController.Instance.hackedTime;
			SalesController.Instance.Reset();
			SalesController.Instance.SaleExpired();
		}
	}

	void ProgressLTO(GameObject sender) {
		if (SalesController.Instance != null) {
			// hackedProgression is switched on and hackedSale is set to 0 only on the first press.
			// Later presses leave hackedSale as it is and just reset and expire the current sale.
			if(!SalesController.Instance.hackedProgression){
				SalesController.Instance.hackedProgression = true;
				SalesController.Instance.hackedSale = 0;
			}
			SalesController.Instance.Reset();
			SalesController.Instance.SaleExpired();
		}
	}

	void ResetPurchasesButtonClicked(GameObject sender) {
		// Clears purchase history and the no-ads value together. Because TotalPurchase goes to 0,
		// the VIP level label drops as well on the refresh below.
		App.Player.TotalPurchase = 0f ;
		App.Player.no_ads = 0;
		App.Player.SaveState();
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}

	void OnLevelDownButtonClicked(GameObject sender) {
		// The level never goes below 1. A press at level 1 does nothing, including no save.
		if (App.Player.level > 1) {
			--App.Player.level;
			App.Player.SaveState();
			UpdatePlayerStats();
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		}
	}

	void OnLevelUpButtonClicked(GameObject sender) {
		// The new level is saved before Economy.setLevel receives it. UpdatePlayerStats is called
		// directly and also reached again through the notification.
		++App.Player.level;
		App.Player.SaveState();
		Economy.setLevel(App.Player.level);
		UpdatePlayerStats();
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}

	void PlusOneCreditsButtonClicked(GameObject sender) {
		// Both credit buttons add through AddCredits with true as the second argument, rather than
		// assigning App.Player.credits directly.
		App.Player.AddCredits(1, true);
		App.Player.SaveState();
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}

	void MinusOneCreditsButtonClicked(GameObject sender) {
		App.Player.AddCredits(-1, true);
		App.Player.SaveState();
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}

	void ResetCreditsButtonClicked(GameObject sender) {
		// Adding the negative of the balance brings it to exactly 0. For example, 750 credits
		// means adding −750.
		App.Player.AddCredits(-App.Player.credits, true);
		App.Player.SaveState();
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}

	void DoubleCreditsButtonClicked(GameObject sender) {
		// A positive balance is doubled by adding itself, so 300 becomes 600. A balance of 0 or
		// less gets 100 added, so 0 becomes 100 and −20 becomes 80.
		if (App.Player.credits > 0) {
			App.Player.AddCredits(App.Player.credits, true);
		} else {
			App.Player.AddCredits(100, true);
		}
		App.Player.SaveState();
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}

	void ResetCoinsButtonClicked(GameObject sender) {
		// Coins, keys and power-ups live on Properties and are saved with Properties.Save(true),
		// not App.Player.SaveState.
		App.Player.Properties.coins = new decimal(0);
		App.Player.Properties.Save(true);
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}

	void DoubleCoinsButtonClicked(GameObject sender) {
		// Unlike the credits button, a count of 0 or less is set to 100 rather than increased by
		// 100. For example, 40 becomes 80 and 0 becomes 100.
		if (App.Player.Properties.coins > 0) {
			App.Player.Properties.coins *= 2;
		} else {
			App.Player.Properties.coins = 100;
		}
		App.Player.Properties.Save(true);
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}

	void ResetKeysButtonClicked(GameObject sender) {
		App.Player.Properties.keys = 0;
		App.Player.Properties.Save(true);
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}

	void DoubleKeysButtonClicked(GameObject sender) {
		// Same rule as coins: a positive count doubles, and 0 or less becomes exactly 100.
		if (App.Player.Properties.keys > 0) {
			App.Player.Properties.keys *= 2;
		} else {
			App.Player.Properties.keys = 100;
		}
		App.Player.Properties.Save(true);
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}

	void ResetPowerUpsButtonClicked(GameObject sender) {
		App.Player.Properties.powerups_count = 0;
		App.Player.Properties.Save(true);
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}

	void DoublePowerUpsButtonClicked(GameObject sender) {
		// Same doubling rule as coins and keys, applied to powerups_count.
		if (App.Player.Properties.powerups_count > 0) {
			App.Player.Properties.powerups_count *= 2;
		} else {
			App.Player.Properties.powerups_count = 100;
		}
		App.Player.Properties.Save(true);
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}
#endregion

#region daily goal callbacks
	/// <summary>
	/// All three daily-goal buttons change the goals, clear the window queue and close the current
	/// window, then open DailyGoalsWindow so the change can be seen at once.
	/// </summary>
	void OnResetDailyGoalButtonClicked(GameObject sender) {
		DailyGoalsManager.Instance.QAHACKResetDailyGoals();
		AbstractWindowsManager.Instance.ClearQueueAndDisableCurrentWindow();
		ConnectionlessPopupManager.EnableWindow<DailyGoalsWindow>(131, true);
	}
	void OnRandomDailyGoalButtonClicked(GameObject sender) {
		DailyGoalsManager.Instance.QAHACKResetRandomDailyGoals();
		AbstractWindowsManager.Instance.ClearQueueAndDisableCurrentWindow();
		ConnectionlessPopupManager.EnableWindow<DailyGoalsWindow>(131, true);
	}
	void OnFinishDailyGoalButtonClicked(GameObject sender) {
		DailyGoalsManager.Instance.QAHACKCompleteAllGoals();
		AbstractWindowsManager.Instance.ClearQueueAndDisableCurrentWindow();
		ConnectionlessPopupManager.EnableWindow<DailyGoalsWindow>(131, true);
	}
#endregion
#region Level Loader
	/// <summary>
	/// Only logs a message. Nothing in generate() is hooked to it.
	/// </summary>
	public void ShowButtonLevelLoaderDebuggers(GameObject sender) {
		Debug.Log("Button Level Loaders no longer exist!");
	}
#endregion

#region Push Notification
	void ForceNotifications( GameObject sender ) {
		// Passes straight through to ScheduleNotificationManager.ForceNotifications.
		ScheduleNotificationManager.ForceNotifications();
	}
#endregion

#region Bingo Cheats
	void ForceOneBingoButtonClicked(GameObject sender) {
		// The if skips the cheat when no Game instance exists, for example outside a bingo round.
		if (Game.getInstance()) {
			Game.getInstance().forceOneBingo();
		}
	}

	void ForceAllBingoButtonClicked(GameObject sender) {
		if (Game.getInstance()) {
			Game.getInstance().forceAllBingo();
		}
	}

	void UpgradeCollectionTierButtonClicked(GameObject sender) {
		// Only the PetsRock and HighStakes rooms are allowed. In any other room the press does
		// nothing.
		if(GameRoom.room == GameRoom.Room.PetsRock || GameRoom.room == GameRoom.Room.HighStakes){
			Game.getInstance().upgradeCollectionTier();
		}
	}

	void ResetCollectionsButtonClicked(GameObject sender) {
		// Clears every collection dictionary, saves, and then requests a server flush on company
		// devices, the same as the collection part of the full player reset.
		App.Player.Properties.ranks = new Dictionary<string, int>();
		App.Player.Properties.items = new Dictionary<string, Dictionary<string, int>>();
		App.Player.Properties.LOMHSitems = new Dictionary<string, Dictionary<string, int>>();
		App.Player.Properties.ranksMC = new Dictionary<string, int>();
		App.Player.Properties.megaCards = new Dictionary<string, Dictionary<string, int>>();
		App.Player.SaveState();
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		if (AllowedDevices.CompanyDevice()) {
			ServerHandler.Instance.RequestDataFlush(false);
		}
	}

	void ResetPostcardProgressClicked(GameObject sender) {
		// Postcard progress is reset first, then the "UpdatePlayerStats" and "setProgress"
		// observers are notified, and the player state is saved last.
		PlayerProgress.resetData();
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		NotificationCenter.DefaultCenter.PostNotification(this, "setProgress");
		App.Player.SaveState();
	}

	void ForceIncentivePopupClicked(GameObject sender) {
		// The rewarded-video callback is set before the popup opens, so finishing a video from
		// this popup calls the current Game's GiveFreePowerup.
		AdsWrapper.RewardedVideosCallback = Game.getInstance().GiveFreePowerup;
		ConnectionlessPopupManager.EnableWindow<WatchVideosPopupStandalone>(128, false);
	}

	void CompleteLocationItemsClicked(GameObject sender) {
		// The location is looked up on each click from the current game's LocationIndex. This uses
		// the location at the moment of the click, not the one in the section label.
		App.Player.Properties.CompleteCurrentSet(LocationsManager.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex));
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		NotificationCenter.DefaultCenter.PostNotification(this, "setProgress");
		App.Player.Properties.Save(true);
	}

	void ResetLocationItemsClicked(GameObject sender) {
		App.Player.Properties.ResetItemsByLocation(LocationsManager.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex));
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		NotificationCenter.DefaultCenter.PostNotification(this, "setProgress");
	}

	void IncreaseRankButtonClicked(GameObject sender) {
		// The rank is raised for the location of the current game. No save follows, so unlike
		// CompleteLocationItemsClicked this method does not write the change to storage.
		App.Player.Properties.IncreaseCollectionRank(LocationsManager.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex), false);
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		NotificationCenter.DefaultCenter.PostNotification(this, "setProgress");
	}

	void DecreaseRankButtonClicked(GameObject sender) {
		App.Player.Properties.DecreaseCollectionRank(LocationsManager.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex), false);
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		NotificationCenter.DefaultCenter.PostNotification(this, "setProgress");
	}

	void ReadyPowerupDaub(GameObject sender) {
		// Each of the seven power-up handlers calls debugReadyPowerup on the Powerup instance with
		// its own Powerup.Type.
		Powerup.getInstance().debugReadyPowerup(Powerup.Type.FREE_DAUB);
	}

	void ReadyPowerupCoinSquare(GameObject sender) {
		Powerup.getInstance().debugReadyPowerup(Powerup.Type.COIN_SQUARE);
	}

	void ReadyPowerupDaubX2(GameObject sender) {
		Powerup.getInstance().debugReadyPowerup(Powerup.Type.FREE_DAUB_X2);
	}

	void ReadyPowerupInstantWin(GameObject sender) {
		Powerup.getInstance().debugReadyPowerup(Powerup.Type.INSTANT_WIN);
	}

	void ReadyPowerupPayoutX2(GameObject sender) {
		Powerup.getInstance().debugReadyPowerup(Powerup.Type.PAYOUT_X2);
	}

	void ReadyPowerupTreasureChest(GameObject sender) {
		Powerup.getInstance().debugReadyPowerup(Powerup.Type.TREASURE_CHEST);
	}

	void ReadyPowerupXPX2(GameObject sender) {
		Powerup.getInstance().debugReadyPowerup(Powerup.Type.XP_X2);
	}
#endregion

#region Slots Cheats
	void ToggleForceFreeSpinsButtonClicked( bool value ) {
		// Checkbox state goes straight into SlotsEngine.Instance.debugForceFreespin. Unchecking
		// clears it.
		SlotsEngine.Instance.debugForceFreespin = value;
	}

	void ToggleForceLineButtonClicked( bool value ) {
		// Sets only the flag. The forced symbols themselves are pushed by SetFixedResults whenever
		// a reel button is clicked.
		SlotsEngine.Instance.debugForceFixed = value;
	}
#endregion

#region More Debug Callbacks

	public void DebugBackend( GameObject sender ) {
		// Reuses any existing DebugBackend in the scene. If there is none, it adds one to this
		// panel's GameObject, then sets activate on whichever was found or created.
		Debug.Log("Debug Backend (SlotsApp)");
		var debugBackendPref = FindObjectOfType(typeof(DebugBackend)) as DebugBackend;
		if (debugBackendPref == null) debugBackendPref = gameObject.AddComponent<DebugBackend>();
		if (debugBackendPref != null) debugBackendPref.activate = true;
	}

	void DebugEvents( GameObject sender ) {
		Debug.Log("Debug Events");
		// If no AuditTracker exists, one is created on a new, unnamed GameObject. The found or new
		// tracker then has activate set to true.
		var debugEventsPref = FindObjectOfType(typeof(AuditTracker)) as AuditTracker;
		if ((debugEventsPref) == null) {
			var go = new GameObject();
			go.AddComponent<AuditTracker>();
			debugEventsPref = go.GetComponent<AuditTracker>	();
		}
		if (debugEventsPref != null) debugEventsPref.activate = true;
	}

	/// <summary>
	/// Resets daily goals and clears the OtherWindowsManager queue. Unlike the lobby buttons, it
	/// does not reopen DailyGoalsWindow, and no control in generate() calls it.
	/// </summary>
	void ResetDailyGoals( GameObject sender ) {
		DailyGoalsManager.Instance.QAHACKResetDailyGoals();
		OtherWindowsManager.Instance.ClearQueueAndDisableCurrentWindow();
	}

	public void ResetBonusCollect(GameObject sender) {
		Debug.Log("Reseting bonus collect (last_daily_credits)");
		// The null check only decides whether to log an error. When the player exists, the last
		// daily-credit time is moved back by ten intervals, as in the full reset.
		if (App.Player == null) {
			Debug.LogError("App.Player is null");
		} else {
			App.Player.last_daily_credits = DateTime.UtcNow.AddSeconds(Economy.periodicIntervalSeconds * -10);
			App.Player.SaveState();
		}
	}

	public void ToggleScratcherIteration( bool scratcherIterationToggle ) {
		// Copies the checkbox state into a static flag on ScratchCardHandler.
		ScratchCardHandler.toggleIter = scratcherIterationToggle;
	}

	/// <summary>
	/// Sets both the label and Time.timeScale to the value of whichever button was clicked. A
	/// sender that matches none of the six buttons changes nothing.
	/// </summary>
	void TimeScaleSliderChange(GameObject sender) {
		if (sender == timePlusQuarter) {
			timeScaleValue.Label.text = ".25";
			Time.timeScale = 0.25f;
		} else if (sender == timePlusHalf) {
			timeScaleValue.Label.text = ".5";
			Time.timeScale = 0.5f;
		} else if (sender == timePluseThreeQuarter) {
			timeScaleValue.Label.text = ".75";
			Time.timeScale = 0.75f;
		} else if (sender == timeOne) {
			timeScaleValue.Label.text = "1";
			Time.timeScale = 1f;
		} else if (sender == timePlusOneAndHalf) {
			timeScaleValue.Label.text = "1.5";
			Time.timeScale = 1.5f;
		} else if (sender == timePlusTwo) {
			timeScaleValue.Label.text = "2";
			Time.timeScale = 2f;
		}
	}

	void PurchaseNoAds(GameObject sender) {
	}

	void ResetMoreGamesClick( GameObject sender ) {
		// Only the more-games timestamp is reset. Nothing is saved here and no notification is
		// posted.
		Debug.LogWarning("CS: RESET MORE GAMES");
		App.Player.Properties.ResetLastMoreGames();
	}

	void ShowAddedCreditsDebug (GameObject sender) {
		// Only activates the HUD. Its content is filled by Update, which rebuilds it every 30
		// frames while it is visible.
		NGUITools.SetActive(addedCreditsTrackingHUD.gameObject, true);
	}

	void ShowVipDebug (GameObject sender) {
		NGUITools.SetActive(vipFridayDynamicHUD.gameObject, true);
	}

	void ShowVIPRecognitionFriday (GameObject sender) {
		// Looks for a VipRecognitionFriday anywhere in the scene and does nothing if there is
		// none.
		VipRecognitionFriday vrf = GameObject.FindObjectOfType<VipRecognitionFriday>();
		if (vrf != null) {
			vrf.DebugHackShowFridayAward();
		}
	}

	void ResetVIPRecognitionFriday (GameObject sender) {
	}

	void RefreshVipPerk (GameObject sender) {
	}

	void ToggleJackpotWheelButtonClicked( bool value ) {
		// ConnectionlessPopupManager.GetWindow returns the JackpotWheelPopup window, whose
		// setDebugJackpotAlways then receives each checkbox state change.
		ConnectionlessPopupManager.GetWindow<JackpotWheelPopup>().setDebugJackpotAlways(value);
	}
#endregion

/// Debug Callbacks
void OnToggleFPS(GameObject sender) {	NGUITools.SetActive(debugFPSPanel.gameObject, !debugFPSPanel.gameObject.activeInHierarchy); }
/// <summary>
/// Toggles the memory panel's visibility based on its current state, like the FPS toggle above it.
/// </summary>
void OnToggleMemoryUse(GameObject sender) {	NGUITools.SetActive(debugMemoryPanel.gameObject, !debugMemoryPanel.gameObject.activeInHierarchy); }

void OnClickSwitchToWhiteListedDevice(GameObject sender) {
	// The device state is switched first, so SetWhiteListedColor reads the new state when it
	// recolours the panel.
	AllowedDevices.SwitchDevice();
	ScriptedDebugPanel.Instance.SetWhiteListedColor();
}

	void OnClickDebugInfoPanel(GameObject sender) {
		// Clears the info panel and runs its initial refresh before activating it. If the panel is
		// not assigned, only an error is logged.
		if (debugInfoPanel) {
			debugInfoPanel.Clear();
			debugInfoPanel.DebugInfoPanelInitialRefresh();
			NGUITools.SetActive(debugInfoPanel.gameObject, true);
		}
		else {
			Debug.LogError("Couldn't find debugInfoPanel. No cheats for you!");
		}
	}

	/// Debug Callbacks
	void OnClickTrackersInfoPanel(GameObject sender) {
		// The text is empty, so the HUD shows just the "Trackers Status" heading followed by a
		// newline.
		string testTrackerInfo = string.Empty;

		if (debugInfoPanel) {
			trackersInfoDynamicHUD.Clear();
			trackersInfoDynamicHUD.AddInfo("Trackers Status", "\n" + testTrackerInfo, true);
			NGUITools.SetActive(trackersInfoDynamicHUD.gameObject, true);
		}
	}

	void OnClickAdNetworksInfoPanel(GameObject sender) {
		string testTrackerInfo = string.Empty;
		// Shown only when debugInfoPanel is assigned, even though the content goes into
		// trackersInfoDynamicHUD.
		if (debugInfoPanel) {
			trackersInfoDynamicHUD.Clear();
			trackersInfoDynamicHUD.AddInfo("Ad Networks Status", "\n" + testTrackerInfo, true);

			NGUITools.SetActive(trackersInfoDynamicHUD.gameObject, true);
		}
	}

	void OnClickPurchaseBridgeInfoPanel(GameObject sender) {
		string testTrackerInfo = string.Empty;
		if (debugInfoPanel) {
			trackersInfoDynamicHUD.Clear();
			// This entry starts with two newlines, where the trackers and ad-network entries start
			// with one.
			trackersInfoDynamicHUD.AddInfo("Purchase Bridge Status", "\n\n" + testTrackerInfo, true);
			NGUITools.SetActive(trackersInfoDynamicHUD.gameObject, true);
		}
	}

	/// Debug Callbacks
	void OnClickGithubInfoPanel(GameObject sender) {
		// Gets a log string from the Java helper class through Android's JNI bridge: it calls the
		// static "instance" first and then "getGitHubLog" on the result. Each newline is then
		// doubled, so "a\nb" is shown as "a\n\nb". The Java calls run before the debugInfoPanel
		// check.
		string gitoutput = string.Empty;
		AndroidJavaClass c = new AndroidJavaClass("com.pririto.helpers.ActivityHelper");
		AndroidJavaObject obj = c.CallStatic<AndroidJavaObject>("instance");
		gitoutput = obj.Call<string>("getGitHubLog");

		if (debugInfoPanel) {
			trackersInfoDynamicHUD.Clear();
			trackersInfoDynamicHUD.AddInfo("Github Log", "\n\n" + gitoutput.Replace("\n", "\n\n"), true);
			NGUITools.SetActive(trackersInfoDynamicHUD.gameObject, true);
		}
	}

	void OnClickRandomHud(GameObject sender) {
		// Only shows the player info HUD, whose rows were set up in generate().
		if (playerInfoDynamicHUD) {
			NGUITools.SetActive(playerInfoDynamicHUD.gameObject, true);
		}
		else {
			Debug.LogError("Couldnt find randomHud. Haha, no window info for you!");
		}
	}

	void OnClickDebugQueuedWindows(GameObject sender) {
		// Opens the queued-windows panel and hides the tweak panel so it does not cover it.
		if (debugQueuedWindowsPanel) {
			NGUITools.SetActive(debugQueuedWindowsPanel.gameObject, true);
			ScriptedDebugPanel.Instance.ShowDebugTweakPanel(false);
		}
		else {
			Debug.LogError("Couldnt find debugQueuedWindowsPanel. Haha, no window info for you!");
		}
	}

	void OnClickDebugSlotsEngine(GameObject sender) {
		// Same pattern as the queued-windows button: show the target panel, then hide the tweak
		// panel.
		if (debugSlotsEngine) {
			NGUITools.SetActive(debugSlotsEngine.gameObject, true);
			ScriptedDebugPanel.Instance.ShowDebugTweakPanel(false);
		}
		else {
			Debug.LogError("Couldnt find debugQueuedWindowsPanel. Haha, no window info for you!");
		}
	}

	void OnClickDebugLastHit(GameObject sender) {
		// Shows the last-hit window and hides the tweak panel. An unassigned reference only logs
		// an error.
		if (debugLastHit) {
			NGUITools.SetActive(debugLastHit.gameObject, true);
			ScriptedDebugPanel.Instance.ShowDebugTweakPanel(false);
		}
		else {
			Debug.LogError("Couldnt find debugLastHit. Haha, no window info for you!");
		}
	}

	void OnResetSamplingClick( GameObject sender ) {
		// Clears the sampling data that the sampler buttons collect on the current machine.
		SlotsEngine.Instance.machine.ResetSampling();
	}

	/// <summary>
	/// The tweak panel is hidden before sampling starts. The count defaults to 1000, and each later
	/// match overrides it. With the labels used in generate(), "Sample 10k Plays" contains "10k"
	/// but not "1k", "100k" or "1M", so it gives 10000.
	/// </summary>
	void OnSamplerButtonClick( GameObject sender ) {
		ScriptedDebugPanel.Instance.ShowDebugTweakPanel(false);
		int samples = 1000;

		if ( sender.name.Contains("1k") )	{ samples = 1000; }
		if ( sender.name.Contains("10k") )	{ samples = 10000;}
		if ( sender.name.Contains("100k") )	{ samples = 100000;}
		if ( sender.name.Contains("1M") )	{ samples = 1000000;}

		// CancelInvoke stops any Invoke calls this component has scheduled before the sampling
		// coroutine is started.
		CancelInvoke();
		StartCoroutine(RunSamples(samples));
	}

	void OnIncrementBet( GameObject sender ) {
		SlotsEngine.Instance.IncrementBet();
	}

	void OnDecrementBet( GameObject sender ) {
		SlotsEngine.Instance.DecrementBet();
	}

	IEnumerator RunSamples( int samplesToRun ) {
		// The 0.2-second wait is in scaled time, so at a time scale of 0.5 it lasts 0.4 real
		// seconds before SampleSpins runs.
		yield return new WaitForSeconds(0.2f);
		SlotsEngine.Instance.SampleSpins(samplesToRun);
	}

	void AddVipLevel(GameObject sender) {
		// Nothing happens at the maximum VIP level.
		if (VipHandler.Instance.GetVIPLevel() >= VipHandler.Instance.GetMaxVIPLevel()) return;

		// Adds exactly what is still missing for this level. If the level needs 50 and 20 has been
		// spent, TotalPurchase rises by 30, which puts it on the next level's boundary.
		App.Player.TotalPurchase += VipHandler.Instance.GetTotalAmountToSpendThisLevel() - VipHandler.Instance.GetAmountSpentThisLevel();
		App.Player.SaveState();
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerVIPBar");
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}

	void DeductVipLevel(GameObject sender) {

		// Nothing happens at VIP level 0 or below.
		if (VipHandler.Instance.GetVIPLevel() <= 0) return;

		// Subtracts the amount spent in the current level plus the amount reported for the
		// previous level. For example, with 20 spent this level and 40 for the previous one,
		// TotalPurchase drops by 60.
		App.Player.TotalPurchase -= VipHandler.Instance.GetAmountSpentThisLevel() + VipHandler.Instance.GetAmountSpentPrevLevel();
		App.Player.SaveState();
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerVIPBar");
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}

	void ForceAdsToShow(GameObject sender) {
		// The four ad buttons each pass straight through to a static AdsWrapper method.
		AdsWrapper.ForceAdsToShow();
	}
	void ForceVideoAdsToShow(GameObject sender) {
		AdsWrapper.ForceVideoAdsToShow();
	}
	void ForceChartboostAdsToShow(GameObject sender) {
		AdsWrapper.ForceChartboostOnly();
	}
	void ForceApplovinAdsToShow(GameObject sender) {
		AdsWrapper.ForceApplovinOnly();
	}

	void OnResetDays(GameObject sender) {
		// DateTimeCheat must be a component on this same GameObject. The clicked button is passed
		// through to ResetDays.
		GetComponent<DateTimeCheat>().ResetDays(sender);
		currentDate.Label.text = DateTimeCheat.GetSimulatedDate();
	}

	/// <summary>
	/// Matches the sender against the eight stored day buttons. Each adds its signed day count, and
	/// the two quiet buttons pass false instead of true. The date label is refreshed even when no
	/// button matched.
	/// </summary>
	void AddDays(GameObject sender) {
		if (sender == plus21days) {
			GetComponent<DateTimeCheat>().AddDays(21, true);
		}
		else if (sender == minus21days) {
			GetComponent<DateTimeCheat>().AddDays(-21, true);
		}
		else if (sender == plus14days) {
			GetComponent<DateTimeCheat>().AddDays(14, true);
		}
		else if (sender == minus14days) {
			GetComponent<DateTimeCheat>().AddDays(-14, true);
		}
		else if (sender == plus1days) {
			GetComponent<DateTimeCheat>().AddDays(1, true);
		}
		else if (sender == minus1days) {
			GetComponent<DateTimeCheat>().AddDays(-1, true);
		}
		else if (sender == plus1daysQuiet) {
			GetComponent<DateTimeCheat>().AddDays(1, false);
		}
		else if (sender == minus1daysQuiet) {
			GetComponent<DateTimeCheat>().AddDays(-1, false);
		}
		currentDate.Label.text = DateTimeCheat.GetSimulatedDate();
	}

	void SetFixedResults() {
		// Builds one string per reel from the current reel-button labels and hands the array to
		// SlotsEngine as the forced results. It assumes reelButtons holds at least numberOfReels
		// entries, which generate() provides.
		string[] fixedResults = new String[SlotsEngine.Instance.machine.numberOfReels];
		for (int i=0; i<fixedResults.Length; ++i) {
			fixedResults[i] = GetButtonLabel(reelButtons[i]).text;
		}
		SlotsEngine.Instance.debugFixedResults = fixedResults;
	}

	UILabel GetButtonLabel(GameObject button) {
		// The true argument makes the search include inactive children. The first UILabel found is
		// taken as the button's label.
		Component[] comps = button.GetComponentsInChildren(typeof(UILabel), true);
		return (UILabel)comps[0];
	}

	/// <summary>
	/// Sets the forced-fixed flag and immediately pushes the current reel labels, so the flag and
	/// the forced symbols are updated together.
	/// </summary>
	void OnCheatEnabledCheckboxClicked( bool value ) {
		SlotsEngine.Instance.debugForceFixed = value;
		SetFixedResults();
	}

	void OnForceFreespinClicked( bool value ) {
		SlotsEngine.Instance.debugForceFreespin = value;
	}

	void OnForceMinigameClicked( bool value ) {
		SlotsEngine.Instance.debugForceMinigame = value;
	}

	void OnForceScatterClicked( bool value ) {
		SlotsEngine.Instance.debugForceScatter = value;
	}

	void OnEarnFastExperienceClicked( bool value ) {
		// Copies the checkbox state into PlayerScore.Instance.forceFastExp.
		PlayerScore.Instance.forceFastExp = value;
	}

	/// <summary>
	/// Steps a reel button to the next symbol in alphabetical order and wraps from the last back to
	/// the first. With symbols ["A", "B", "C"], "C" at index 2 becomes (2 + 1) % 3 = 0, which is
	/// "A". A label not in the list, such as the initial "07", gives IndexOf −1, so it becomes
	/// symbols[0]. The machine's list is sorted in place each time.
	/// </summary>
	void OnSetToNextSymbol( GameObject sender ) {
		SlotsEngine.Instance.machine.allSymbols.Sort();
		string[] symbols = SlotsEngine.Instance.machine.allSymbols.ToArray();
		int index = Array.IndexOf(symbols, GetButtonLabel(sender).text);
		index = (index + 1) % symbols.Length;
		GetButtonLabel(sender).text = symbols[index];

		// Each symbol change is sent to SlotsEngine straight away, so the forced results always
		// match the buttons as shown.
		SetFixedResults();
	}
}
