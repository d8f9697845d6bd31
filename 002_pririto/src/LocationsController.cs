using System;
using System.Collections.Generic;
using UnityEngine;

public class LocationsController : MonoBehaviour
{
    public const string OnResumeClicked = "OnResumeClicked";
    public const string OnAbandonClicked = "OnAbandonClicked";

    public static bool betTipShown = false;

    public GameObject collectionsItemWindow;
    public UITable collectionsTable;
    public GameObject collectionItemPrefab;
    public CollectionsPopup LOMHSCollectionsPopup;
    public UIButton bonusCollect;
    public MenuCarousel carousel;
    public SpecialRoomCarousel specialRoomCarousel;
    public GameObject forfeitGameWindow;
    public GameObject resumeGameWindow;
    public GameObject cardSelectWindow;
    //2146: show number of cards remaining in selectable card window
    public UILabel cardSelectWindowTitle;
    public GameObject betTip;
    //added for Career Events
    public GameObject cardSelectAltWindow;
    public UILabel popupTitle;

    private const string LAST_PLAYED_LOCATION = "lastPlayedLocation";
    private static int lastPlayedLocation = -1;
    private static bool firstSession = true;

    public static LocationDefinition currentLocation;
    static string locationName;
    static int currentIndex;
    bool setLastIndex = false;

    private float collBarMaxWidth = 250.0f;

    List<LocationTileInfo> locationButtons = new List<LocationTileInfo>();

    private bool initialized;

    //Extra cards purchased
    public static int hiddenCards = 0;

    //Card cost
    private static int creditCost;

    private static LocationsController lc;
    public static LocationsController Instance
    {
        get
        {
            if (lc == null)
            {
                lc = (LocationsController)FindObjectOfType(typeof(LocationsController));
            }

            return lc;
        }
    } // Instance

    public void AddLocationTile(LocationTileInfo locButton)
    {
        locationButtons.Add(locButton);
    }

    public void DeleteLocationTiles(bool special = true)
    {
        for (int i = 0; i < locationButtons.Count; i++)
        {
            if ((special && locationButtons[i].LocationDef.isSpecialRoom) || (!special && !locationButtons[i].LocationDef.isSpecialRoom))
            {
                locationButtons.RemoveAt(i);
                i = -1;
            }
        }
    }

    public void UpdateLocationTiles()
    {
        for (int i = 0; i < locationButtons.Count; i++)
        {
            locationButtons[i].UpdateInfo();
        }
    }

    // Use this for initialization
    void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
        NotificationCenter.DefaultCenter.AddObserver(this, "LTORefresh");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnEventsUpdate");
        
