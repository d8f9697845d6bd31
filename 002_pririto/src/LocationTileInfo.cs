/*
 * Fills one NGUI room tile in a location carousel with its name, flag, lock overlay and progress
 * counters for collection items, postcards and mega cards, and starts a bingo game from it.
 * setupTile is the entry point: it stores the room definition and carousels, runs
 * RefreshLockedState, then counts progress per room type, sets the completion flags, and picks UI
 * groups, label colours and flag atlas. RefreshLockedState derives download, level and date locks,
 * and startGame refuses to start while any of them is set or the tile was dragged. Update counts
 * down a game event's timer and marks the event ended. UpdateInfo and the collection-bought
 * notification re-run parts of this setup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocationTileInfo : MonoBehaviour
{
	public UILabel locationLabel;

	[SerializeField]
	private UISprite flagSprite;

	[SerializeField]
	private UIAtlas[] normalRoomsAtlases;

	[SerializeField]
	private UIAtlas specialRoomsAtlas;

	[SerializeField]
	private UILabel creditRewardLabel;

	[SerializeField]
	private GameObject levelLock;

	public GameObject playButton;

	[SerializeField]
	private UILabel levelLockLabel;

	[SerializeField]
	private UILabel postCardsLabel;

	[SerializeField]
	private UILabel collectionLabel;

	[SerializeField]
	private UILabel megaCardsLabel;

	[SerializeField]
	private GameObject postCardsTick;

	[SerializeField]
	private GameObject collectionTick;

	[SerializeField]
	private GameObject megaCardsTick;

	[SerializeField]
	private UILabel collectionSpecialLabel;

	[SerializeField]
	private GameObject collectionSpecialTick;

	[SerializeField]
	private GameObject collectionSpecialGroup;

	[SerializeField]
	private GameObject blackOverlay;

	[SerializeField]
	private GameObject completedBanner;

	[SerializeField]
	private GameObject newRoomUnlocked;

	[SerializeField]
	private GameObject classicRoomGroup;

	[SerializeField]
	private GameObject classicBGGroup;

	[SerializeField]
	private GameObject blackoutRoomGroup;

	[SerializeField]
	private GameObject specialRoomGroup;

	[SerializeField]
	private GameObject mainUIGroup;

	[SerializeField]
	private GameObject eventUIGroup;

	[SerializeField]
	private UILabel eventTimeLabel;

	[SerializeField]
	private Color locationLabelColor;

	[SerializeField]
	private Color locationLabelColorSpecial;

	[SerializeField]
	private Color locationLabelOutlineColor;

	[SerializeField]
	private Color locationLabelOutlineColorSpecial;

	[SerializeField]
	private Color locationLabelColorEvent;

	[SerializeField]
	private Color locationLabelOutlineColorEvent;

	[SerializeField]
	private Color locationLabelOutlineColorBirthdayEvent;

	[SerializeField]
	private Color locationLabelColorTowerFall;

	[SerializeField]
	private Color locationLabelOutlineColorTowerFall;

	[SerializeField]
	private Color locationLabelOutlineColorWaterWell;

	[SerializeField]
	private LocationTileDetectDrag[] detectDragAreas;

	/// <summary>
	/// Download, level and date locks are set only by RefreshLockedState and read by startGame,
	/// which refuses to start while any of them is true.
	/// </summary>
	private bool lockedByDownload;

	private bool lockedByLevel;

	private bool lockedByDate;

	private DateTime unlockDate;

	private LocationDefinition _locationDetails;

	private int _locationIndex = 0;

	private MenuCarousel menuCarousel;

	private SpecialRoomCarousel specialRoomCarousel;

	private int levelToUnlocked;

	/// <summary>
	/// Assigned only for event rooms when a GameEventsManager exists; while it stays null, Update
	/// shows no countdown.
	/// </summary>
	private GameEvent gameEventShown;

	/// <summary>
	/// Reset by each setupTile call and set by Update once the event's end time has passed;
	/// startGame then refuses to start.
	/// </summary>
	private bool eventEnded;

	/// <summary>
	/// The three completion flags are only ever set to true in this class, and setupTile never
	/// clears them, so once set they stay set for this component.
	/// </summary>
	private bool postCardsCompleted;

	private bool collectionCompleted;

	private bool megaCardsCompleted;

	public string LocationName
	{
		get
		{
			return _locationDetails.roomId;
		}
	}

	public LocationDefinition LocationDef
	{
		get
		{
			return _locationDetails;
		}
	}

	/// <summary>
	/// The observer name matches the private onCollectionBought method below, which refreshes the
	/// collection counter after a purchase.
	/// </summary>
	public void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "onCollectionBought");
		PlayerProgress.init();
	}

	public int LocationIndex
	{
		get
		{
			return _locationIndex;
		}
		set
		{
			_locationIndex = value;
		}
	}

	/// <summary>
	/// Rebuilds every part of the tile from the definition; UpdateInfo calls it again with the
	/// stored arguments.
	/// </summary>
	public void setupTile(LocationDefinition locDefinition, MenuCarousel mCarousel, SpecialRoomCarousel sCarousel)
	{
		eventEnded = false;
		menuCarousel = mCarousel;
		specialRoomCarousel = sCarousel;
		// Only one carousel is passed to the drag areas; a special-room carousel takes precedence
		// over the menu carousel.
		if (specialRoomCarousel != null)
		{
			for (int i = 0; i < detectDragAreas.Length; i++)
			{
				detectDragAreas[i].specialRoomCarousel = specialRoomCarousel;
			}
		}
		else
		{
			for (int j = 0; j < detectDragAreas.Length; j++)
			{
				detectDragAreas[j].menuCarousel = menuCarousel;
			}
		}
		_locationDetails = locDefinition;
		string roomId = _locationDetails.roomId;
		locationLabel.text = Localization.Localize(roomId);
		creditRewardLabel.text = _locationDetails.cardCost.ToString();
		// Runs before the completion flags below are recalculated, so its completion branches see
		// the flags as an earlier setupTile call left them.
		RefreshLockedState();
		if (roomId == "petsRock")
		{
			GameRoom.PetsRock.init();
			Dictionary<string, int> itemsByLocation = App.Player.Properties.GetItemsByLocation(GameRoom.PetsRock.COLLECTION_NAME);
			int collectedCount = 0;
			foreach (KeyValuePair<string, int> item in itemsByLocation)
			{
				if (item.Value > 0)
				{
					// Each item counts at most RoomLevel+1 copies. Example: RoomLevel 1 with owned
					// counts 3, 1 and 0 gives 2 + 1 = 3 against a target of 24, shown as "3/24".
					collectedCount += ((item.Value <= GameRoom.PetsRock.RoomLevel + 1) ? item.Value : (GameRoom.PetsRock.RoomLevel + 1));
				}
			}
			int targetCount = 12 * (GameRoom.PetsRock.RoomLevel + 1);
			// At RoomLevel 3 or higher, or once the target is reached, the counters become ticks
			// and all three completion flags are set.
			if (GameRoom.PetsRock.RoomLevel < 3 && collectedCount < targetCount)
			{
				collectionSpecialLabel.text = collectedCount.ToString() + "/" + targetCount.ToString();
			}
			else
			{
				collectionLabel.gameObject.SetActive(false);
				collectionTick.SetActive(true);
				collectionSpecialLabel.gameObject.SetActive(false);
				collectionSpecialTick.SetActive(true);
				megaCardsCompleted = true;
				postCardsCompleted = true;
				collectionCompleted = true;
			}
		}
		else if (roomId == "highStakes")
		{
			GameRoom.HighStakes.init();
			Dictionary<string, int> itemsByLocation = App.Player.Properties.GetItemsByLocation(GameRoom.HighStakes.COLLECTION_NAME);
			int collectedCount = 0;
			foreach (KeyValuePair<string, int> item in itemsByLocation)
			{
				if (item.Value > 0)
				{
					// Same tiered count as petsRock, but keyed on CollectionLevel instead of
					// RoomLevel.
					collectedCount += ((item.Value <= GameRoom.HighStakes.CollectionLevel + 1) ? item.Value : (GameRoom.HighStakes.CollectionLevel + 1));
				}
			}
			int targetCount = 12 * (GameRoom.HighStakes.CollectionLevel + 1);
			if (GameRoom.HighStakes.CollectionLevel < 3 && collectedCount < targetCount)
			{
				collectionSpecialLabel.text = collectedCount.ToString() + "/" + targetCount.ToString();
			}
			else
			{
				collectionLabel.gameObject.SetActive(false);
				collectionTick.SetActive(true);
				collectionSpecialLabel.gameObject.SetActive(false);
				collectionSpecialTick.SetActive(true);
				megaCardsCompleted = true;
				postCardsCompleted = true;
				collectionCompleted = true;
			}
		}
		else if (roomId == "tournament")
		{
			// Tournament only hides the special collection group; no counters or completion flags
			// change for it.
			collectionSpecialGroup.SetActive(false);
		}
		else
		{
			List<string> collectionItems = _locationDetails.collectionItems;
			int collectedCount = 0;
			// At or above the room's collectionMaxTier, the collection is treated as finished
			// whatever the item counts are.
			bool atTopTier = App.Player.Properties.GetRankByLocation(roomId) >= _locationDetails.collectionMaxTier;
			foreach (string item in collectionItems)
			{
				// Below the top tier, towerFall, waterWell and loteria count each item's owned
				// copies, capped by the per-rank Economy value. Example: cap 3 and 5 owned add 3.
				// Every other room adds 1 per item owned at least once.
				if (roomId == "towerFall" && !atTopTier)
				{
					collectedCount += ((App.Player.Properties.HasCollectionItem(item) >= Economy.collectionTowerFall[App.Player.Properties.GetRankByLocation("towerFall")]) ? Economy.collectionTowerFall[App.Player.Properties.GetRankByLocation("towerFall")] : App.Player.Properties.HasCollectionItem(item));
				}
				else if (roomId == "waterWell" && !atTopTier)
				{
					collectedCount += ((App.Player.Properties.HasCollectionItem(item) >= Economy.collectionWaterWell[App.Player.Properties.GetRankByLocation("waterWell")]) ? Economy.collectionWaterWell[App.Player.Properties.GetRankByLocation("waterWell")] : App.Player.Properties.HasCollectionItem(item));
				}
				else if (roomId == "loteria" && !atTopTier)
				{
					collectedCount += ((App.Player.Properties.HasCollectionItem(item) >= Economy.collectionLoteria[App.Player.Properties.GetRankByLocation("loteria")]) ? Economy.collectionLoteria[App.Player.Properties.GetRankByLocation("loteria")] : App.Player.Properties.HasCollectionItem(item));
				}
				else if (App.Player.Properties.HasCollectionItem(item) > 0)
				{
					collectedCount++;
				}
			}
			// The counter also requires the rank to index inside collectionTierRewards; otherwise
			// the collection shows as completed.
			if (!atTopTier && App.Player.Properties.GetRankByLocation(roomId) < Economy.collectionTierRewards.Length)
			{
				if (roomId == "towerFall")
				{
					// The target is the item count times the per-rank cap. Example: 10 items with
					// cap 2 and 7 collected show "7/20".
					collectionSpecialLabel.text = collectedCount + "/" + BingoApp.Data.getTotalItemsByLocation("towerFall") * Economy.collectionTowerFall[App.Player.Properties.GetRankByLocation("towerFall")];
				}
				else if (roomId == "waterWell")
				{
					// Shown as a floored percentage of item count times the per-rank requirement,
					// so it tops out at 100%.
					collectionSpecialLabel.text = Math.Floor((double)collectedCount / ((double)BingoApp.Data.getTotalItemsByLocation("waterWell") * (double)Economy.collectionWaterWell[App.Player.Properties.GetRankByLocation("waterWell")]) * 100.0).ToString() + "%";
				}
				else if (roomId == "loteria")
				{
					collectionSpecialLabel.text = collectedCount + "/" + BingoApp.Data.getTotalItemsByLocation("loteria") * Economy.collectionLoteria[App.Player.Properties.GetRankByLocation("loteria")];
				}
				else
				{
					// Ordinary rooms use collectionLabel rather than collectionSpecialLabel, with
					// a target of one copy per item.
					collectionLabel.text = collectedCount + "/" + BingoApp.Data.getTotalItemsByLocation(roomId);
				}
			}
			else
			{
				collectionLabel.gameObject.SetActive(false);
				collectionTick.SetActive(true);
				collectionSpecialLabel.gameObject.SetActive(false);
				collectionSpecialTick.SetActive(true);
				collectionCompleted = true;
			}
			// Postcard and mega-card progress exists only for classic rooms; special and event
			// rooms mark both as completed so that only the collection decides the banner.
			if (!_locationDetails.isSpecialRoom && !_locationDetails.isGameEvent)
			{
				if (!PlayerProgress.getLocationProgress(roomId).IsComplete)
				{
					postCardsLabel.text = string.Format("{0}/{1}", PlayerProgress.getLocationProgress(roomId).getNumCompleted().ToString(), PlayerProgress.getLocationProgress(roomId).locationRewards.Count.ToString());
				}
				else
				{
					postCardsLabel.gameObject.SetActive(false);
					postCardsTick.SetActive(true);
					postCardsCompleted = true;
				}
				List<string> megaCardsByLocation = MonoSingletonSelfGenerating<LocationsManager>.Instance.GetMegaCardsByLocation(roomId);
				int ownedCount = 0;
				// The mega-card counter stays visible until the rank reaches megaCardsMaxTier,
				// even when every card is owned.
				bool atTopMegaCardsTier = App.Player.Properties.GetRankMCByLocation(roomId) >= _locationDetails.megaCardsMaxTier;
				foreach (string megaCard in megaCardsByLocation)
				{
					if (App.Player.Properties.HasMegaCard(megaCard) > 0)
					{
						ownedCount++;
					}
				}
				if (!atTopMegaCardsTier)
				{
					megaCardsLabel.text = $"{ownedCount}/{megaCardsByLocation.Count}";
				}
				else
				{
					NGUITools.SetActive(megaCardsLabel.gameObject, false);
					NGUITools.SetActive(megaCardsTick, true);
					megaCardsCompleted = true;
				}
			}
			else
			{
				postCardsCompleted = true;
				megaCardsCompleted = true;
			}
			// Exactly one background group is active, chosen by the blackout flag.
			NGUITools.SetActive(classicBGGroup, !_locationDetails.isClassicBlackoutRoom);
			NGUITools.SetActive(blackoutRoomGroup, _locationDetails.isClassicBlackoutRoom);
		}
		// Event rooms never get the completed banner, even with all three flags set.
		if (collectionCompleted && postCardsCompleted && megaCardsCompleted && !_locationDetails.isGameEvent)
		{
			completedBanner.SetActive(true);
			playButton.SetActive(false);
		}
		bool isClassicRoom = !_locationDetails.isSpecialRoom && !_locationDetails.isGameEvent;
		if (_locationDetails.isGameEvent)
		{
			mainUIGroup.SetActive(false);
			eventUIGroup.SetActive(true);
		}
		else
		{
			eventUIGroup.SetActive(false);
			mainUIGroup.SetActive(true);
			classicRoomGroup.SetActive(isClassicRoom);
			specialRoomGroup.SetActive(!isClassicRoom);
		}
		// Default colours are set first and later branches overwrite them, so event, towerFall and
		// waterWell/loteria colours win over the classic or special colours.
		locationLabel.color = (isClassicRoom ? locationLabelColor : locationLabelColorSpecial);
		locationLabel.effectColor = (isClassicRoom ? locationLabelOutlineColor : locationLabelOutlineColorSpecial);
		if (_locationDetails.isGameEvent && MonoSingleton<GameEventsManager>.Instance != null)
		{
			locationLabel.color = locationLabelColorEvent;
			locationLabel.effectColor = ((roomId == "birthdayEvent") ? locationLabelOutlineColorBirthdayEvent : locationLabelOutlineColorEvent);
			gameEventShown = MonoSingleton<GameEventsManager>.Instance.getEvent(_locationDetails.gameEventType);
		}
		if (roomId == "towerFall")
		{
			locationLabel.color = locationLabelColorTowerFall;
			locationLabel.effectColor = locationLabelOutlineColorTowerFall;
		}
		else if (roomId == "waterWell" || roomId == "loteria")
		{
			// waterWell and loteria share the towerFall fill colour but use their own outline
			// colour.
			locationLabel.color = locationLabelColorTowerFall;
			locationLabel.effectColor = locationLabelOutlineColorWaterWell;
		}
		string name = $"flag_{roomId}";
		// Classic room flags may be in any of several atlases. The loop stops at the first atlas
		// that holds "flag_<roomId>"; if none holds it, the last atlas checked stays assigned, and
		// an empty array leaves the atlas null.
		if (isClassicRoom)
		{
			UIAtlas atlas = null;
			for (int i = 0; i < normalRoomsAtlases.Length; i++)
			{
				atlas = normalRoomsAtlases[i];
				if (atlas.GetSprite(name) != null)
				{
					break;
				}
			}
			flagSprite.atlas = atlas;
		}
		else
		{
			flagSprite.atlas = specialRoomsAtlas;
		}
		flagSprite.spriteName = name;
		// The new-room badge stays hidden while the room's assets are not downloaded.
		if (App.Player.Properties.GetNewRoom(roomId) > 0 && !lockedByDownload)
		{
			newRoomUnlocked.SetActive(true);
		}
		else
		{
			newRoomUnlocked.SetActive(false);
		}
	}

	/// <summary>
	/// Always centres the label at a fixed local position; a width of 210 is used for the download
	/// and date messages and 150 for the level message.
	/// </summary>
	private void FixLockLabel(bool center)
	{
		levelLockLabel.pivot = UIWidget.Pivot.Center;
		levelLockLabel.transform.localPosition = new Vector3(0f, 0f, -10f);
		if (center)
		{
			levelLockLabel.lineWidth = 210;
		}
		else
		{
			levelLockLabel.lineWidth = 150;
		}
	}

	/// <summary>
	/// Does nothing before the first setupTile call, since there is no definition yet.
	/// </summary>
	public void UpdateInfo()
	{
		if (_locationDetails != null)
		{
			setupTile(_locationDetails, menuCarousel, specialRoomCarousel);
		}
	}

	/// <summary>
	/// Posts UpdatePlayerStats, then recounts the collection. For petsRock and highStakes it counts
	/// each owned item once against a fixed 12, without the level-based cap and target that
	/// setupTile uses.
	/// </summary>
	private void onCollectionBought()
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		if (_locationDetails.roomId == "petsRock")
		{
			Dictionary<string, int> itemsByLocation = App.Player.Properties.GetItemsByLocation(GameRoom.PetsRock.COLLECTION_NAME);
			int ownedCount = 0;
			foreach (KeyValuePair<string, int> item in itemsByLocation)
			{
				if (item.Value > 0)
				{
					ownedCount++;
				}
			}
			int targetCount = 12;
			collectionSpecialLabel.text = ownedCount.ToString() + "/" + targetCount.ToString();
		}
		else if (_locationDetails.roomId == "highStakes")
		{
			Dictionary<string, int> itemsByLocation = App.Player.Properties.GetItemsByLocation(GameRoom.HighStakes.COLLECTION_NAME);
			int ownedCount = 0;
			foreach (KeyValuePair<string, int> item in itemsByLocation)
			{
				if (item.Value > 0)
				{
					ownedCount++;
				}
			}
			int targetCount = 12;
			collectionSpecialLabel.text = ownedCount.ToString() + "/" + targetCount.ToString();
		}
		else
		{
			// Other rooms take both numbers from BingoApp.Data instead of recounting items here.
			collectionLabel.text = $"{BingoApp.Data.getItemsCollectedByLocation(_locationDetails.roomId)}/{BingoApp.Data.getTotalItemsByLocation(_locationDetails.roomId)}";
		}
	}

	public void openCollectionItems()
	{
		LocationsController.Instance.populateCollectionsTable(_locationDetails);
	}

	public void startGame()
	{
		// A press counts as a tap only when the drag stays within the accidental threshold,
		// compared in squared form. Example: a threshold of 10 allows a squared drag of up to 100.
		if (detectDragAreas[0].draggedAmountSincePressed.sqrMagnitude > Mathf.Pow(detectDragAreas[0].accidentalDragMagnitude, 2f))
		{
			return;
		}
		if (lockedByDownload || lockedByDate || eventEnded)
		{
			return;
		}
		if (lockedByLevel)
		{
			return;
		}
		// With a special-room carousel (and a non-null DataHandler) that carousel must not be
		// spinning; otherwise the menu carousel must not be. lockedByLevel is always false at this
		// point.
		if ((!lockedByLevel && App.DataHandler != null && specialRoomCarousel != null) ? (!specialRoomCarousel.spinning) : (!menuCarousel.spinning))
		{
			if (MonoSingleton<SoundManagerLocal>.Instance != null)
			{
				MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.ENTER_ROOM);
			}
			// Copies the room's settings into the current game: one card, Bingo mode, and the
			// costs, prices and tier limits. PlayRegular then starts the game from this state.
			LocationsController.currentLocation = _locationDetails;
			BingoApp.Data.GetCurrentGame().LocationIndex = _locationIndex;
			BingoApp.Data.GetCurrentGame().PlayingCards = 1;
			BingoApp.Data.GetCurrentGame().CardCost = _locationDetails.cardCost;
			BingoApp.Data.GetCurrentGame().CoinSquareLow = _locationDetails.coinsSquareLow;
			BingoApp.Data.GetCurrentGame().CoinSquareHigh = _locationDetails.coinsSquareHigh;
			BingoApp.Data.GetCurrentGame().CreditChest = _locationDetails.creditsChest;
			BingoApp.Data.GetCurrentGame().CurrentMode = pririto.bingo.BingoGame.GameModes.Bingo;
			BingoApp.Data.GetCurrentGame().CollectionItemPrice = _locationDetails.collectionItemPrice;
			BingoApp.Data.GetCurrentGame().CollectionMaxTier = _locationDetails.collectionMaxTier;
			BingoApp.Data.GetCurrentGame().MegaCardsMaxTier = _locationDetails.megaCardsMaxTier;
			BingoApp.Data.GetCurrentGame().GameEventType = _locationDetails.gameEventType;
			LocationsController.Instance.PlayRegular();
			if (MonoSingleton<CarouselRoom>.Instance != null)
			{
				MonoSingleton<CarouselRoom>.Instance.SaveCurrentRoom();
			}
		}
	}

	public void RefreshLockedState()
	{
		// The play button is first shown, then hidden again by whichever lock branch applies.
		if ((bool)playButton)
		{
			NGUITools.SetActive(playButton, true);
		}
		lockedByDownload = !LocationAssetManager.IsDownloaded(_locationDetails.roomId);
		lockedByLevel = (App.Player.level < _locationDetails.unlockLevel);
		// An active room-unlock timed sale lifts only the level lock.
		if (TimedSalesHandler.Instance != null && TimedSalesHandler.Instance.IsTimedSaleActive(SaleType.TimedSale3_UnlockRooms))
		{
			lockedByLevel = false;
		}
		// An empty unlockDate means no date lock; otherwise the date is parsed with the invariant
		// culture and compared with DateTimeCheat.Now.
		lockedByDate = (_locationDetails.unlockDate != string.Empty && DateTime.Parse(_locationDetails.unlockDate, System.Globalization.CultureInfo.InvariantCulture) > DateTimeCheat.Now);
		levelToUnlocked = _locationDetails.unlockLevel;
		// A temporary unlock scene clears the date and level locks but not the download lock.
		if (ShowSceneManager.IsTemporaryUnlockScene(_locationDetails.roomId))
		{
			lockedByDate = false;
			lockedByLevel = false;
			levelToUnlocked = 0;
		}
		// Locks are checked in priority order: download, then date, then level. Only the first
		// matching lock message is shown.
		if (lockedByDownload)
		{
			NGUITools.SetActive(playButton, false);
			NGUITools.SetActive(levelLock, true);
			levelLockLabel.text = Localization.Localize("location_coming_soon_downloading", "COMING SOON!\n(Downloading)");
			FixLockLabel(center: true);
			NGUITools.SetActive(blackOverlay, true);
		}
		else if (lockedByDate)
		{
			NGUITools.SetActive(playButton, false);
			NGUITools.SetActive(levelLock, true);
			levelLockLabel.text = string.Format(Localization.Localize("location_coming_soon"), DateTime.Parse(_locationDetails.unlockDate, System.Globalization.CultureInfo.InvariantCulture).ToShortDateString());
			FixLockLabel(center: true);
			NGUITools.SetActive(blackOverlay, true);
		}
		else if (lockedByLevel)
		{
			NGUITools.SetActive(playButton, false);
			NGUITools.SetActive(levelLock, true);
			levelLockLabel.text = string.Format(Localization.Localize("collection_item_level_lock"), _locationDetails.unlockLevel);
			FixLockLabel(center: false);
			NGUITools.SetActive(blackOverlay, true);
		}
		else if (collectionCompleted && postCardsCompleted && !_locationDetails.isGameEvent)
		{
			NGUITools.SetActive(levelLock, false);
			NGUITools.SetActive(blackOverlay, false);
		}
		else if (collectionCompleted && postCardsCompleted && megaCardsCompleted && !_locationDetails.isGameEvent)
		{
			completedBanner.SetActive(true);
			playButton.SetActive(false);
		}
		else
		{
			if ((bool)playButton)
			{
				NGUITools.SetActive(playButton, true);
			}
			if ((bool)levelLock)
			{
				NGUITools.SetActive(levelLock, false);
			}
			if ((bool)blackOverlay)
			{
				NGUITools.SetActive(blackOverlay, false);
			}
		}
	}

	private void Update()
	{
		// Runs only while the timer label is visible in the hierarchy. After the event ends the
		// label keeps its ended text and is no longer updated.
		if (eventTimeLabel.gameObject.activeInHierarchy && gameEventShown != null && !eventEnded)
		{
			TimeSpan timeLeft = gameEventShown.timeEnd - DateTimeCheat.Now;
			if (timeLeft >= TimeSpan.Zero)
			{
				// Hours are total hours, so the value can go past 24. Example: 26 h 5 m 3 s shows
				// "26:05:03".
				eventTimeLabel.text = Math.Truncate(timeLeft.TotalHours).ToString("#00") + ":" + timeLeft.Minutes.ToString("00") + ":" + timeLeft.Seconds.ToString("00");
			}
			else
			{
				// Hiding the play button and setting eventEnded both stop the player from entering
				// the finished event.
				eventEnded = true;
				NGUITools.SetActive(playButton, false);
				eventTimeLabel.text = Localization.Localize("event_timer_ended", "Event Ended");
			}
		}
	}
}
