// Covers the timed events' rooms in the lobby: downloaded from the content server, announced one by one, entered from their tile; the lobby carousel's scroll arrows.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("game")]
public class EventRoomsTests : IDisposable
{
	readonly BootedGame game;
	readonly GameObject[] firstScene;
	readonly string savedEvents = PlayerPrefs.GetString("game_events", null), savedGame = PlayerPrefs.GetString("current_bingo_game", null);
	readonly string[] rooms = { "multiBingoEvent", "blackoutEvent", "turkeyEvent" };
	readonly int[] newRooms;
	readonly EventsStartPopup popup = ConnectionlessPopupManager.GetWindow<EventsStartPopup>();
	readonly (GameObject[], GameObject[], UILabel[]) prefab;
	GameObject controller, panels;

	public EventRoomsTests(BootedGame game)
	{
		this.game = game;
		firstScene = new[] { LocationsManager.Instance.gameObject, game.App.nguiPool.gameObject };
		newRooms = rooms.Select(App.Player.Properties.GetNewRoom).ToArray();
		prefab = (popup.eventsPopups, popup.playButtons, popup.timerLabels);
		PlayerPrefs.DeleteKey("game_events");   // the shipped events
	}

	static void Keep(GameObject[] objects, bool keep)
	{
		FieldInfo field = typeof(GameObject).GetField("keepOnLoad", BindingFlags.NonPublic | BindingFlags.Instance);
		foreach (GameObject g in objects) field.SetValue(g, keep);
	}

	/// <summary>
	/// The lobby scene, loaded as the game loads it (sparing the booted first scene's objects): the events
	/// controller and manager, the locations controller with its carousels and tile prefab, the scene
	/// transition, and the event start popup's panels, one an event type; started, with its data ready.
	/// </summary>
	LocationTileInfo[] Lobby()
	{
		Keep(firstScene, true);
		Application.LoadLevel("Menu_Scene");
		Engine.Step();
		panels = new GameObject("event-panels");
		popup.eventsPopups = Enumerable.Range(1, 4).Select(i => PerksAndEventsTests.Child<Transform>(panels, "popup" + i).gameObject).ToArray();
		popup.playButtons = Enumerable.Range(1, 4).Select(i => PerksAndEventsTests.Child<Transform>(panels, "play" + i).gameObject).ToArray();
		popup.timerLabels = Enumerable.Range(1, 4).Select(i => PerksAndEventsTests.Child<UILabel>(panels, "timer" + i)).ToArray();
		GameObject lobby = new GameObject("EventRoomsLobby");
		controller = new GameObject("EventsController");
		controller.AddComponent<EventsController>();
		lobby.AddComponent<GameEventsManager>();
		LocationsController locations = DataTests.Instance<LocationsController>(lobby);
		GameObject tile = DataTests.Instance<LocationTileInfo>(lobby).gameObject;
		tile.SetActive(false);
		HostSetup.Serialize(tile.GetComponent<LocationTileInfo>(), "detectDragAreas", new[] { tile.AddComponent<LocationTileDetectDrag>() });
		HostSetup.Serialize(DataTests.Instance<SceneTransitionManager>(lobby), "TransitionScreenPrefab", Resources.Load("TransitionWindow", typeof(GameObject)));
		foreach (MenuCarousel carousel in new[] { locations.carousel, locations.specialRoomCarousel })
		{
			carousel.menuItemPrefab = tile;
			carousel.menuItemRoot = carousel.hingeRoot = carousel.transform;
			carousel.hinge = carousel.gameObject.AddComponent<HingeJoint>();
			carousel.gameObject.AddComponent<Rigidbody>();
			carousel.newRoomsLabel = carousel.gameObject.AddComponent<UILabel>();
			carousel.bgMaskParent = carousel.newRoomsGroup = PerksAndEventsTests.Child<Transform>(carousel.gameObject, "new-rooms").gameObject;
		}
		Engine.Step();
		NotificationCenter.DefaultCenter.PostNotification(null, "OnDataReady");
		BootedGame.RunUntil(() => false, 30);
		return lobby.GetComponentsInChildren<LocationTileInfo>(true).Where(t => t.LocationDef != null).ToArray();
	}

