// Covers a bingo round in the game scene and the lobby around it: the boards a round shows, a saved round's chests, card counts bought, the TowerFall rivals' head start and collection item prices.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The game scene's objects a round reaches (Game, its boards, Balls and side panels), built as the scene holds them.</summary>
[Collection("game")]
public class RoundTests : IDisposable
{
	readonly BootedGame booted;
	internal GameObject holder;
	readonly GameObject prefabs;
	readonly decimal credits;
	readonly int[] currentGame;
	readonly LocationDefinition location = LocationsController.currentLocation;
	/// <summary>
	/// A key stored as -1 reads the same as an absent one, so Dispose deletes it instead of writing
	/// it back.
	/// </summary>
	readonly Dictionary<string, int> prefs = new[] { "NUM_GAMES", "lastPlayedLocation", "lastPlayedIndex", "last_spent_on_game" }
		.ToDictionary(key => key, key => PlayerPrefs.GetInt(key, -1));
	/// <summary>
	/// Set only by BuildGameScene, so Dispose uses a non-null value to tell that a round's windows
	/// may be open.
	/// </summary>
	internal Game game;
	/// <summary>
	/// Kept apart from holder because destroying holder does not reach it once it has moved out, so
	/// Dispose destroys it separately.
	/// </summary>
	GameObject layouts;

	public RoundTests(BootedGame booted)
	{
		this.booted = booted;
		// Dispose restores credits by adding the difference, e.g. 250 here and 99 at the end adds
		// 151.
		credits = App.Player.credits;
		pririto.bingo.BingoGame current = BingoApp.Data.GetCurrentGame();
		// The four values are kept in this fixed order; Dispose writes them back by index 0 to 3.
		currentGame = new[] { current.LocationIndex, current.CardCost, current.PlayingCards, current.HiddenCards };
		holder = new GameObject("RoundTestsScene");
		// Prefabs the scene instantiates: kept under an inactive object, so they never wake themselves.
		prefabs = new GameObject("RoundTestsPrefabs");
		prefabs.SetActive(false);
	}

	public void Dispose()
	{
		// Without a built scene no round windows were opened, so only the shared state below is
		// restored.
		if (game != null)
		{
			// The windows the round opened: the card select and the queued pause popup.
			NGUITools.SetActive(ConnectionlessPopupManager.GetWindow<CardSelectNewGame>().gameObject, false);
			GameObject pause = ConnectionlessPopupManager.GetWindow<PausePopup>().gameObject;
			AbstractWindowsManager.Instance.RemoveWindowFromQueue(pause);
			NGUITools.SetActive(pause, false);
		}
		UnityEngine.Object.DestroyImmediate(holder);
		UnityEngine.Object.DestroyImmediate(prefabs);
		if (layouts != null) UnityEngine.Object.DestroyImmediate(layouts);
		// Clearing the resume flag and saving means a round a test paused is not resumed by a
		// later test.
		App.SavedGame.MustResume = false;
		App.SavedGame.SaveState();
		foreach (KeyValuePair<string, int> pref in prefs)
			if (pref.Value == -1) PlayerPrefs.DeleteKey(pref.Key); else PlayerPrefs.SetInt(pref.Key, pref.Value);
		LocationsController.currentLocation = location;
		App.Player.AddCredits(credits - App.Player.credits, false);
		pririto.bingo.BingoGame current = BingoApp.Data.GetCurrentGame();
		current.LocationIndex = currentGame[0];
		current.CardCost = currentGame[1];
		current.PlayingCards = currentGame[2];
		current.HiddenCards = currentGame[3];
		// Every test ends with florida as the current room, whatever room it built.
		GameRoom.SetCurrentGame(LocationsManager.Instance.getLocationDef("florida"));
	}