        EventExtension.AddGlobalEventListener(this, OnResumeClicked, this.resumeGame);
        EventExtension.AddGlobalEventListener(this, OnAbandonClicked, this.abandonGame);

    }

    void OnDestroy()
    {
        EventExtension.RemoveGlobalEventListener(this, OnResumeClicked, this.resumeGame);
        EventExtension.RemoveGlobalEventListener(this, OnAbandonClicked, this.abandonGame);
    }

    // Use this for initialization
    void Start()
    {
        LocationsManager.Instance.resetAndReinitIDs();
        LoadingDialogPlugin.hide();
        DetermineCurrentLocation();
        OnDataReady();
        CheckDLC();
        CheckLocationsDownload();

        #if !UNITY_EDITOR
        if (ScreenRecognizer.IsTablet)
        {
            UISavedLayoutsManager.currentLayoutDevice = UISavedLayoutDevice.Tablet;
        }
        else
        {
            UISavedLayoutsManager.currentLayoutDevice = UISavedLayoutDevice.Phone;
        }
        #endif
    }

    public void CheckDLC()
	{
        List<string> locationNames = LocationsManager.Instance.GetAllLocationsNames();
		string dlcLevel = "1";
		
		foreach (string loc in locationNames)
		{				
		    if(loc.ToLower().Contains("florida"))
		    {//we don't want to download florida
		        continue;
		    }
			string backgroundName = "bg_" + loc + ".png";		
			string cardName = "card_" + loc;
			
			//CDN - Download
			LoadRemoteResource.Instance.ExecuteRequest(backgroundName, "BGTextures/", dlcLevel);
            LoadRemoteResource.Instance.ExecuteRequest(cardName + "_1.png", "PostcardTextures/", dlcLevel);
            LoadRemoteResource.Instance.ExecuteRequest(cardName + "_2.png", "PostcardTextures/", dlcLevel);
            LoadRemoteResource.Instance.ExecuteRequest(cardName + "_3.png", "PostcardTextures/", dlcLevel);
		}	
	}
	
	public void CheckLocationsDownload()
	{
	    List<string> locationNames = LocationsManager.Instance.GetAllLocationsNames();
        string dlcLevel = "1";

	    foreach (string loc in locationNames)
	    {
	        if (!LocationAssetManager.IsDownloaded(loc))
	        {
                LocationAssetManager.Download(loc);
	        }
	    }
	}

    public void HandleLocationDownloaded(string locationName)
    {
        foreach(LocationTileInfo ltf in locationButtons)
        {
            if(ltf.LocationName == locationName)
            {
                ltf.RefreshLockedState();
            }
        }
    }

    public void OnDataReady()
    {
        if (BingoApp.Data == null)
            return;

        setCurrentLocation();

        creditCost = BingoApp.Data.GetCurrentGame().CardCost;

        if (App.SavedGame.MustResume)
        {
            restoreLocation(App.SavedGame.GetInt("locationIndex", 0), App.SavedGame.GetInt("boardCount", 1), App.SavedGame.GetInt("numHiddenBoards", 1));
        }
        else if (PlayerPrefs.GetInt("lastPlayedIndex", 10000) != 10000 && !setLastIndex)
        {
            currentIndex = PlayerPrefs.GetInt("lastPlayedIndex");
            setLastIndex = true;
        }
        else
        {
            setCurrentLocation();
        }

        DailyGoalsManager.Instance.InitDailyGoals(new BingoGoalSet(), new BingoDailyGoalHelper());
    }

    void setCurrentLocation()
    {
        checkLockBySession();
        checkSuspendedGame();
    }

    public void checkLockBySession()
    {
        NGUITools.SetActive(bonusCollect.gameObject, true);
    }

    void DetermineCurrentLocation()
    {
        if (lastPlayedLocation == -1)
        {
            // Just opened the app, first time this session
            lastPlayedLocation = LoadLastPlayedLocation();
        }
        currentIndex = lastPlayedLocation; // Always dependent on the cached value
    }

    int LoadLastPlayedLocation()
    {
        return PlayerPrefs.HasKey(LAST_PLAYED_LOCATION) ? PlayerPrefs.GetInt(LAST_PLAYED_LOCATION)
            : (App.SavedGame.MustResume ? App.SavedGame.GetInt("locationIndex", 0) : 0);
    }

    public void checkSuspendedGame()
    {
        if (App.SavedGame.MustResume)
        {
            NGUITools.SetActive(carousel.gameObject, false);
            NGUITools.SetActive(specialRoomCarousel.gameObject, false);

            if (GameRoom.room != GameRoom.Room.Tournament && GameRoom.room != GameRoom.Room.TowerFall
                && GameRoom.room != GameRoom.Room.WaterWell &&
                GameRoom.room != GameRoom.Room.Loteria && GameRoom.room != GameRoom.Room.TurkeyEvent)
            {
                AbstractWindowsManager.Instance.AddToQueue(resumeGameWindow, 0);
            }
            else
            {
                AbstractWindowsManager.Instance.AddToQueue(forfeitGameWindow, 0);
            }
        }
    }

    public void AbandonTournament()
    {
        App.SavedGame.MustResume = false;
        App.SavedGame.SaveState();
        NGUITools.SetActive(carousel.gameObject, true);
        NGUITools.SetActive(specialRoomCarousel.gameObject, true);
    }

    public void abandonGame(IEventObject ieobj = null)
    {
        App.SavedGame.MustResume = false;
        App.SavedGame.SaveState();
        NGUITools.SetActive(carousel.gameObject, true);
        NGUITools.SetActive(specialRoomCarousel.gameObject, true);
    }

    public void resumeGame(IEventObject ieobj = null)
    {
        //Set card counts that need to be played
        BingoApp.Data.GetCurrentGame().PlayingCards = App.SavedGame.GetInt("boardCount", 1);
        BingoApp.Data.GetCurrentGame().HiddenCards = App.SavedGame.GetInt("numHiddenBoards", 0);

        OnPlayClicked();
    }

    static void ApplyCost(int cost)
    {
		PlayerPrefs.SetInt("last_spent_on_game", cost);
		
        App.Player.AddCredits((decimal)((-cost) * Game.getInstance().getMegaCardMultiplier()), true);
		
		App.Tracker.track("Card Spend Credits", "Amount", cost);
		
        App.Player.SaveState();

        if (App.Player.credits == 0)
        {
            // We track this so that certain users with certain promotions will get pop-ups when they fail to make their next credit purchase
            App.Tracker.trackOnce(Events.OUT_OF_CREDITS_FTUX);
        }
    }

    public static void Play(int number)
    {
        hiddenCards = Mathf.Max(number - 4, 0);

        PlayCards(Mathf.Min(number, 4));
    }

    private static void PlayCards(int numCards)
    {
        int credits = (int)App.Player.credits;

        if (credits < (numCards + hiddenCards) * creditCost * Game.getInstance().getMegaCardMultiplier())
        {
            //Out of credits, display pop-up & return            
            ConnectionlessPopupManager.EnableWindow<OutOfCreditsWindow>();
            return;
        }

        BingoApp.Data.GetCurrentGame().PlayingCards = numCards;
        BingoApp.Data.GetCurrentGame().HiddenCards = hiddenCards;
        ApplyCost(creditCost * (numCards + hiddenCards));

		App.Tracker.track( locationName + BingoEvents.LOCATION_MANUAL_CARDS_BOUGHT, "Amount", numCards );
		
		if (hiddenCards > 0)
        {
            App.Tracker.track(locationName + BingoEvents.LOCATION_HIDDEN_CARDS_BOUGHT, "Amount", hiddenCards);
        }
		
		App.Tracker.track( locationName + BingoEvents.LOCATION_CREDITS_SPENT, "Amount", (creditCost * (numCards + hiddenCards)));

        OnPlayClicked();
    }

    public void onPlayClicked()
    {
        OnPlayClicked();
    }

    /**
     * Called when user selected play, either by clicking play now in pop-up (in which case params are null), or
     * plays tile via tile click
     */
    public static void OnPlayClicked()
    {
        firstSession = false;
        PlayerPrefs.SetInt(LAST_PLAYED_LOCATION, currentIndex);
        PlayerPrefs.SetInt("lastPlayedIndex", currentIndex);
        lastPlayedLocation = currentIndex;

        //Check if this is suspended game and locationIndex is saved
        //use that value to set up the location to play.
        if(App.SavedGame.MustResume)
        {
            int locationIndexSaved = App.SavedGame.GetInt("locationIndex", 0);
            locationName = LocationsManager.Instance.GetLocationIdByIndex(locationIndexSaved);
            BingoApp.Data.GetCurrentGame().LocationIndex = locationIndexSaved;

            LocationDefinition locationInfoFromIndex = LocationsManager.Instance.GetLocationByIndex(locationIndexSaved);
            BingoApp.Data.GetCurrentGame().CardCost = locationInfoFromIndex.cardCost;
            BingoApp.Data.GetCurrentGame().CoinSquareLow = locationInfoFromIndex.coinsSquareLow;
            BingoApp.Data.GetCurrentGame().CoinSquareHigh = locationInfoFromIndex.coinsSquareHigh;
            BingoApp.Data.GetCurrentGame().CreditChest = locationInfoFromIndex.creditsChest;
            BingoApp.Data.GetCurrentGame().CollectionItemPrice = locationInfoFromIndex.collectionItemPrice;
            BingoApp.Data.GetCurrentGame().CollectionMaxTier = locationInfoFromIndex.collectionMaxTier;
            BingoApp.Data.GetCurrentGame().MegaCardsMaxTier = locationInfoFromIndex.megaCardsMaxTier;
            BingoApp.Data.GetCurrentGame().GameEventType = locationInfoFromIndex.gameEventType;
        }

        GameRoom.SetCurrentGame(currentLocation);

		List<GameObject> objectsToDestroy = new List<GameObject>();
		LocationTileInfo[] objs = LocationTileInfo.FindObjectsOfType<LocationTileInfo>();
		foreach(LocationTileInfo ltf in objs)
		{
            if (BingoApp.Data.GetCurrentGame().LocationIndex == ltf.LocationIndex)
			{
                ltf.playButton.SetActive(false);
                objectsToDestroy.Add(ltf.gameObject);
                break;
			}
		}

        // Forces cleanup of assets kept in memory from previously played locations before the game scene is loaded.
        Resources.UnloadUnusedAssets();

        SceneTransitionManager.LoadLevel("Game_Scene", objectsToDestroy);
    }

    /**
     * This method is only called when this location is being resumed
     */
    void restoreLocation(int index, int playingCards = 1, int hiddenCards = 0)
    {
        if (index == -1)
            return;

        currentLocation = LocationsManager.Instance.GetLocationByIndex(index);
        currentIndex = index;

        // Need to restore player data
        BingoApp.Data.GetCurrentGame().LocationIndex = currentIndex;
        BingoApp.Data.GetCurrentGame().PlayingCards = playingCards;
        BingoApp.Data.GetCurrentGame().HiddenCards = hiddenCards;
        BingoApp.Data.GetCurrentGame().CardCost = currentLocation.cardCost;
        BingoApp.Data.GetCurrentGame().CoinSquareLow = currentLocation.coinsSquareLow;
        BingoApp.Data.GetCurrentGame().CoinSquareHigh = currentLocation.coinsSquareHigh;
        BingoApp.Data.GetCurrentGame().CreditChest = currentLocation.creditsChest;
        BingoApp.Data.GetCurrentGame().CollectionItemPrice = currentLocation.collectionItemPrice;
        BingoApp.Data.GetCurrentGame().CollectionMaxTier = currentLocation.collectionMaxTier;
        BingoApp.Data.GetCurrentGame().MegaCardsMaxTier = currentLocation.megaCardsMaxTier;
        BingoApp.Data.GetCurrentGame().GameEventType = currentLocation.gameEventType;
        BingoApp.Data.GetCurrentGame().Save();

        checkSuspendedGame(); // In case the location was set in OnDataReady, but locationController wasn't ready
    }

    //changes machine categories
    public void LaunchLevel(string levelName)
    {
        currentIndex = LocationsManager.Instance.GetIndexByLocation(levelName);
        currentLocation = LocationsManager.Instance.GetLocationByIndex(currentIndex);

        // Need to restore player data
        BingoApp.Data.GetCurrentGame().LocationIndex = currentIndex;
        BingoApp.Data.GetCurrentGame().CardCost = currentLocation.cardCost;
        BingoApp.Data.GetCurrentGame().CoinSquareLow = currentLocation.coinsSquareLow;
        BingoApp.Data.GetCurrentGame().CoinSquareHigh = currentLocation.coinsSquareHigh;
        BingoApp.Data.GetCurrentGame().CreditChest = currentLocation.creditsChest;
        BingoApp.Data.GetCurrentGame().CollectionItemPrice = currentLocation.collectionItemPrice;
        BingoApp.Data.GetCurrentGame().CollectionMaxTier = currentLocation.collectionMaxTier;
        BingoApp.Data.GetCurrentGame().MegaCardsMaxTier = currentLocation.megaCardsMaxTier;
        BingoApp.Data.GetCurrentGame().GameEventType = currentLocation.gameEventType;
        OnPlayClicked();
    }

    public void populateCollectionsTable(LocationDefinition locationInfo)
    {
        currentLocation = locationInfo;
        currentIndex = LocationsManager.Instance.GetIndexByLocation(locationInfo.roomId);

        if (currentLocation.roomId == "petsRock" || currentLocation.roomId == "highStakes")
        {
            LOMHSCollectionsPopup.onMenuActivate(currentLocation.roomId);
            NGUITools.SetActive(LOMHSCollectionsPopup.gameObject, true);
        }
        else
        {


            destroyCurrentTable();

            List<string> cardNames = LocationsManager.Instance.GetItemsByLocation(locationInfo.roomId);
            int index = 1;
            foreach (string cardName in cardNames)
            {
                setCollectionItem(index, cardName, getQuantityForItem(cardName));
                index++;
            }
            collectionsTable.repositionNow = true;

            popupTitle.text = String.Format("{0} {1}", Localization.Localize(locationInfo.roomId), Localization.Localize("collection_upper"));

            NGUITools.SetActive(collectionsItemWindow, true);
        }
    }

    private int getQuantityForItem(string itemName)
    {
        return App.Player.Properties.HasCollectionItem(itemName);
    }

    void destroyCurrentTable()
    {
        while (collectionsTable.transform.childCount > 0)
        {
            Transform tracker = collectionsTable.transform.GetChild(0);
            NGUITools.Destroy(tracker.gameObject);
        }
    }

    void setCollectionItem(int index, string item, int quantity)
    {
        var buttonGo = NGUITools.AddChild(collectionsTable.gameObject, collectionItemPrefab);

        int coinCost = currentLocation.collectionItemPrice;
        bool affordable = App.Player.Properties.coins >= coinCost && App.Player.level >= currentLocation.unlockLevel;

        buttonGo.GetComponent<CollectionItemButton>().setup(index, item, 
            quantity, clickedCollectionItem, currentLocation.unlockLevel, coinCost);
    }

    void CheckCollectionCompletedAchievement()
    {
        if (currentIndex == 0)
        {  
            if (BingoApp.Data.getItemsCollectedByLocation(currentLocation.roomId)>= BingoApp.Data.getTotalItemsByLocation(currentLocation.roomId))
            {
                AchievementsManager.UnlockAchievement(AchievementsManager.BINGO_COMPLETE_FLORIDA_ITEMS);
            }
        }
    }

    void clickedCollectionItem(int cost, int quantity, string itemType, CollectionItemButton button)
    {
        int creditsRefunded;
        if ((creditsRefunded = BingoApp.Data.playerPurchasedItem(itemType, currentIndex, cost)) > 0)
        {
            button.Purchased();
            CheckCollectionCompletedAchievement();
            NotificationCenter.DefaultCenter.PostNotification(this, "onCollectionBought");
            StatisticsController.Instance.refreshGUI();
        }
    }

    public void PlayRegular()
    {
        OnPlayClicked();
    }

    public void ShowBetTip()
    {
        betTip.SetActive(true);
		App.Tracker.track( Events.BET_TIP, "ShowingBetTip", null );
    }

    public void HideBetTip()
    {
        betTip.SetActive(false);
    }

    void LTORefresh()
    {
        for (int i = 0; i < locationButtons.Count; i++)
        {
            locationButtons[i].RefreshLockedState();
        }
    }

    void OnEventsUpdate()
    {
        TryUpdatingSpecialRoomCarousel();
    }

    public void TryUpdatingSpecialRoomCarousel()
    {
        if (!SpecialRoomEventsNeedUpdate()) { return; }
        specialRoomCarousel.recreateCarousel();
    }

    private bool SpecialRoomEventsNeedUpdate()
    {
        List<GameEvent> currentEvents = MonoSingleton<GameEventsManager>.Instance.getActiveEvents();
        
        for (int i = 0; i < locationButtons.Count; i++)
        {
            LocationDefinition level = locationButtons[i].LocationDef;
            if (!level.isSpecialRoom || !level.isGameEvent) { continue; }
            
            bool eventFound = false;
            for (int j = 0; j < currentEvents.Count; j++)
            {
                if (currentEvents[j].type == level.gameEventType)
                {
                    eventFound = true;
                    break;
                }
            }
            if (!eventFound) { return true; }
        }

        for (int i = 0; i < currentEvents.Count; i++)
        {
            bool isFound = false;
            for (int j = 0; j < locationButtons.Count; j++)
            {
                LocationDefinition level = locationButtons[j].LocationDef;
                if (!level.isSpecialRoom || !level.isGameEvent) { continue; }

                if (level.gameEventType == currentEvents[i].type)
                {
                    isFound = true;
                    break;
                }
            }

            if (!isFound) { return true; }
        }
        return false;
    }
}