	public void Dispose()
	{
		AbstractWindowsManager.Instance.RemoveFromQueue(popup.gameObject);
		popup.gameObject.SetActive(false);
		(popup.eventsPopups, popup.playButtons, popup.timerLabels) = prefab;
		foreach (string flag in new[] { "created", "check" })
			typeof(EventsController).GetField(flag, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		UnityEngine.Object.DestroyImmediate(controller);
		UnityEngine.Object.DestroyImmediate(panels);
		Application.LoadLevel(0);
		Engine.Step();
		Keep(firstScene, false);
		for (int i = 0; i < rooms.Length; i++) App.Player.Properties.SetNewRoom(rooms[i], newRooms[i]);
		LocationsManager.Instance.resetAndReinitIDs();
		GameRoom.SetCurrentGame(LocationsManager.Instance.getLocationDef("florida"));
		LocationsController.currentLocation = null;
		foreach (string key in new[] { "lastPlayedLocation", "lastPlayedIndex" }) PlayerPrefs.DeleteKey(key);
		foreach ((string key, string value) in new[] { ("current_bingo_game", savedGame), ("game_events", savedEvents) })
			if (value == null) PlayerPrefs.DeleteKey(key); else PlayerPrefs.SetString(key, value);
		HostSetup.Serialize(BingoApp.Data, "currentGame", new pririto.bingo.BingoGame());
	}

	[Fact]
	public void AnEventRoomDownloadsFromTheContentServerAndItsTileEntersIt()
	{
		LocationTileInfo tile = Lobby().Single(t => t.LocationName == "multiBingoEvent");

		Assert.Contains("/bingo/location_packages/v3/multiBingoEvent.unity3d ", game.Server.Requests);
		Assert.True(tile.playButton.activeSelf);
		tile.startGame();
		// The game scene loads with the event room current (its rounds cost the event's tickets).
		Assert.Equal(1, SceneTransitionManager.transitTo);
		Assert.Equal(GameRoom.Room.MultiBingoEvent, GameRoom.room);
		Assert.Equal("multiBingoEvent_location_atlas", LocationAssetManager.CurrentLocationAtlas.replacement.name);
	}

	[Fact]
	public void EachRunningEventIsAnnouncedInTurnThroughThePopupsClose()
	{
		Lobby();
		for (int shown = 0; shown < 3; shown++)
		{
			// The lobby's data refreshes while the popup is up; only its close shows the next event.
			NotificationCenter.DefaultCenter.PostNotification(null, "OnDataReady");
			Assert.Equal(Enumerable.Range(0, 4).Select(i => i == shown), popup.eventsPopups.Select(p => p.activeSelf));
			popup.closePopup();
		}
	}

	[Fact]
	public void ScrollingTheLobbyCarouselLeavesTheFrontTilesShownAndTheBackTilesHidden()
	{
		Lobby();
		MenuCarousel carousel = LocationsController.Instance.carousel;
		// The lobby camera faces the wheel: its hinge, pushed back for the many rooms, centred at z 0.
		carousel.transform.parent.localPosition = -carousel.hingeRoot.localPosition;
		// The room switcher, holding the lobby's carousels, and its scroll-right arrow.
		GameObject switcher = new GameObject("CarouselRoom");
		switcher.SetActive(false);
		CarouselRoom room = switcher.AddComponent<CarouselRoom>();
		HostSetup.Serialize(room, "menuCarousel", carousel);
		HostSetup.Serialize(room, "specialCarousel", LocationsController.Instance.specialRoomCarousel);
		switcher.SetActive(true);
		GameObject arrow = new GameObject("ScrollRightArrow");
		arrow.AddComponent<CarouselArrowButtons>().scrollDirection = CarouselArrowButtons.ScrollDirection.RIGHT;

		// The player taps the scroll-right arrow and the wheel spins on.
		arrow.SendMessage("OnClick");
		Assert.True(BootedGame.RunUntil(() => !carousel.spinning, 60));

		LocationTileInfo[] tiles = carousel.GetComponentsInChildren<LocationTileInfo>(true);
		Assert.Contains(tiles, t => t.transform.position.z < carousel.hideAtZ);
		Assert.Contains(tiles, t => t.transform.position.z >= carousel.hideAtZ);
		Assert.Equal(tiles.Select(t => t.transform.position.z < carousel.hideAtZ), tiles.Select(t => t.gameObject.activeSelf));
	}
}
