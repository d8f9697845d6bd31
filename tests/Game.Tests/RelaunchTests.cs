// Covers: the next launch after a played round, the lobby and window daily bonus collects, the more-games bonus window, receipt titles, scratching by touch, out-of-credits tracking.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using pririto.plugins;
using UnityEngine;
using Xunit;

[Collection("game")]
public class RelaunchTests : IDisposable
{
	readonly BootedGame game;
	/// <summary>
	/// This list holds the roots from Build, BuildLobby and the camera. Dispose destroys them and
	/// their children after each test.
	/// </summary>
	readonly List<GameObject> made = new List<GameObject>();

	public RelaunchTests(BootedGame game) { this.game = game; }

	public void Dispose()
	{
		foreach (GameObject o in made) UnityEngine.Object.DestroyImmediate(o);
	}

	/// <summary>The scene object carrying T, inactive, as the scene holds it: each serialized reference of T (and of the
	/// game's own components and setup classes it holds) a child object of its own, an array one a slot.</summary>
	T Build<T>() where T : Component
	{
		GameObject root = new GameObject(typeof(T).Name);
		root.SetActive(false);
		made.Add(root);
		T component = root.AddComponent<T>();
		// The depth of 3 limits how many nested components and setup objects are filled. This also
		// stops a type that refers back to an earlier one from recursing without end.
		Fill(component, root, 3);
		return component;
	}

