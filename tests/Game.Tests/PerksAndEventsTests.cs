// Covers: timed perks after a scene change (TimedSalesHandler, LimitedTimePerksWindow), VIP (BonusImpulseWindow, VipRecognitionFriday), timed events (EventsController, EventsNewGame), power-up charge on a daub (BoardBox, Powerup), the one DailyGoalsManager and the club thank-you cards (UIClub).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("game")]
public class PerksAndEventsTests
{
	readonly BootedGame game;

	public PerksAndEventsTests(BootedGame game) { this.game = game; }

	/// <summary>
	/// A null value deletes the key, so a key that was absent before the test is absent again
	/// afterwards.
	/// </summary>
	static void Restore(string key, string value)
	{
		if (value == null) PlayerPrefs.DeleteKey(key); else PlayerPrefs.SetString(key, value);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Builds a new GameObject under parent and returns the component of type T added to it. The
	/// fixtures below are built from these.
	/// </summary>
	internal static T Child<T>(GameObject parent, string name) where T : Component
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child.AddComponent<T>();
	}

	/// <summary>
	/// A game played and back to the first scene (the lobby): two scene loads, which spare the objects
	/// of the booted first scene the other tests share.
	/// </summary>
	void ToAGameAndBack()
	{
		// The private keepOnLoad field is set on LocationsManager's and the NGUI pool's objects so
		// both scene loads leave them alive. It is cleared again after the loads.
		System.Reflection.FieldInfo keep = typeof(GameObject).GetField("keepOnLoad", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		GameObject[] firstScene = { LocationsManager.Instance.gameObject, game.App.nguiPool.gameObject };
		foreach (GameObject g in firstScene) keep.SetValue(g, true);
		Application.LoadLevel("Game_Scene");
		// A Step after each LoadLevel lets that load take effect before the next one starts.
		Engine.Step();
		Application.LoadLevel(0);
		Engine.Step();
		foreach (GameObject g in firstScene) keep.SetValue(g, false);
	}

	// ---------- Timed perks ----------

	[Fact]
	public void TimedPerksOpenAfterASceneChange()
	{
		// Both timed-sale PlayerPrefs values are kept, because the grant and the reset write them.
		string saved = PlayerPrefs.GetString("saved_time_sales", null), counter = PlayerPrefs.GetString("saved_time_counter", null);
		// The perks are reset before the 2xXP sale is granted, so it is the only active perk.
		TimedSalesHandler.Instance.QAHACK_resetAllLTO();
		TimedSalesHandler.Instance.GrantSale(SaleType.TimedSale2_2xXP);
		ToAGameAndBack();

		// The perks window as the lobby holds it: one row a perk type, in SaleType order.
		GameObject window = new GameObject("LimitedTimePerksWindow");
		// The window stays inactive while it is built, so its components start only once every
		// serialized field is set.
		window.SetActive(false);
		List<LimitedTimePerksDisplay> rows = new List<LimitedTimePerksDisplay>();
		// One row is built for each SaleType in GameTimeSales, in that order.
		foreach (int type in SalesController.GameTimeSales)
		{
			LimitedTimePerksDisplay row = Child<LimitedTimePerksDisplay>(window, "row" + type);
			foreach (string field in new[] { "textGroup", "activeTimerGroup" })
				HostSetup.Serialize(row, field, Child<Transform>(row.gameObject, field).gameObject);
			HostSetup.Serialize(row, "timeLabel", Child<UILabel>(row.gameObject, "time"));
			HostSetup.Serialize(row, "buttonLabel", Child<UILabel>(row.gameObject, "button-label"));
			HostSetup.Serialize(row, "saleButton", Child<BoxCollider>(row.gameObject, "button"));
			HostSetup.Serialize(row, "displaySprites", new UISprite[0]);
			HostSetup.Serialize(row, "displayLabels", new UILabel[0]);
			rows.Add(row);
		}
		LimitedTimePerksWindow perks = window.AddComponent<LimitedTimePerksWindow>();
		HostSetup.Serialize(perks, "limitedTimePerks", rows);
		HostSetup.Serialize(perks, "gridContainer", window.AddComponent<UIGrid>());
		try
		{
			// Activation makes the window lay out its rows from the perks still held after the
			// scene changes.
			window.SetActive(true);

			LimitedTimePerksDisplay xp = rows[(int)SaleType.TimedSale2_2xXP - 21];
			// The window renames the active row "Perk1".
			Assert.Equal("Perk1", xp.gameObject.name);
			Assert.True(xp.isActive);
			// The active perk's button reads the localized "renew_upper" text, read through the
			// row's private buttonLabel field.
			Assert.Equal(Localization.Localize("renew_upper", "RENEW"), ((UILabel)typeof(LimitedTimePerksDisplay).GetField("buttonLabel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(xp)).text);
			// The extra-balls perk was never granted, so its row is inactive.
			Assert.False(rows[(int)SaleType.TimedSale1_extraBalls - 21].isActive);
		}
		finally
		{
			TimedSalesHandler.Instance.QAHACK_resetAllLTO();
			UnityEngine.Object.DestroyImmediate(window);
			Restore("saved_time_sales", saved);
			Restore("saved_time_counter", counter);
		}
	}

	// ---------- VIP ----------

	[Fact]
	public void TheVipUpsellShowsTheSpendToTheNextLevel()
	{
		float spent = App.Player.TotalPurchase;
		GameObject window = new GameObject("BonusImpulseWindow");
		// The window stays inactive until its labels are set, and Show is called explicitly.
		window.SetActive(false);
		BonusImpulseWindow upsell = window.AddComponent<BonusImpulseWindow>();
		GameObject upsellButtons = new GameObject("ScaledUpsell");
		upsellButtons.SetActive(false);
		HostSetup.Serialize(upsell, "scaledUpsell", upsellButtons.AddComponent<ScaledUpsell>());
		upsell.moneyToSpendLabel = Child<UILabel>(window, "money-to-spend");
		// The label is seeded with other text so the assertion shows that Show replaced it.
		upsell.moneyToSpendLabel.text = "prefab text";
		upsell.currPercentLabel = Child<UILabel>(window, "percent");
		try
		{
			// 20 spent is level 1; level 2 needs 40 and gives 30%.
			App.Player.TotalPurchase = 20f;
			upsell.Show();
			// The $20 is the spend still needed, 40 - 20. The 30 is the level-2 percentage placed
			// in the localized remaining-amount format.
			Assert.Equal(Localization.Localize("vip_spend") + " $20 " + Localization.Localize("vip_to_get") + " " + string.Format(Localization.Localize("player_card_remaining_amount"), 30), upsell.moneyToSpendLabel.text);
		}
		finally
		{
			App.Player.TotalPurchase = spent;
			UnityEngine.Object.DestroyImmediate(window);
			UnityEngine.Object.DestroyImmediate(upsellButtons);
		}
	}

	[Fact]
	public void AMissedFridayGiftIsScheduledAgainForTheNextFriday()
	{
		const string key = "player_scheduled_friday_gift";
		string saved = PlayerPrefs.GetString(key, null);
		float spent = App.Player.TotalPurchase;
		// Deleting the key makes the first notification schedule a gift from scratch.
		PlayerPrefs.DeleteKey(key);
		GameObject holder = new GameObject("VipRecognitionFriday");
		holder.AddComponent<VipRecognitionFriday>();
		try
		{
			// A spend of 100 is set before the notification, and the test expects a gift to be
			// scheduled at that spend.
			App.Player.TotalPurchase = 100f;
			NotificationCenter.DefaultCenter.PostNotification(null, "OnBonusCollected");
			// The component stores the gift as JSON under the key, with its "target_date" as a
			// parseable date string.
			Dictionary<string, object> gift = (Dictionary<string, object>)MiniJSON.Json.Deserialize(PlayerPrefs.GetString(key));
			DateTime target = DateTime.Parse((string)gift["target_date"]);
			Assert.Equal(DayOfWeek.Friday, target.DayOfWeek);
			Assert.True(target > DateTime.Now);

			// Two weeks on, that Friday has passed without the player: the next check schedules
			// the coming Friday.
			gift["target_date"] = target.AddDays(-14).ToString();
			PlayerPrefs.SetString(key, MiniJSON.Json.Serialize(gift));
			NotificationCenter.DefaultCenter.PostNotification(null, "OnBonusCollected");
			gift = (Dictionary<string, object>)MiniJSON.Json.Deserialize(PlayerPrefs.GetString(key));
			// The rescheduled date is the same Friday as the first one, the coming Friday counted
			// from now.
			Assert.Equal(target.Date, DateTime.Parse((string)gift["target_date"]).Date);
		}
		finally
		{
			App.Player.TotalPurchase = spent;
			UnityEngine.Object.DestroyImmediate(holder);
			Restore(key, saved);
		}
	}

	// ---------- Timed events ----------

	/// <summary>
	/// The lobby's GameEventsManager, reading the player's saved events: a MultiBingo event running
	/// for a day, its medals at 5, 10, 15 and 20 bingos paying 1000 + 2, 2000 + 3, 3000 + 4 and
	/// 4000 + 5 power-ups; the player has won the bingos given.
	/// </summary>
	static GameObject SavedMultiBingoEvent(int bingos)
	{
		// For medal i (1 to 4), the target is 5·i bingos and the payout is 1000·i credits plus i +
		// 1 in extraParam.
		List<object> rewards = new List<object>();
		for (int i = 1; i <= 4; i++)
			rewards.Add(new Dictionary<string, object> { { "softCurrencyName", "Bingos" }, { "softCurrencyTarget", 5 * i }, { "amount", 1000 * i }, { "extraParam", i + 1 }, { "bet", 10 } });
		// timeEnd is stored in ticks one day ahead, so the event is running when it is read.
		GameEvent running = new GameEvent(new Dictionary<string, object> {
			{ "type", (int)GameEvent.Type.MultiBingo }, { "timeEnd", DateTime.Now.AddDays(1).Ticks }, { "hardCurrencyAmount", 100 },
			{ "softCurrencies", new Dictionary<string, object> { { "Bingos", bingos } } }, { "rewards", rewards } });
		// The events are saved before the manager is added, so the manager reads them when it is
		// created.
		PlayerPrefs.SetString("game_events", MiniJSON.Json.Serialize(new Dictionary<string, object> { { "events", new List<object> { running.Encode() } } }));
		GameObject holder = new GameObject("GameEventsManager");
		holder.AddComponent<GameEventsManager>();
		return holder;
	}

	[Fact]
	public void ARunningEventIsAnnouncedByTheEventStartPopup()
	{
		string saved = PlayerPrefs.GetString("game_events", null);
		// The new-room mark is kept because the popup sets it for the event.
		int newRoom = App.Player.Properties.GetNewRoom("multiBingoEvent");
		GameObject controller = new GameObject("EventsController");
		controller.AddComponent<EventsController>();
		GameObject manager = SavedMultiBingoEvent(0);
		// The popup's panels, one an event type.
		EventsStartPopup popup = ConnectionlessPopupManager.GetWindow<EventsStartPopup>();
		(GameObject[], GameObject[], UILabel[]) prefab = (popup.eventsPopups, popup.playButtons, popup.timerLabels);
		GameObject panels = new GameObject("event-panels");
		// Each array holds four entries, one per event type. Entry 0 belongs to MultiBingo.
		popup.eventsPopups = Enumerable.Range(1, 4).Select(i => Child<Transform>(panels, "popup" + i).gameObject).ToArray();
		popup.playButtons = Enumerable.Range(1, 4).Select(i => Child<Transform>(panels, "play" + i).gameObject).ToArray();
		popup.timerLabels = Enumerable.Range(1, 4).Select(i => Child<UILabel>(panels, "timer" + i)).ToArray();
		try
		{
			// As the last popup closed posts it.
			NotificationCenter.DefaultCenter.PostNotification(null, "CheckUnshownEventsLogicAndShow");

			// Only the MultiBingo panel opens, and its play button is shown.
			Assert.Equal(new[] { true, false, false, false }, popup.eventsPopups.Select(p => p.activeSelf).ToArray());
			Assert.True(popup.playButtons[0].activeSelf);
			// Announcing the event sets the new-room mark for "multiBingoEvent" to 1.
			Assert.Equal(1, App.Player.Properties.GetNewRoom("multiBingoEvent"));
		}
		finally
		{
			AbstractWindowsManager.Instance.RemoveFromQueue(popup.gameObject);
			popup.gameObject.SetActive(false);
			(popup.eventsPopups, popup.playButtons, popup.timerLabels) = prefab;
			// EventsController's private static "created" flag is reset so a later controller can
			// be created again.
			typeof(EventsController).GetField("created", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
			foreach (GameObject o in new[] { controller, manager, panels })
				UnityEngine.Object.DestroyImmediate(o);
			App.Player.Properties.SetNewRoom("multiBingoEvent", newRoom);
			Restore("game_events", saved);
		}
	}

	[Fact]
	public void CollectingAnEventMedalPaysThatMedalOnce()
	{
		string saved = PlayerPrefs.GetString("game_events", null);
		GameRoom.Room room = GameRoom.room;
		// The current game's location id is looked up so its new-room mark can be restored.
		string location = LocationsManager.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex);
		int newRoom = App.Player.Properties.GetNewRoom(location);
		// With 12 bingos, bronze (5) and silver (10) are reached, and gold (15) is not.
		GameObject manager = SavedMultiBingoEvent(12);
		GameRoom.room = GameRoom.Room.MultiBingoEvent;
		// The game scene's Game (asleep: no round is played) and its event lobby with four medals.
		GameObject scene = new GameObject("Game_Scene");
		Game core = scene.AddComponent<Game>();
		// The scene object goes inactive right after Game is added, so no round starts.
		scene.SetActive(false);
		core.UIstoBeToggled = new GameObject[0];
		core.eventSoftCurrencyLabel = Child<UILabel>(scene, "event-currency");
		core.eventSoftCurrencyTitleLabel = Child<UILabel>(scene, "event-currency-title");
		GameObject lobbyObject = new GameObject("EventsNewGame");
		lobbyObject.SetActive(false);
		EventsNewGame lobby = lobbyObject.AddComponent<EventsNewGame>();
		foreach (string label in new[] { "titleLabel", "roomLabel", "timerLabel", "hardCurrencyLabel", "softCurrencyLabel", "softCurrencyTitleLabel" })
			HostSetup.Serialize(lobby, label, Child<UILabel>(lobbyObject, label));
		HostSetup.Serialize(lobby, "softCurrencySprite", Child<UISprite>(lobbyObject, "currency-sprite"));
		HostSetup.Serialize(lobby, "powerupsLabel", Child<TickUpLabel>(lobbyObject, "powerups"));
		TweenPosition statView = Child<TweenPosition>(lobbyObject, "stat-view");
		statView.gameObject.AddComponent<BoxCollider>();
		HostSetup.Serialize(lobby, "statViewTweenCreditPos", statView);
		HostSetup.Serialize(lobby, "creditSystem", Child<ParticleSystem>(lobbyObject, "credits-particles"));
		HostSetup.Serialize(lobby, "powerupSystem", Child<ParticleSystem>(lobbyObject, "powerups-particles"));
		HostSetup.Serialize(lobby, "particleSystemGroup", Child<Transform>(lobbyObject, "particles").gameObject);
		HostSetup.Serialize(lobby, "BuyCards", new List<buyCard>());
		HostSetup.Serialize(lobby, "roomLabelOutlineColor", new Color[2]);
		// The lobby's private nested EventColorScheme type is filled with three default instances.
		Type schemeType = typeof(EventsNewGame).GetNestedType("EventColorScheme", System.Reflection.BindingFlags.NonPublic);
		Array schemes = Array.CreateInstance(schemeType, 3);
		for (int i = 0; i < 3; i++) schemes.SetValue(Activator.CreateInstance(schemeType), i);
		HostSetup.Serialize(lobby, "colorSchemes", schemes);
		// The four medals come from the "EventsMedal" prefab and are listed under the lobby.
		EventsMedal[] medals = Enumerable.Range(0, 4).Select(i => UnityEngine.Object.Instantiate(Resources.Load<EventsMedal>("EventsMedal"))).ToArray();
		foreach (EventsMedal medal in medals) medal.transform.parent = lobbyObject.transform;
		HostSetup.Serialize(lobby, "eventMedals", medals);
		// The button sends "collectReward" to the lobby when it is clicked.
		UIButtonMessage collect = Child<UIButtonMessage>(medals[0].collectButtonGroup, "collect");
		collect.target = lobbyObject;
		collect.functionName = "collectReward";
		try
		{
			// Activation lets the lobby fill the medals from the running event.
			lobbyObject.SetActive(true);
			Assert.True(medals[0].collectButtonGroup.activeSelf);
			decimal credits = App.Player.credits;
			decimal powerups = App.Player.Properties.powerups_count;

			collect.SendMessage("OnClick");
			// The condition is never true, so this just steps the game 150 times to let the payout
			// finish.
			BootedGame.RunUntil(() => false, 150);

			// The bronze medal's 1000 credits and 2 power-ups; silver, also reached, waits for its own collect.
			Assert.Equal((credits + 1000, powerups + 2), (App.Player.credits, (decimal)App.Player.Properties.powerups_count));
			GameEvent running = MonoSingleton<GameEventsManager>.Instance.getEvent(GameEvent.Type.MultiBingo);
			Assert.Equal(1, running.getCompletedRewards());
			Assert.True(medals[1].collectButtonGroup.activeSelf);

			// After a scene change, the next scene's events (read from the saved ones) hold bronze collected.
			UnityEngine.Object.DestroyImmediate(manager);
			manager = new GameObject("GameEventsManager");
			Assert.Equal(1, manager.AddComponent<GameEventsManager>().getEvent(GameEvent.Type.MultiBingo).getCompletedRewards());
		}
		finally
		{
			GameRoom.room = room;
			foreach (GameObject o in new[] { lobbyObject, scene, manager })
				UnityEngine.Object.DestroyImmediate(o);
			App.Player.Properties.SetNewRoom(location, newRoom);
			Restore("game_events", saved);
		}
	}

	// ---------- Power-ups and daily goals ----------

	[Fact]
	public void DaubingChargesThePowerUpInThreeStepsAndTheDailyGoalsAreKeptOnce()
	{
		// The daily goals kept across scenes; a copy a scene brings destroys itself.
		DailyGoalsManager goals = DailyGoalsManager.Instance;
		// A second DailyGoalsManager is added as a scene would bring it.
		DailyGoalsManager copy = new GameObject("DailyGoalsManager").AddComponent<DailyGoalsManager>();
		Engine.Step();
		// Unity's == treats the destroyed copy as null, and the first manager is still the
		// instance.
		Assert.True(copy == null);
		Assert.Same(goals, DailyGoalsManager.Instance);

		GameRoom.SetCurrentGame(LocationsManager.Instance.getLocationDef("florida"));
		// The game scene's parts a daub reaches: Game, Balls (1, 2, 3 and 4 called), the card selector,
		// the sound manager, the power-up button and a card of 25 squares numbered 1 to 25.
		GameObject scene = new GameObject("Game_Scene");
		Game core = scene.AddComponent<Game>();
		Balls balls = Child<Balls>(scene, "Balls");
		balls.bingoBallsObj = Child<Transform>(scene, "BingoBalls").gameObject;
		balls.ballsLeftGroup = Child<Transform>(scene, "BallsLeft").gameObject;
		balls.goodLuckLabel = Child<Transform>(scene, "GoodLuck").gameObject;
		HostSetup.Serialize(balls, "sceneCalledTable", new Called[] { Child<Called>(scene, "Called") });
		core.balls = balls;
		// The draw order is 1 to 75, and counter 4 means balls 1, 2, 3 and 4 have been called.
		List<int> order = Enumerable.Range(1, 75).ToList();
		balls.resumeGame(new pririto.storage.JsonDictionary(new Dictionary<string, object> {
			{ "counter", 4 }, { "totalBalls", 30 }, { "totalBallsCalled", 4 }, { "delay", 5000 }, { "generatedNumbers", order },
			{ "jackpotBalls", order.Select(n => false).ToList() }, { "freeJackpotBall", false }, { "ballsPackageAvailable", true }, { "gameEnded", false } }));
		GameObject selectorObject = new GameObject("CardSelector");
		selectorObject.transform.parent = scene.transform;
		// The selector stays inactive until its controller and arrow are set.
		selectorObject.SetActive(false);
		CardSelector selector = selectorObject.AddComponent<CardSelector>();
		selector.gameController = core;
		selector.arrowTweenAlpha = Child<TweenAlpha>(selectorObject, "arrow");
		selector.arrowTweenAlpha.gameObject.AddComponent<UISprite>();
		selectorObject.SetActive(true);
		Child<SoundManagerLocal>(scene, "SoundManager");
		Powerup powerup = UnityEngine.Object.Instantiate(Resources.Load<Powerup>("Powerup"));
		powerup.transform.parent = scene.transform;
		Board card = Child<Board>(scene, "Board");
		card.boxes = Enumerable.Range(0, 25).Select(i => Child<BoardBox>(card.gameObject, "BoardBox" + i)).ToArray();
		// Box i holds number i + 1. Boxes 0 to 2 hold the called numbers 1 to 3, and box 20 holds
		// 21, which has not been called.
		for (int i = 0; i < 25; i++)
		{
			card.boxes[i].setParent(card);
			card.boxes[i].init(i + 1, i, string.Empty);
		}
		// startPlaying makes the card take taps, which go on to the power-up and the game's daub
		// count.
		card.startPlaying();
		try
		{
			// A tap on a number not called yet charges nothing; each daub charges one step of three.
			card.boxes[20].SendMessage("OnClick");
			Assert.Equal(0, powerup.getState());
			for (int i = 0; i < 3; i++)
			{
				card.boxes[i].SendMessage("OnClick");
				// The state rises by one with each daub: 1, 2, then 3.
				Assert.Equal(i + 1, powerup.getState());
			}
			// The loop showed the state at 3, so CHARGED is reached after the third daub.
			Assert.Equal(Powerup.CHARGED, powerup.getState());
			// The tap on 21 did not count, so the game holds exactly three daubs.
			Assert.Equal(3, core.daubs);
		}
		finally
		{
			UnityEngine.Object.DestroyImmediate(scene);
		}
	}

	// ---------- Clubs ----------

	[Fact]
	public void TheClubThankYouCardsNameEachMemberOnceAndCountEachGroupOnce()
	{
		// ClubManager's static lists are kept and restored in the finally.
		List<Commendable> commendables = ClubManager.commendables;
		List<Commendation> commendations = ClubManager.commendations;
		GameObject screen = new GameObject("club-screen");
		// The screen stays inactive while its plates and labels are set.
		screen.SetActive(false);
		UIClub club = screen.AddComponent<UIClub>();
		club.clubReward = Child<ClubBonusPlate>(screen, "club-reward");
		club.clubCommendable = new GameObject("commendable");
		club.clubCommendation = new GameObject("commendation");
		club.nextReward = new GameObject("next-reward");
		ClubBonusPlate thanks = club.clubCommendable.AddComponent<ClubBonusPlate>();
		thanks.nameLabel = Child<UILabel>(club.clubCommendable, "name");
		thanks.avatarSprite = Child<UISprite>(club.clubCommendable, "avatar");
		ClubBonusPlate card = club.clubCommendation.AddComponent<ClubBonusPlate>();
		card.nameLabel = Child<UILabel>(club.clubCommendation, "name");
		// The AvatarManager is created from its prefab and destroyed with the other objects.
		AvatarManager avatars = UnityEngine.Object.Instantiate(Resources.Load<AvatarManager>("AvatarManager"));
		string and = Localization.Localize("thank_and");
		try
		{
			// Members to thank: each named once, all their points counted.
			ClubManager.commendables = new List<Commendable> { new Commendable("5", "Zoe", 25, 1), new Commendable("9", "Ann", 15, 3), new Commendable("9", "Ann", 15, 3) };
			club.SetBonus();
			Assert.True(club.clubCommendable.activeSelf);
			// Names are wrapped in the color tags, with the localized "and" between them.
			Assert.StartsWith("[003399]Zoe [FFFFFF]" + and + " [003399]Ann[FFFFFF] ", thanks.nameLabel.text);
			Assert.Contains("+55 ", thanks.nameLabel.text);

			// Members who thanked the player: each named once, each group's points once.
			ClubManager.commendables = new List<Commendable>();
			// Zoe's two commendations share group 3 and count once, while Ann's are groups 1 and
			// 2. The total is 25 + 15 + 15 = 55.
			ClubManager.commendations = new List<Commendation> {
				new Commendation("Zoe", 25, 3), new Commendation("Ann", 15, 1), new Commendation("Ann", 15, 2), new Commendation("Zoe", 25, 3) };
			club.SetBonus();

			Assert.True(club.clubCommendation.activeSelf);
			// The commendation card ends the name list with ":" and a line break.
			Assert.StartsWith("[003399]Zoe [FFFFFF]" + and + " [003399]Ann[FFFFFF]:\n", card.nameLabel.text);
			Assert.Contains(" +55 ", card.nameLabel.text);
		}
		finally
		{
			ClubManager.commendables = commendables;
			ClubManager.commendations = commendations;
			foreach (GameObject o in new[] { screen, club.clubCommendable, club.clubCommendation, club.nextReward, avatars.gameObject })
				UnityEngine.Object.DestroyImmediate(o);
		}
	}
}
