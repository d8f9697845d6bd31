// Covers the data the game loads by name: the rooms (lobby tiles and a special room's rules) and the colour theme behind a paid purchase's scratch card.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("game")]
public class DataTests
{
	readonly BootedGame booted;
	public DataTests(BootedGame booted) { this.booted = booted; }

	[Fact]
	public void TheLobbyHasATileForEachShippedRoomAndPetsRockDealsItsOwnCard()
	{
		GameObject lobby = BuildLobby();
		string savedGame = PlayerPrefs.GetString("current_bingo_game", null);
		try
		{
			LocationsManager.Instance.resetAndReinitIDs();
			NotificationCenter.DefaultCenter.PostNotification(null, "OnDataReady");

			LocationTileInfo[] tiles = lobby.GetComponentsInChildren<LocationTileInfo>(true).Where(t => t.LocationDef != null).ToArray();
			Assert.Equal(BingoData.LocationData.Keys.OrderBy(k => k), tiles.Select(t => t.LocationName).OrderBy(k => k));

			// Its play button enters PetsRock, whose rules deal a 4 x 4 card.
			tiles.Single(t => t.LocationName == "petsRock").startGame();
			Assert.Equal(GameRoom.Room.PetsRock, GameRoom.room);
			Assert.Equal(16, new HiddenBoard(0).getBoxes().Length);
		}
		finally
		{
			CloseLobby(lobby, savedGame);
		}
	}

	[Fact]
	public void OnADayFirstDeviceTheLobbyStillHasTheDateLockedRoomsTiles()
	{
		// The player opens the lobby on a device set to a day-first region; tokyo, canada, shanghai and germany ship month-first unlock dates.
		CultureInfo culture = CultureInfo.CurrentCulture;
		GameObject lobby = BuildLobby();
		string savedGame = PlayerPrefs.GetString("current_bingo_game", null);
		try
		{
			CultureInfo.CurrentCulture = new CultureInfo("en-GB");
			LocationsManager.Instance.resetAndReinitIDs();
			NotificationCenter.DefaultCenter.PostNotification(null, "OnDataReady");

			LocationTileInfo[] tiles = lobby.GetComponentsInChildren<LocationTileInfo>(true).Where(t => t.LocationDef != null).ToArray();
			Assert.Equal(BingoData.LocationData.Keys.OrderBy(k => k), tiles.Select(t => t.LocationName).OrderBy(k => k));
			string[] dated = { "tokyo", "canada", "shanghai", "germany" };
			Assert.Subset(LocationsManager.Instance.StandardRoomLocations.Concat(LocationsManager.Instance.SpecialRoomLocations).ToHashSet(), dated.ToHashSet());
			Assert.Subset(tiles.Select(t => t.LocationName).ToHashSet(), dated.ToHashSet());
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
			CloseLobby(lobby, savedGame);
		}
	}

	/// <summary>The lobby scene: the events manager, the locations controller with both carousels, the tile
	/// prefab, and the scene transition.</summary>
	static GameObject BuildLobby()
	{
		GameObject lobby = new GameObject("DataTestsLobby");
		lobby.AddComponent<GameEventsManager>();
		LocationsController controller = Instance<LocationsController>(lobby);
		GameObject tile = Instance<LocationTileInfo>(lobby).gameObject;
		tile.SetActive(false);
		HostSetup.Serialize(tile.GetComponent<LocationTileInfo>(), "detectDragAreas", new[] { tile.AddComponent<LocationTileDetectDrag>() });
		SceneTransitionManager transition = Instance<SceneTransitionManager>(lobby);
		HostSetup.Serialize(transition, "TransitionScreenPrefab", Resources.Load("TransitionWindow", typeof(GameObject)));
		foreach (MenuCarousel carousel in new[] { controller.carousel, controller.specialRoomCarousel })
		{
			carousel.menuItemPrefab = tile;
			carousel.menuItemRoot = carousel.hingeRoot = carousel.transform;
		}
		return lobby;
	}

	/// <summary>Leaves the lobby: the room lists rebuilt, florida the current game, the saved game and last room put back.</summary>
	static void CloseLobby(GameObject lobby, string savedGame)
	{
		UnityEngine.Object.DestroyImmediate(lobby);
		LocationsManager.Instance.resetAndReinitIDs();
		GameRoom.SetCurrentGame(LocationsManager.Instance.getLocationDef("florida"));
		LocationsController.currentLocation = null;
		foreach (string key in new[] { "lastPlayedLocation", "lastPlayedIndex" }) PlayerPrefs.DeleteKey(key);
		if (savedGame == null) PlayerPrefs.DeleteKey("current_bingo_game"); else PlayerPrefs.SetString("current_bingo_game", savedGame);
		HostSetup.Serialize(BingoApp.Data, "currentGame", new pririto.bingo.BingoGame());
	}

	[Fact]
	public void APaidPurchaseShowsTheScratchCardAndCollectingItCreditsItsPrize()
	{
		// The store scene: its controller, view, window queue and stat view, and the scratch card it holds.
		GameObject store = new GameObject("DataTestsStore");
		store.AddComponent<StoreController>();
		store.AddComponent<StoreWindowManager>();
		Instance<StatViewDisplay>(store);
		StoreViewUI view = Instance<StoreViewUI>(store);
		StoreTabs tabs = view.GetComponentsInChildren<StoreTabs>(true)[0];
		tabs.tabContentsRoot = tabs.transform;
		ScratchCard card = Instance<ScratchCard>(store);
		card.prizeGroup = card.animationGroup = Enumerable.Range(0, 5).Select(i => new GameObject("prize" + i)).ToArray();
		view.scratchCard = card;
		Player player = App.Player;
		(float Total, int Purchases) saved = (player.TotalPurchase, player.NumPurchase);
		NativePurchase completed = null;
		Action<NativePurchase> onDone = p => completed = p;
		App.Purchases.addPurchaseListener(onDone, null);
		try
		{
			GooglePurchasesBridge.NextPurchasePays = true;
			Assert.True(App.Purchases.Purchase("bingo_credits1"));
			Assert.True(BootedGame.RunUntil(() => completed != null, 100));
			GooglePurchasesBridge.NextPurchasePays = false;

			// The card is set up with its prize, and its collect button credits it.
			decimal prize = decimal.Parse(card.rewardLabel.text.TrimStart('+').Replace(",", ""));
			Assert.True(prize > 0);
			decimal credits = player.credits;
			card.SendMessage("OnClickScratchButton");
			card.SendMessage("RewardAnimateOut");
			Assert.Equal(credits + prize, player.credits);
		}
		finally
		{
			GooglePurchasesBridge.NextPurchasePays = false;
			App.Purchases.RemovePurchaseListeners(onDone, null);
			UnityEngine.Object.DestroyImmediate(store);
			(player.TotalPurchase, player.NumPurchase) = saved;
			player.SaveState();
		}
	}

	/// <summary>A scene object made from the stand-in prefab of the component, under the given parent.</summary>
	internal static T Instance<T>(GameObject parent) where T : Component
	{
		GameObject go = UnityEngine.Object.Instantiate((GameObject)Resources.Load(typeof(T).Name, typeof(GameObject)));
		go.transform.parent = parent.transform;
		return go.GetComponent<T>();
	}
}