	static void Fill(object target, GameObject holder, int depth)
	{
		// The walk climbs base classes only while they belong to App's assembly, so fields of
		// outside bases such as MonoBehaviour are left alone.
		for (Type t = target.GetType(); t != null && t.Assembly == typeof(App).Assembly; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				// This matches Unity's serialization rule. A field is skipped when it is
				// non-public without SerializeField, or when it is marked NonSerialized, because
				// && binds before ||.
				if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false) || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
				// For an array field, the element type decides how the field is handled.
				Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
				// Abstract Unity types are skipped, since no instance can be created for them.
				if (typeof(UnityEngine.Object).IsAssignableFrom(type) && !type.IsAbstract)
				{
					// An array gets as many slots as its current value has, with at least two. A
					// null or empty array gets 2, and a five-slot array gets 5. A plain field uses
					// a one-slot array so both cases share the loop.
					Array values = Array.CreateInstance(type, f.FieldType.IsArray ? Math.Max((f.GetValue(target) as Array)?.Length ?? 0, 2) : 1);
					for (int i = 0; i < values.Length; i++) values.SetValue(Make(type, f.Name, holder, depth), i);
					f.SetValue(target, f.FieldType.IsArray ? values : values.GetValue(0));
				}
				else if (depth > 0 && !f.FieldType.IsArray && type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly == typeof(App).Assembly)
				{
					// Nested Serializable classes from App's assembly are created with a public
					// parameterless constructor and filled one level less deep. Arrays of them are
					// left as they are.
					object setup = Activator.CreateInstance(type);
					Fill(setup, holder, depth - 1);
					f.SetValue(target, setup);
				}
			}
	}

	static UnityEngine.Object Make(Type type, string name, GameObject holder, int depth)
	{
		// Unity objects that are neither GameObject nor Component, such as textures, are created
		// blank with a constructor that may be non-public.
		if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
			return (UnityEngine.Object)Activator.CreateInstance(type, true);   // blank art
		// Each child is named after its field, so array slots share one name. A lookup by field
		// name, such as the receipt's "receiptTitle", therefore finds its child.
		GameObject child = new GameObject(name);
		child.transform.parent = holder.transform;
		if (type == typeof(GameObject)) return child;
		Component component = child.AddComponent(type);
		// Each component is filled under its own child, one level less deep.
		if (depth > 0) Fill(component, child, depth - 1);
		return component;
	}

	/// <summary>The lobby's MoreGamesBonusManager and the HUD's stat view, which the bonus windows and receipts reach.</summary>
	void BuildLobby()
	{
		GameObject manager = new GameObject("MoreGamesBonusManager");
		made.Add(manager);
		manager.AddComponent<MoreGamesBonusManager>();
		StatViewDisplay stats = Build<StatViewDisplay>();
		// Each stat-view button is given its own object as its tween target before the view is
		// activated.
		foreach (UIButton button in stats.GetComponentsInChildren<UIButton>(true)) button.tweenTarget = button.gameObject;
		stats.gameObject.SetActive(true);
	}

	[Fact]
	public void TheNextLaunchAfterAPlayedRoundLoadsThePlayCountsAndSeenRooms()
	{
		// A launch plays a round in florida: the round counts the play, marks the room seen and saves.
		Player launch = ScriptableObject.CreateInstance<Player>();
		// This second Player shares the saved state with App.Player. Its SaveState overwrites that
		// state, so finally saves App.Player again to put the running player's state back.
		launch.Initialize();
		int plays = launch.Properties.IncPlayCount("florida");
		launch.Properties.SetNewRoom("florida", 0);
		launch.SaveState();
		try
		{
			// A fresh Player reads what the first one saved, as the next launch would.
			Player next = ScriptableObject.CreateInstance<Player>();
			next.Initialize();

			Assert.Equal(plays, next.Properties.GetPlayCount("florida"));
			Assert.Equal(0, next.Properties.GetNewRoom("florida"));
		}
		finally
		{
			App.Player.SaveState();
		}
	}

	[Fact]
	public void APlayerSavedOnAMonthFirstDeviceLoadsAfterTheRegionTurnsDayFirst()
	{
		// A launch on a month-first (en-US) device saves the player; the next launch is after the region changed to day-first (en-GB).
		CultureInfo culture = CultureInfo.CurrentCulture;
		try
		{
			CultureInfo.CurrentCulture = new CultureInfo("en-US");
			Player launch = ScriptableObject.CreateInstance<Player>();
			launch.Initialize();
			// Level and credits are moved away from a fresh player's values, so matching values
			// must come from the saved state.
			launch.level += 1;
			launch.SetCredits(launch.credits + 1234);
			// The day of the month is above 12, so month-first text cannot be read day-first as a
			// valid date.
			launch.created_at = launch.last_daily_credits = launch.last_purchase = new DateTime(2026, 12, 14, 9, 30, 0);
			launch.SaveState();

			CultureInfo.CurrentCulture = new CultureInfo("en-GB");
			Player next = ScriptableObject.CreateInstance<Player>();
			next.Initialize();

			Assert.Equal(launch.level, next.level);
			Assert.Equal(launch.credits, next.credits);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
			App.Player.SaveState();
			// Economy is set back to the running player's level after that player is saved.
			Economy.setLevel(App.Player.level);
		}
	}

	[Fact]
	public void RestoringAnAccountTakesTheServersLastMoreGamesCollect()
	{
		string[] names = { "OnServerImportResponded", "OnServerResponded" };
		NoteCounter counter = NoteCounter.Observe(names);
		PlayerProperties properties = App.Player.Properties;
		// The collect time is three hours back rather than now, so the value after the import can
		// be told from a fresh one.
		DateTime moreGames = properties.last_more_games_bonus, collected = DateTime.UtcNow.AddHours(-3);
		try
		{
			// The server keeps the account with its last more-games collect; this device has none.
			properties.last_more_games_bonus = collected;
			// The flush sends the collect time to the server; the local value is then reset.
			ServerHandler.Instance.RequestDataFlush(true);
			Assert.True(BootedGame.RunUntil(() => counter.Received.Contains("OnServerResponded"), 300));
			properties.ResetLastMoreGames();

			ServerHandler.Instance.importProgress(App.Player.support, App.Player.linkCode);
			Assert.True(BootedGame.RunUntil(() => counter.Received.Contains("OnServerImportResponded"), 300));

			// The imported time must be within a second of the one flushed.
			Assert.Equal(collected, properties.last_more_games_bonus, TimeSpan.FromSeconds(1));
		}
		finally
		{
			NoteCounter.Forget(counter, names);
			properties.last_more_games_bonus = moreGames;
			App.Player.SaveState();
		}
	}

	[Fact]
	public void ALobbyCollectOfOnlyTheMoreGamesBonusPaysIt()
	{
		Player player = App.Player;
		int level = player.level;
		DateTime daily = player.last_daily_credits, moreGames = player.Properties.last_more_games_bonus;
		BuildLobby();
		CollectDailyBonusButton button = Build<CollectDailyBonusButton>();
		try
		{
			// The daily bonus is not due; the more-games bonus is, for two installed sister games.
			player.level = Math.Max(level, MonetizationPopup.MoreGames);
			player.last_daily_credits = DateTime.UtcNow;
			// The daily bonus was just collected, and the more-games bonus was collected two days
			// ago, so only the more-games bonus is due.
			player.Properties.last_more_games_bonus = DateTime.UtcNow.AddDays(-2);
			// Two of the three packages are marked installed, and the test expects a bonus of 2.
			InstalledAppsPlugin.PackagesToCheck = new[] { new InstalledAppsPlugin.GameApp { isInstalled = true }, new InstalledAppsPlugin.GameApp { isInstalled = true }, new InstalledAppsPlugin.GameApp() };
			button.gameObject.SetActive(true);
			decimal credits = player.credits;

			// OnDataReady must come before OnClick, which reads the collect times it loads.
			button.SendMessage("OnDataReady");   // the data is ready: the button takes the last collect times
			button.SendMessage("OnClick");
			Assert.Equal("+2", button.totalCreditsLabel.text);
			button.Collect();
			Assert.True(BootedGame.RunUntil(() => !button.bonusCollectWindow.activeSelf, 120));

			Assert.Equal(credits + 2, player.credits);
			// CanCollect being false shows that the collect was recorded as well as paid.
			Assert.False(MoreGamesBonusManager.CanCollect);
		}
		finally
		{
			// The package list is emptied so no later test sees installed sister games.
			InstalledAppsPlugin.PackagesToCheck = new InstalledAppsPlugin.GameApp[0];
			player.level = level;
			Economy.setLevel(level);
			player.last_daily_credits = daily;
			player.Properties.last_more_games_bonus = moreGames;
			player.SaveState();
		}
	}

	[Fact]
	public void TheMoreGamesBonusIsPaidWhenIncreaseBonusIsTappedRightAfterCollect()
	{
		Player player = App.Player;
		int level = player.level;
		DateTime moreGames = player.Properties.last_more_games_bonus;
		BuildLobby();
		UIMoreGamesBonus window = Build<UIMoreGamesBonus>();
		try
		{
			// The more-games bonus is due, for two of three sister games installed.
			player.level = Math.Max(level, MonetizationPopup.MoreGames);
			player.Properties.last_more_games_bonus = DateTime.UtcNow.AddDays(-2);
			InstalledAppsPlugin.PackagesToCheck = new[] { new InstalledAppsPlugin.GameApp { isInstalled = true }, new InstalledAppsPlugin.GameApp { isInstalled = true }, new InstalledAppsPlugin.GameApp() };
			window.gameObject.SetActive(true);
			decimal credits = player.credits;

			// The player taps collect, then increase bonus before the coins have flown.
			window.collectButton.SendMessage("OnClick");
			// Thirty steps after collect let the increase button appear before it is tapped.
			BootedGame.RunUntil(() => false, 30);
			Assert.True(window.increaseButton.activeSelf);
			window.increaseButton.SendMessage("OnClick");
			Assert.True(BootedGame.RunUntil(() => !window.gameObject.activeSelf, 120));

			// The credits must rise by exactly 2, so the quick second tap neither loses the bonus
			// nor pays it twice.
			Assert.Equal(credits + 2, player.credits);
		}
		finally
		{
			InstalledAppsPlugin.PackagesToCheck = new InstalledAppsPlugin.GameApp[0];
			player.level = level;
			Economy.setLevel(level);
			player.Properties.last_more_games_bonus = moreGames;
			player.SaveState();
		}
	}

	[Fact]
	public void ALobbyCollectOfTheDailyBonusAdvancesTheDailyCollectGoal()
	{
		Player player = App.Player;
		int level = player.level, collected = player.bonuses_collected;
		DateTime daily = player.last_daily_credits;
		// The daily goals are cleared before the test and again in finally, so the component
		// builds a new goal set.
		ForgetDailyGoals();
		BuildLobby();
		CollectDailyBonusButton button = Build<CollectDailyBonusButton>();
		try
		{
			player.level = Math.Max(level, 3);
			new BingoDailyGoalComponent("bingo", "NativeCallbacks").initializeOnMainThread();
			GoalInfo goal = DailyGoalsManager.Instance.getCurrentGoalInfo(0);
			// The first current goal must be the collect-bonus-credits goal, or the test would be
			// checking the wrong goal.
			Assert.Equal(BingoGoalSet.GOAL_COLLECT_BONUS_CREDITS, goal.identifier);
			// The daily bonus was last taken two days ago, so it is due.
			player.last_daily_credits = DateTime.UtcNow.AddDays(-2);
			button.gameObject.SetActive(true);

			button.SendMessage("OnDataReady");   // the data is ready: the button takes the last collect times
			button.SendMessage("OnClick");
			button.Collect();
			Assert.True(BootedGame.RunUntil(() => !button.bonusCollectWindow.activeSelf, 120));

			// The goal object was captured before the collect, so its completed flag shows the
			// collect advanced that same goal.
			Assert.True(goal.completed);
		}
		finally
		{
			player.level = level;
			Economy.setLevel(level);
			player.last_daily_credits = daily;
			player.bonuses_collected = collected;
			player.SaveState();
			ForgetDailyGoals();
		}
	}

	[Fact]
	public void TappingTheLobbyDailyBonusCollectTwiceQuicklyPaysItOnce()
	{
		Player player = App.Player;
		int collected = player.bonuses_collected;
		DateTime daily = player.last_daily_credits, moreGames = player.Properties.last_more_games_bonus;
		BuildLobby();
		CollectDailyBonusButton button = Build<CollectDailyBonusButton>();
		try
		{
			// Only the daily bonus is due.
			player.last_daily_credits = DateTime.UtcNow.AddDays(-2);
			player.Properties.last_more_games_bonus = DateTime.UtcNow;
			button.gameObject.SetActive(true);
			decimal credits = player.credits;

			button.SendMessage("OnDataReady");   // the data is ready: the button takes the last collect times
			button.SendMessage("OnClick");
			// The bonus is read from the label without its leading '+': a label of "+250" gives
			// 250.
			decimal bonus = decimal.Parse(button.totalCreditsLabel.text.TrimStart('+'));
			Assert.True(bonus > 0);
			// The player taps Collect, and again before the reward animation ends.
			button.Collect();
			BootedGame.RunUntil(() => false, 10);
			button.Collect();
			BootedGame.RunUntil(() => false, 90);

			Assert.False(button.bonusCollectWindow.activeSelf);
			// The credits must rise by the bonus once, not twice.
			Assert.Equal(credits + bonus, player.credits);
		}
		finally
		{
			player.last_daily_credits = daily;
			player.Properties.last_more_games_bonus = moreGames;
			player.bonuses_collected = collected;
			player.SaveState();
		}
	}

	/// <summary>A fresh start for the daily goals: no manager, no saved set.</summary>
	static void ForgetDailyGoals()
	{
		// This destroys the manager's object, clears its created flag and deletes the saved goals
		// key in one step.
		UnityEngine.Object.DestroyImmediate(DailyGoalsManager.Instance.gameObject);
		DailyGoalsManager.created = false;
		PlayerPrefs.DeleteKey("dg_dailyGoals_data");
	}

	[Fact]
	public void TheLoadingScreenTapCoinsArePaidWhenCollectedAfterTheWindowRefreshes()
	{
		Player player = App.Player;
		DateTime daily = player.last_daily_credits, moreGames = player.Properties.last_more_games_bonus;
		bool startup = CollectDailyBonus.shownOnStartup;
		BuildLobby();
		CollectDailyBonus window = Build<CollectDailyBonus>();
		try
		{
			// Only the seven loading-screen taps are there to collect.
			player.last_daily_credits = DateTime.UtcNow;
			player.Properties.last_more_games_bonus = DateTime.UtcNow;
			// Seven taps are set, with both bonuses just collected, so the expected payout is 7
			// coins and nothing else.
			LoadingDialogPlugin.Taps = 7;
			CollectDailyBonus.shownOnStartup = true;
			decimal coins = player.Properties.coins;

			window.gameObject.SetActive(true);
			BootedGame.RunUntil(() => false, 65);   // the window refreshes every 30 frames
			Assert.Equal("+7", window.totalCoinsLabel.text);
			window.Collect();
			Assert.True(BootedGame.RunUntil(() => !window.gameObject.activeSelf, 120));

			// Coins, not credits, must rise by the seven taps.
			Assert.Equal(coins + 7, player.Properties.coins);
		}
		finally
		{
			LoadingDialogPlugin.Taps = 0;
			CollectDailyBonus.shownOnStartup = startup;
			player.last_daily_credits = daily;
			player.Properties.last_more_games_bonus = moreGames;
			player.SaveState();
		}
	}

	[Fact]
	public void TheGameOfTheWeekNeverPromotesThisGame()
	{
		Player player = App.Player;
		int level = player.level;
		string package = App.Config.Key("packageName");
		// This is a one-entry promo list whose package and name are this game's own.
		List<object> promos = new List<object> { new Dictionary<string, object> { { "package_name", package }, { "name", App.Config.gameName }, { "asset", "" }, { "message", "" }, { "include_purchasers", true } } };
		try
		{
			player.level = Math.Max(level, 4);

			GameOfTheWeek.Instance.init(promos);   // as the installed-apps answer starts it

			// networkPromo must not gain this game's package; finally removes the key anyway.
			Assert.False(player.networkPromo.ContainsKey(package));
		}
		finally
		{
			player.networkPromo.Remove(package);
			player.level = level;
			Economy.setLevel(level);
			player.SaveState();
		}
	}

	[Fact]
	public void AnAwardReceiptIsTitledWithTheGameThatGaveIt()
	{
		BuildLobby();
		// Build gives the receipt one child per serialized field, which is where the title label
		// is found.
		StoreReceiptDisplay receipt = Build<StoreReceiptDisplay>();

		receipt.Show(Consumable.credits, 300, 1, ReceiptType.AWARD);

		// The title must be the game name, a line break and "Has Given You".
		Assert.Equal(App.Config.gameName + "\nHas Given You", receipt.transform.Find("receiptTitle").GetComponent<UILabel>().text);
	}

	[Fact]
	public void TouchingTheScratchCardScratchesItsCoverUnderTheTouch()
	{
		// The theme's scratch card art: blank 64 x 64 textures.
		FieldInfo themeField = typeof(GameColorTheme).GetField("_currentGameColorTheme", BindingFlags.NonPublic | BindingFlags.Static);
		object theme = themeField.GetValue(null);
		GameColorTheme blank = ScriptableObject.CreateInstance<GameColorTheme>();
		blank.ScratchCardTexture = new Texture2D(64, 64);
		blank.ScratchLayerTexture = new Texture2D(64, 64);
		themeField.SetValue(null, blank);
		BuildLobby();
		ScratchCard card = Build<ScratchCard>();
		card.uiTexture.gameObject.AddComponent<BoxCollider>();   // the scratch area takes the touches
		// The collider and a depth of 100 let the touch land on the scratch texture.
		card.uiTexture.depth = 100;
		GameObject cameraObject = new GameObject("UICamera");
		made.Add(cameraObject);
		cameraObject.AddComponent<Camera>();
		UICamera touches = cameraObject.AddComponent<UICamera>();
		try
		{
			card.SetUpScratcher(new PurchaseModel { ScratchCardAmount = 500 }, ScratchCardType.FREE_CREDITS_10);
			card.gameObject.SetActive(true);

			// A fake touch at the screen center is handled during the next step.
			touches.AddFakeTouch(Screen.width / 2f, Screen.height / 2f);
			Engine.Step();

			Texture2D cover = (Texture2D)card.uiTexture.mainTexture;
			// Texture pixel (32, 32), the center of 64 x 64, must be clear while (2, 2) near a
			// corner stays opaque, so only the touched area was scratched.
			Assert.Equal(0f, cover.GetPixel(32, 32).a);
			Assert.Equal(1f, cover.GetPixel(2, 2).a);
		}
		finally
		{
			themeField.SetValue(null, theme);
		}
	}

	[Fact]
	public void RunningOutOfCreditsTracksTheLifetimeCardsPlayed()
	{
		TrackingComponent tracking = null;
		Assert.True(BootedGame.RunUntil(() => (tracking = App.GetComponent(typeof(TrackingComponent)) as TrackingComponent) != null && tracking.Amplitude != null, 300));
		decimal credits = App.Player.credits;
		try
		{
			// Cards bought with the last credits.
			App.Player.AddCredits(-credits, false);

			// The last OUT_OF_CREDITS event must carry the lifetime cards played.
			Assert.Equal("trackEvent: OUT_OF_CREDITS Lifetime Cards Played=" + App.Player.Properties.lifetime_cards_played, tracking.Amplitude.Received.Last(r => r.StartsWith("trackEvent: OUT_OF_CREDITS")));
		}
		finally
		{
			// The saved balance is put back with SetCredits.
			App.Player.SetCredits(credits);
		}
	}
}