	/// <summary>
	/// Objects default to holder, so destroying holder in Dispose or between scenes removes
	/// everything made this way.
	/// </summary>
	internal GameObject Child(string name, GameObject parent = null)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = (parent ?? holder).transform;
		return child;
	}

	/// <summary>
	/// Names run from name0 to name(count-1), e.g. BoardContainer0 to BoardContainer3 for a count
	/// of 4.
	/// </summary>
	GameObject[] Children(string name, int count)
	{
		return Enumerable.Range(0, count).Select(i => Child(name + i)).ToArray();
	}

	/// <summary>An inactive object carrying T in its plainest form (as a prefab without content: empty arrays and
	/// lists, a plain object for each engine or NGUI reference), so its fields can be set before it wakes.</summary>
	internal T Part<T>(string name, GameObject parent = null) where T : Component
	{
		GameObject go = Child(name, parent);
		go.SetActive(false);
		T part = go.AddComponent<T>();
		// Walks from T up to, but not including, MonoBehaviour. DeclaredOnly reads each class's
		// own fields once. T must derive from MonoBehaviour, or the walk runs past object and
		// fails.
		for (Type type = typeof(T); type != typeof(MonoBehaviour); type = type.BaseType)
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				// Only public or [SerializeField] fields are filled, and only if empty. A
				// destroyed Unity object compares equal to null, so it counts as empty too.
				if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.GetValue(part) != null && !(f.GetValue(part) is UnityEngine.Object o && o == null)) continue;
				Type ft = f.FieldType;
				// Arrays become zero-length arrays of the element type, so code that loops over
				// them sees no items.
				if (ft.IsArray) f.SetValue(part, Array.CreateInstance(ft.GetElementType(), 0));
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(part, Activator.CreateInstance(ft));
				else if (ft == typeof(GameObject)) f.SetValue(part, Child(f.Name, go));
				else if (typeof(Component).IsAssignableFrom(ft) && ft.Assembly == typeof(UILabel).Assembly) f.SetValue(part, Child(f.Name, go).AddComponent(ft));
			}
		// Returned inactive; the caller sets fields and activates it, or the loop at the end of
		// BuildGameScene does.
		return part;
	}

	/// <summary>The game scene for the room: Game with its boards' containers and prefab, panels and Balls; started as the scene starts.</summary>
	internal void BuildGameScene(LocationDefinition room)
	{
		// The room, its index and its card cost are written before any part is activated, so the
		// scene starts on this room's data.
		GameRoom.SetCurrentGame(room);
		BingoApp.Data.GetCurrentGame().LocationIndex = LocationsManager.Instance.GetIndexByLocation(room.roomId);
		BingoApp.Data.GetCurrentGame().CardCost = room.cardCost;

		// Part fills Game's empty fields; the lines below replace the ones the scene needs in
		// specific shapes.
		game = Part<Game>("Game");
		game.UIstoBeToggled = new GameObject[0];
		game.sideUIs = Children("SideUI", 2);
		game.tournamentInfoUIs = Children("TournamentInfo", 3);
		// Four containers, one for each board a round can show; AOneCardRoundShowsOneBoard checks
		// indices 0 to 3.
		game.boardContainers = Children("BoardContainer", 4);
		game.arrowBtn = Child("Arrow");
		game.houseSprite = Child("House");
		game.pauseSprite = Child("Pause");
		game.bingoHeaderBINGO = Child("HeaderBINGO");
		game.bingoHeaderGIFTS = Child("HeaderGIFTS");
		game.roomLabel = Child("RoomLabel").AddComponent<UILabel>();
		game.tourneyPlayersNumLabel = Child("PlayersNum").AddComponent<UILabel>();
		game.loteriaGameUI = Child("LoteriaUI").AddComponent<AvailableBingoGameUI>();
		// The turkey UI goes through Part so its own fields are filled, unlike the loteria UI,
		// which is a bare component.
		game.turkeyGameUI = Part<AvailableBingoGameUI>("TurkeyUI");
		HostSetup.Serialize(game, "ballsCalledUI", Children("BallsCalledUI", 2));
		HostSetup.Serialize(game, "calledTablePos", new Vector3[2]);
		// Each board kind gets its own freshly built prefab pair under prefabs.
		HostSetup.Serialize(game, "boardPrefabs", BoardPrefab());
		HostSetup.Serialize(game, "boardTowerFallPrefabs", BoardPrefab());
		HostSetup.Serialize(game, "boardWaterWellPrefabs", BoardPrefab());
		HostSetup.Serialize(game, "boardTurkeyPrefabs", BoardPrefab());

		MegaCardsGameUI megaCards = Part<MegaCardsGameUI>("MegaCardsGameUI");
		HostSetup.Serialize(megaCards, "bingosLabel", megaCards.gameObject.AddComponent<UILabel>());
		HostSetup.Serialize(megaCards, "megaCardsGameWheels", new MegaCardsGameWheel[0]);
		game.megaCardsGameUI = megaCards;

		Balls balls = Part<Balls>("Balls");
		balls.bingoBallsObj = Child("BingoBalls");
		balls.ballsLeftGroup = Child("BallsLeft");
		balls.goodLuckLabel = Child("GoodLuck");
		// One called table, paired with the two calledTablePos entries and two ballsCalledUI
		// objects set above.
		HostSetup.Serialize(balls, "sceneCalledTable", new Called[] { Child("Called").AddComponent<Called>() });
		game.balls = balls;

		CardSelector cardSelector = Part<CardSelector>("CardSelector");
		cardSelector.gameController = game;
		cardSelector.cardButtonsLandscape = new[] { Child("CardButton") };
		cardSelector.cardButtonsLandscape[0].AddComponent<UICheckbox>();
		cardSelector.cardPosFrom = new Vector3[4];
		// arrowTweenAlpha is the child object Part made for that field; it gets a UISprite here.
		cardSelector.arrowTweenAlpha.gameObject.AddComponent<UISprite>();
		layouts = Part<UISavedLayoutsManager>("Layouts").gameObject;   // it leaves the scene's holder on waking
		// These parts are not referenced again here; they exist so the scene's objects can find
		// them when it starts.
		Part<Powerup>("Powerup");
		Part<TutorialHandler>("Tutorial");
		Part<VFX_Manager>("VFX");
		Part<SoundManagerLocal>("Sounds");
		Part<BingoCardBackgroundController>("CardBackgrounds");
		TournamentUI tournamentUI = Part<TournamentUI>("TournamentUI");
		tournamentUI.tournamentPlayers = new[] { Part<TournamentPlayer>("Rank0"), Part<TournamentPlayer>("Rank1"), Part<TournamentPlayer>("Rank2") };
		game.tournamentUI = tournamentUI;

		// Activating holder's direct children wakes every part built above, with the fields
		// already set. Objects under prefabs stay asleep because their root is inactive.
		foreach (Transform t in holder.transform)
			t.gameObject.SetActive(true);
		Engine.Step(); // the scene objects start
	}

	/// <summary>The lobby's LocationsController, with the scene transition it starts rounds through, on florida's tile.</summary>
	LocationsController Lobby()
	{
		LocationsController lobby = Part<LocationsController>("LocationsController");
		SceneTransitionManager transitions = Part<SceneTransitionManager>("SceneTransitions");
		// The transition window is built under prefabs, so it stays inactive, as a prefab would.
		HostSetup.Serialize(transitions, "TransitionScreenPrefab", Part<TransitionWindow>("TransitionWindow", prefabs).gameObject);
		lobby.gameObject.SetActive(true);
		transitions.gameObject.SetActive(true);
		// Set after the lobby wakes, so the tile in use is florida's whatever location was current
		// before.
		LocationsController.currentLocation = LocationsManager.Instance.getLocationDef("florida");
		return lobby;
	}

	/// <summary>A board prefab: Board with its square prefab.</summary>
	GameObject BoardPrefab()
	{
		// Each call makes a new Board and square pair. Activating them only sets their own flag,
		// because the inactive prefabs root keeps them asleep.
		Board board = Part<Board>("BoardPrefab", prefabs);
		BoardBox box = Part<BoardBox>("BoardBoxPrefab", prefabs);
		box.BG.AddComponent<UISprite>();
		box.gameObject.SetActive(true);
		board.bingoCardSquarePrefab = box.gameObject;
		board.gameObject.SetActive(true);
		return board.gameObject;
	}

	[Fact]
	public void AOneCardRoundShowsOneBoard()
	{
		BuildGameScene(LocationsManager.Instance.getLocationDef("florida"));
		// Setting credits to exactly 100 makes the cost readable: one florida card at 1 credit
		// leaves 99.
		App.Player.AddCredits(100 - App.Player.credits, false);
		CardSelectAlternateNewGame cardSelect = Part<CardSelectAlternateNewGame>("CardSelectAlt");
		cardSelect.titleLabel = cardSelect.gameObject.AddComponent<UILabel>();
		cardSelect.gameObject.SetActive(true);

		cardSelect.PlayOneCard();

		Assert.Equal(99m, App.Player.credits);
		Assert.Equal(1, game.getBoardCount());
		Assert.True(game.boardContainers[0].activeSelf);
		Assert.True(game.getBoardAtIndex(0).gameObject.activeSelf);
		Assert.False(game.getBoardAtIndex(0).isLocked());
		// Boards 1 to 3 stay hidden and locked when only one card is bought.
		for (int i = 1; i < 4; i++)
		{
			Assert.False(game.getBoardAtIndex(i).gameObject.activeSelf);
			Assert.True(game.getBoardAtIndex(i).isLocked());
		}
	}

	[Fact]
	public void AResumedRoundKeepsItsChests()
	{
		BuildGameScene(LocationsManager.Instance.getLocationDef("florida"));
		App.Player.AddCredits(100 - App.Player.credits, false);
		CardSelectAlternateNewGame cardSelect = Part<CardSelectAlternateNewGame>("CardSelectAlt");
		cardSelect.gameObject.SetActive(true);
		// Ten cards split into 4 shown boards and 6 hidden ones, as the checks after resuming
		// confirm.
		cardSelect.PlayTenCards();

		// The balls for a hidden card's two treasure squares.
		HiddenBoard card = game.getHiddenBoards()[0];
		// A card has 25 squares; calling the ball on each treasure square adds to the chest count.
		for (int i = 0; i < 25; i++)
			if (card.getBonuses()[i] == BoardBox.Bonus.TREASURE)
				game.ballCalled(card.getBoxes()[i]);
		int chests = game.numChests;
		Assert.True(chests >= 2);

		// Pausing marks the save to be resumed, which is what the lobby's resume button acts on.
		game.ShowPause();
		Assert.True(App.SavedGame.MustResume);

		// Back in the lobby, the resume window's button; then the game scene again, resuming the save.
		UnityEngine.Object.DestroyImmediate(holder);
		holder = new GameObject("RoundTestsLobby");
		Lobby().resumeGame();
		Assert.Equal(4, BingoApp.Data.GetCurrentGame().PlayingCards);
		Assert.Equal(6, BingoApp.Data.GetCurrentGame().HiddenCards);
		UnityEngine.Object.DestroyImmediate(holder);
		holder = new GameObject("RoundTestsScene");
		BuildGameScene(LocationsManager.Instance.getLocationDef("florida"));

		Assert.False(App.SavedGame.MustResume);
		Assert.Equal(4, game.getBoardCount());
		Assert.Equal(6, game.getNumberOfHiddenBoards());
		// The same squares on the first hidden card show the save kept the card and did not deal a
		// new one.
		Assert.Equal(card.getBoxes(), game.getHiddenBoards()[0].getBoxes());
		Assert.Equal(chests, game.numChests);
		Assert.Equal(chests, game.getBoardInfo()["chests"]);
	}

	[Fact]
	public void TowerFallRivalsStartWithADaubOnEachCardAndThePlayerWithNone()
	{
		LocationDefinition towerFall = LocationsManager.Instance.getLocationDef("towerFall");
		// The fixed seed makes the deal and the rivals' boards the same on every run.
		UnityEngine.Random.seed = 3;
		BuildGameScene(towerFall);
		App.Player.AddCredits(100 - App.Player.credits, false);
		CardSelectAlternateNewGame cardSelect = Part<CardSelectAlternateNewGame>("CardSelectAlt");
		cardSelect.gameObject.SetActive(true);
		cardSelect.PlayFourCards();

		Assert.Equal(60m, App.Player.credits);   // 4 cards at towerFall's 10
		for (int i = 0; i < 4; i++)
			Assert.Equal(0, GameRoom.getTourneyBoard(i).score());

		// After the first ball every rival is ahead of the player, who has daubed nothing yet.
		GameRoom.calledTournamentBall(game.getBoardAtIndex(0).aWinningLine()[0]);
		GameRoom.finishTournament();
		// A finished tournament with the player last puts the player's place equal to the number
		// of players.
		Assert.Equal(GameRoom.tournamentTotalPlayers, GameRoom.playerPlace);
	}

	[Fact]
	public void BuyingTwoCardsAfterTwentyFiveDealsAndChargesTwoCardsWithNoHiddenOnes()
	{
		// The lobby with its data read (florida's card cost of 1), and a Game.
		BingoApp.Data.GetCurrentGame().CardCost = 1;
		Game cardsGame = Part<Game>("Game");
		cardsGame.gameObject.SetActive(true);
		Lobby().OnDataReady();
		App.Player.AddCredits(100 - App.Player.credits, false);

		// 25 cards give 4 playing and 21 hidden ones, at 1 credit each: 100 minus 25 is 75.
		LocationsController.Play(25);
		Assert.Equal(4, BingoApp.Data.GetCurrentGame().PlayingCards);
		Assert.Equal(21, BingoApp.Data.GetCurrentGame().HiddenCards);
		Assert.Equal(75m, App.Player.credits);

		// A second purchase replaces the first: 2 cards, no hidden ones, and 73 credits left.
		LocationsController.Play(2);
		Assert.Equal(2, BingoApp.Data.GetCurrentGame().PlayingCards);
		Assert.Equal(0, BingoApp.Data.GetCurrentGame().HiddenCards);
		Assert.Equal(73m, App.Player.credits);

		// At the x2 mega card setting two cards cost 4: 3 credits are not enough.
		cardsGame.setMegaCardsLevel(1);
		App.Player.AddCredits(3 - App.Player.credits, false);
		// Refused: credits stay at 3 and the out-of-credits window is queued instead, then cleared
		// below.
		LocationsController.Play(2);
		Assert.Equal(3m, App.Player.credits);
		GameObject outOfCredits = ConnectionlessPopupManager.GetWindow<OutOfCreditsWindow>().gameObject;
		Assert.Contains("OutOfCreditsWindow", AbstractWindowsManager.Instance.DebugGetQueuedWindowsList());
		AbstractWindowsManager.Instance.RemoveWindowFromQueue(outOfCredits);
		NGUITools.SetActive(outOfCredits, false);
	}

	[Fact]
	public void ACollectionItemCostsTheRoomsItemPriceAndIsRefusedWithoutTheCoins()
	{
		LocationDefinition florida = LocationsManager.Instance.getLocationDef("florida");
		LocationsController lobby = Lobby();
		CollectionItemButton itemPrefab = Part<CollectionItemButton>("CollectionItem", prefabs);
		itemPrefab.gameObject.SetActive(true);
		lobby.collectionItemPrefab = itemPrefab.gameObject;
		Part<StatisticsController>("Statistics").gameObject.SetActive(true);
		PlayerProperties props = App.Player.Properties;
		decimal coins = props.coins;
		Dictionary<string, int> floridaItems = props.GetItemsByLocation("florida");
		// A copy made before Clear, so the finally block can refill the same dictionary the player
		// properties hold.
		Dictionary<string, int> floridaBefore = new Dictionary<string, int>(floridaItems);
		try
		{
			// With florida's items emptied, the first item is unowned, so it can be bought.
			floridaItems.Clear();
			lobby.populateCollectionsTable(florida);   // the florida tile's collection button
			CollectionItemButton item = lobby.collectionsTable.GetComponentsInChildren<CollectionItemButton>().First();
			Assert.Equal("500", item.costLabel.text);

			props.coins = 499;
			// 499 is one coin short of the 500 price, so the coins and ownership stay unchanged
			// and the tooltip shows.
			item.SendMessage("OnClicked");
			Assert.Equal(499m, props.coins);
			Assert.Equal(0, props.HasCollectionItem(florida.collectionItems[0]));
			Assert.True(item.toolTip.activeSelf);

			props.coins = 1200;
			item.SendMessage("OnClicked");
			// A purchase with 1200 coins takes the 500 price, leaving 700, and the item becomes
			// owned.
			Assert.Equal(700m, props.coins);
			Assert.Equal(1, props.HasCollectionItem(florida.collectionItems[0]));
		}
		finally
		{
			props.coins = coins;
			floridaItems.Clear();
			foreach (KeyValuePair<string, int> pair in floridaBefore)
				floridaItems.Add(pair.Key, pair.Value);
		}
	}
}
