/*
 * Runs the card-buying screen shown before a bingo round. OnEnable lays out the buy buttons,
 * labels, tooltips, progress and high-roller control for the current location, and the Play
 * methods charge credits and start the round. Each Play method sets hiddenCards and then calls
 * PlaySomeCards, which prices visible plus hidden cards at card cost times the high-roller
 * multiplier. If the player can pay, it stores the counts on the current game, deducts, tracks,
 * hides this window and either waits for players or starts play. setProgress, which also runs on
 * the "setProgress" notification, and ToggleTierUIForRoom fill the per-room collection and bingo
 * progress labels.
 */
using UnityEngine;
using System.Collections;
using pririto.plugins;
using pririto.storage;
using System.Collections.Generic;

public class StartNewGame : MonoBehaviour {

    public UISprite windowBG; 
    public UILabel titleLabel;
    public UILabel autoDaubLabel;
    public List<GameObject> BuyCards;
    public GameObject winUpToGroup;
    public UILabel upToAmountLabel;
    public GameObject bingoInGroup;
    public UILabel bingoInAmountLabel;
    public GameObject lineGroup;
    /// <summary>
    /// Layout offsets used by OnEnable. lineAdj lifts the line group when the bingo-in group shows,
    /// yAdjustment or ySecondAdjustment moves the table when 4 or more buy cards are hidden, and
    /// xAdjustment moves it when 7 or more are hidden.
    /// </summary>
    public float lineAdj = 50f;
    public float yAdjustment = -75f;
	public float ySecondAdjustment = -75f;
    public float xAdjustment = 258f;
    public GameObject selectionTable;
    public UILabel roomLabel;
    public UILabel collectionLabel;
    public GameObject collectionGroup;
    public BoxCollider collectionButton;
    public UISprite collectionClassicSprite;
    public UISprite collectionTowerFallSprite;
    public UILabel bingosLabel;
    public GameObject bingosGroup;
    public GameObject jackpotDesc;
    public GameObject petsRockDesc;
    public GameObject towerFallDesc;
    public GameObject desc;
	[HideInInspector]
	public bool firstDisplay = true;
	public GameObject highRollerGroup;
    public GameObject highRollerBannerGroup;
    public UILabel highRollerTitleLabel;
    public UILabel highRollerTopMulLabel;
    public UILabel highRollerBtmMulLabel;
    /// <summary>
    /// Minimum player level for the multiplier control in regular rooms.
    /// </summary>
    public int highRollerLevel = 5;
    private int currHighRoller;
    /// <summary>
    /// Multipliers cycled by toggleHighRoller; currHighRoller indexes this table and wraps from 100
    /// back to 1.
    /// </summary>
    private static int[] highRollerMul = new int[] { 1, 2, 5, 10, 25, 50, 100 };
    public GameObject bgMask;
    public GameObject toolTipsGroup;
    public GameObject toolTipBingos;
    public UILabel toolTipBingosNumLabel;
    public UILabel toolTipBingosLabel;
    public GameObject toolTipCollection;
    public UILabel toolTipCollectionNumLabel;
    public UILabel toolTipCollectionLabel;
    public GameObject howToPlayGroup;
    private int creditsCost;
	/// <summary>
	/// Cards bought beyond the four at most shown; PlayTenCards is 4 shown plus 6 hidden.
	/// </summary>
	private int hiddenCards;
    public List<LocationConstraint> locationConstraints;

    private static Dictionary<string, int> io;

    public void Awake() {
        // The observer name matches the private setProgress method.
        NotificationCenter.DefaultCenter.AddObserver(this, "setProgress");
        // Initialised before setProgress and the tooltips query location progress.
        PlayerProgress.init();
    }

    private void ApplyCost(decimal cost) {
        // A negative amount deducts the cost.
        App.Player.AddCredits(-cost);
        App.Player.SaveState();

        // Tracked once, when the balance lands exactly on zero.
        if (App.Player.credits == 0) {
            App.Tracker.trackOnce(Events.OUT_OF_CREDITS_FTUX);
        }
    }

    public void PlayOneCard() {
		// Reset because the field keeps the previous round's value.
		hiddenCards = 0;
		PlaySomeCards(1);
    }

    public void PlayTwoCards() {
		hiddenCards = 0;
		PlaySomeCards(2);
    }

    public void PlayThreeCards() {
		hiddenCards = 0;
		PlaySomeCards(3);
    }

    public void PlayFourCards() {
		hiddenCards = 0;
		PlaySomeCards(4);
    }
	
	public void PlayTenCards() {
		hiddenCards = 6;
		PlaySomeCards(4);
	}
	
	public void PlayTwentyFiveCards() {
		hiddenCards = 21;
		PlaySomeCards(4);
	}
	
	public void PlayFiftyCards() {
		hiddenCards = 46;
		PlaySomeCards(4);
	}
	
	public void PlayHundredCards() {
		hiddenCards = 96;
		PlaySomeCards(4);
	}
	
	public void autoplayNewGame() {
		// Autoplay repeats the current game's board and hidden-board counts.
		hiddenCards = Game.getInstance().getNumberOfHiddenBoards();
        PlaySomeCards(Game.getInstance().getBoardCount());
	}
    private void PlaySomeCards(int numCards) {
		creditsCost = BingoApp.Data.GetCurrentGame().CardCost;
		decimal totalCardCount = App.Player.credits;
		// Example: 4 shown plus 6 hidden at card cost 2 with a 5x multiplier costs 10 * 2 * 5 =
		// 100 credits. totalCardCount holds the player's credit balance.
		decimal cost = (numCards + hiddenCards) * creditsCost * Game.getInstance().getHighRollerMode();
        // When short, nothing is charged; this window leaves the queue and the out-of-credits flow
        // opens.
        if (totalCardCount < cost) {
            StoreTutorialFocus.UserIsOOC = true;
            AbstractWindowsManager.Instance.RemoveWindowFromQueue(gameObject);
            OOCFlow.Show();
        }
        else {
			
			// Counts are stored on the game before charging and starting, so play reads this
			// round's values.
			BingoApp.Data.GetCurrentGame().PlayingCards = numCards;
			BingoApp.Data.GetCurrentGame().HiddenCards = hiddenCards;
			
	        ApplyCost(cost);
			// Location tracking is sent only when the index is inside the known locations.
			if(BingoApp.Data.GetCurrentGame().LocationIndex < LocationsManager.Instance.GetLocationsCount()) {
				string loc = LocationsManager.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex);
				App.Tracker.track(loc+BingoEvents.LOCATION_MANUAL_CARDS_BOUGHT,"Amount", numCards);
				if(hiddenCards > 0) {
					App.Tracker.track(loc+BingoEvents.LOCATION_HIDDEN_CARDS_BOUGHT,"Amount", hiddenCards);
				}
				App.Tracker.track(loc+BingoEvents.LOCATION_CREDITS_SPENT,"Amount", cost);
			}
			NGUITools.SetActive(this.gameObject, false);
			
		
	        // Tournament and tower fall rooms open the waiting-players popup instead of starting
	        // directly.
	        if (GameRoom.room == GameRoom.Room.Tournament || GameRoom.room == GameRoom.Room.TowerFall) {
            	ConnectionlessPopupManager.EnableWindow<WaitingPlayersPopup>(128, true);
	        }
	        else {
	            Game.getInstance().startGame();
	        }
        }
    }

    void OnEnable() {
        // NUM_GAMES defaults to -1. Only a brand-new player's first opening sets it to 1 and shows
        // the mask; after that each opening adds one. If it is still negative it stays -1, so
        // counting never starts for other players.
        if (App.Player.isReallyNew && PlayerPrefs.GetInt("NUM_GAMES", -1) < 0) {
            bgMask.SetActive(true);
            PlayerPrefs.SetInt("NUM_GAMES", 1);
        }
        else {
            bgMask.SetActive(false);

            if (PlayerPrefs.GetInt("NUM_GAMES", -1) < 0) {
                PlayerPrefs.SetInt("NUM_GAMES", -1);
            }
            else {
                PlayerPrefs.SetInt("NUM_GAMES", PlayerPrefs.GetInt("NUM_GAMES") + 1); ;
            }
        }

        App.Player.Properties.SetNewRoom(LocationsManager.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex), 0);

        // Both tooltips share one group; the collection tooltip runs second and hides the bingo
        // one, so it wins if both qualify.
        showTooltipBingos();
        showTooltipCollection();

        roomLabel.text = Localization.Localize(LocationsManager.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex), string.Empty);
        setProgress();

        // Eligible rooms restart at the 1x multiplier on each opening.
        resetHighRoller();

        Game.getInstance().toggleUIs(false);
        // All buy buttons are shown first so the location constraint can hide the first N.
        for (int i = 0; i < BuyCards.Count; i++) {
            NGUITools.SetActive(BuyCards[i], true);
        }
        NGUITools.SetActive(autoDaubLabel.gameObject, true);
        NGUITools.SetActive(winUpToGroup, false);
        NGUITools.SetActive(bingoInGroup, false);
        lineGroup.transform.localPosition = new Vector3(0, 0, 0);

        // The default text uses the first buy button's card count.
        autoDaubLabel.text = string.Format(Localization.Localize("cards_select_description", string.Empty), 5, BuyCards[0].GetComponent<buyCard>().numberOfCards);
        selectionTable.transform.parent.transform.localPosition = new Vector3(0, 0, 0);

        string locationName = LocationsManager.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex);
        // Only the first constraint whose name matches is applied, then the loop breaks.
        for (int i = 0; i < locationConstraints.Count; i++) {
            if (locationName == locationConstraints[i].LocationName.ToString()) {
                // The florida entry is overwritten here: 6 hidden buttons for brand-new players,
                // otherwise 4.
                if (App.Player.isReallyNew && locationName == LocationName.florida.ToString()) {
                    locationConstraints[i].BuyCardsNotShown = 6; // Florida gets extra cards removed until out of tutorial

                }
                else if (locationName == LocationName.florida.ToString()) {
                    locationConstraints[i].BuyCardsNotShown = 4; // Florida gets two additional cards removed
                }
                // Hides buttons 0 through N-1, so BuyCardsNotShown must not exceed the number of
                // buttons.
                for (int j = 0; j < locationConstraints[i].BuyCardsNotShown; j++) {
                    NGUITools.SetActive(BuyCards[j], false);
                }

                float yOffset = yAdjustment;
                if (locationName == "petsRock" || locationName == "highStakes" || locationName == "towerFall") {
                    yOffset = ySecondAdjustment;
                }
                // Example: with 4 hidden only the y offset applies; with 7 hidden both offsets
                // apply.
                float getYOffset = locationConstraints[i].BuyCardsNotShown >= 4 ? yOffset : 0f;
                float getXOffset = locationConstraints[i].BuyCardsNotShown >= 7 ? xAdjustment : 0f;

                selectionTable.transform.parent.transform.localPosition = new Vector3(getXOffset, getYOffset, 0);
                selectionTable.GetComponent<UIGrid>().repositionNow = true; 

                // The text refers to the first visible button and is shown only when fewer than 4
                // buttons are hidden.
                if (locationConstraints[i].BuyCardsNotShown < 4) {
                    autoDaubLabel.text = string.Format(Localization.Localize("cards_select_description", string.Empty), 5, BuyCards[locationConstraints[i].BuyCardsNotShown].GetComponent<buyCard>().numberOfCards);
                }
                NGUITools.SetActive(autoDaubLabel.gameObject, locationConstraints[i].BuyCardsNotShown < 4);
                NGUITools.SetActive(winUpToGroup, locationConstraints[i].winUpTo);
                upToAmountLabel.text = locationConstraints[i].winUpToAmount.ToString();
                NGUITools.SetActive(bingoInGroup, locationConstraints[i].bingoIn);
                // Both amount labels show winUpToAmount.
                bingoInAmountLabel.text = locationConstraints[i].winUpToAmount.ToString();
                if (bingoInGroup.activeSelf) {
                    lineGroup.transform.localPosition = new Vector3(0, lineAdj, 0);
                }
                else {
                    lineGroup.transform.localPosition = new Vector3(0, 0, 0);
                }
                // With 8 or more hidden, one button picked by showOnlyBuyCard is shown again.
                if (locationConstraints[i].BuyCardsNotShown >= 8) {
                    NGUITools.SetActive(BuyCards[locationConstraints[i].showOnlyBuyCard], true);
                }
                break;
            }
        }
        titleLabel.text = Localization.Localize("choose_cards", string.Empty);
        highRollerTitleLabel.text = Localization.Localize("choose_cards_linebreak", string.Empty);
		
		firstDisplay = false;
    }

    /// <summary>
    /// Defaults to collection and how-to-play shown with bingos hidden; each room case below
    /// overrides parts of this.
    /// </summary>
    private void setProgress() {
        string locationName = LocationsManager.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex);

        collectionGroup.SetActive(true);
        bingosGroup.SetActive(false);
        howToPlayGroup.SetActive(true);

        if (collectionButton) {
            collectionButton.enabled = true;
        }

        Dictionary<string, int> items;
        int petsRockCollected = 0;
        int petsRockTotal = 0;

        switch (locationName) {
            case "petsRock":
                GameRoom.PetsRock.init();
                items = App.Player.Properties.GetItemsByLocation(GameRoom.PetsRock.COLLECTION_NAME);
                foreach (KeyValuePair<string, int> item in items) {
                    if (item.Value > 0) {
                        // Each item counts at most RoomLevel + 1. At RoomLevel 1 an item held 5
                        // times counts 2, and the total is 12 * 2 = 24; from level 3 up the total
                        // stays 36.
                        petsRockCollected += item.Value > GameRoom.PetsRock.RoomLevel + 1 ? GameRoom.PetsRock.RoomLevel + 1 : item.Value;
                    }
                }
                petsRockTotal = GameRoom.PetsRock.RoomLevel < 3 ? 12 * (GameRoom.PetsRock.RoomLevel + 1) : 36;
                collectionLabel.text = petsRockCollected.ToString() + "/" + petsRockTotal.ToString();
                desc.SetActive(true);
                petsRockDesc.SetActive(true);
                jackpotDesc.SetActive(false);
				towerFallDesc.SetActive(false);

                if (collectionButton) {
                    collectionButton.enabled = true;
                }
                
                collectionClassicSprite.gameObject.SetActive(true);
				collectionTowerFallSprite.gameObject.SetActive(false);
                
                break;

            case "highStakes":
                GameRoom.HighStakes.init();
                items = App.Player.Properties.GetItemsByLocation(GameRoom.HighStakes.COLLECTION_NAME);
                foreach (KeyValuePair<string, int> item in items) {
                    if (item.Value > 0) {
                        // Same capping as petsRock, using the collection level.
                        petsRockCollected += item.Value > GameRoom.HighStakes.CollectionLevel + 1 ? GameRoom.HighStakes.CollectionLevel + 1 : item.Value;
                    }
                }
                petsRockTotal = GameRoom.HighStakes.CollectionLevel < 3 ? 12 * (GameRoom.HighStakes.CollectionLevel + 1) : 36;
                collectionLabel.text = petsRockCollected.ToString() + "/" + petsRockTotal.ToString();
                desc.SetActive(true);
                petsRockDesc.SetActive(false);
                jackpotDesc.SetActive(true);
				towerFallDesc.SetActive(false);

                collectionClassicSprite.gameObject.SetActive(true);
				collectionTowerFallSprite.gameObject.SetActive(false);
                break;

            // Tournaments show no collection or description.
            case "tournament":
                collectionGroup.SetActive(false);
                desc.SetActive(false);
                petsRockDesc.SetActive(false);
                jackpotDesc.SetActive(false);
				towerFallDesc.SetActive(false);
                break;
			
			// Tower fall leaves its collection label to ToggleTierUIForRoom.
			case "towerFall":
				
				
				desc.SetActive(true);
		        petsRockDesc.SetActive(false);
            	jackpotDesc.SetActive(false);
            	towerFallDesc.SetActive(true);

                collectionClassicSprite.gameObject.SetActive(false);
				collectionTowerFallSprite.gameObject.SetActive(true);
                
				ToggleTierUIForRoom();
                
		        break;
			
            default:
                desc.SetActive(false);
                petsRockDesc.SetActive(false);
                jackpotDesc.SetActive(false);
				towerFallDesc.SetActive(false);

                collectionClassicSprite.gameObject.SetActive(true);
				collectionTowerFallSprite.gameObject.SetActive(false);
                // Shows progress toward the active reward, or "tier_completed" when none is left.
                if (PlayerProgress.getLocationProgress(locationName).getActiveReward() != null) {              
                    bingosLabel.text = PlayerProgress.getLocationProgress(locationName).getActiveReward().progress.ToString() + "/" + PlayerProgress.getLocationProgress(locationName).getActiveReward().targetSteps.ToString();
                }
                else {
                    bingosLabel.text = Localization.Localize("tier_completed", string.Empty);
                }
                bingosGroup.SetActive(true);
                howToPlayGroup.SetActive(false);

                
				ToggleTierUIForRoom();
                
                break;
        }
    }
	
	/// <summary>
	/// Counts collected items for the location. Outside tower fall each owned item counts once; in
	/// tower fall each item counts up to the per-rank amount in collectionTowerFall, and the total
	/// is items times that amount. Example: a cap of 3 with 10 items gives "x/30", and an item held
	/// 5 times adds 3. At max tier the label reads "tier_completed" and the button is disabled.
	/// </summary>
	void ToggleTierUIForRoom() {
		string locationName = LocationsManager.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex);
		List<JsonDictionary> collectionItems = BingoData.GetItemsByLocation(locationName);
		IDictionary collectedCollectionItems = App.Player.Properties.GetItemsByLocation(locationName);
		int collectedItemCount = 0;
		bool isMaxTierCollection = App.Player.Properties.GetRankByLocation(locationName) >= BingoApp.Data.GetCurrentGame().CollectionMaxTier;
		bool isMaxTierTower = App.Player.Properties.GetRankByLocation(locationName) >= Economy.collectionTierRewards.Length;
		foreach (JsonDictionary items in collectionItems) {
			if(GameRoom.room != GameRoom.Room.TowerFall && App.Player.Properties.HasCollectionItem(items.getString("id", string.Empty)) > 0) {
				collectedItemCount++;
			} else if(GameRoom.room == GameRoom.Room.TowerFall && !isMaxTierCollection) {
				collectedItemCount += App.Player.Properties.HasCollectionItem(items.getString("id", string.Empty)) >= Economy.collectionTowerFall[App.Player.Properties.GetRankByLocation(locationName)] ? Economy.collectionTowerFall[App.Player.Properties.GetRankByLocation(locationName)] : App.Player.Properties.HasCollectionItem(items.getString("id", string.Empty));
			}
		}
		
		if(!isMaxTierCollection) {
			collectionLabel.text = GameRoom.room != GameRoom.Room.TowerFall ? collectedItemCount + "/" + BingoApp.Data.getTotalItemsByLocation(locationName) : collectedItemCount + "/" + BingoApp.Data.getTotalItemsByLocation(locationName) * Economy.collectionTowerFall[App.Player.Properties.GetRankByLocation(locationName)];
			collectionButton.enabled = true;
		}
		else {
			collectionLabel.text = Localization.Localize("tier_completed", string.Empty);
			collectionButton.enabled = false;
		}
		
	}

    void openCollectionItems() {
        string locationName = LocationsManager.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex);

        // petsRock and highStakes use the older popup, activated with the location and then
        // enabled; other rooms open the newer popup with the location index.
        if (locationName == "petsRock" || locationName == "highStakes") {
            ConnectionlessPopupManager.GetWindow<CollectionsPopup>().onMenuActivate(locationName);
            ConnectionlessPopupManager.EnableWindow<CollectionsPopup>(128, false);
        }
        else {
            ConnectionlessPopupManager.GetWindow<CollectionsNewNormalPopup>().showCollectionItems(locationName, BingoApp.Data.GetCurrentGame().LocationIndex);			
        }

        NGUITools.SetActive(this.toolTipsGroup, false);
    }

    void resetHighRoller() {
        string locationName = LocationsManager.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex);

        // The multiplier control replaces the title only in regular rooms once the player reaches
        // highRollerLevel.
        if (locationName != "petsRock" && locationName != "highStakes" && locationName != "tournament" && locationName != "towerFall" && App.Player.level >= highRollerLevel) {
            currHighRoller = 0;
            setHighRoller(currHighRoller);

            highRollerGroup.SetActive(true);

            titleLabel.gameObject.SetActive(false);
        }
        else {
            highRollerGroup.SetActive(false);

            titleLabel.gameObject.SetActive(true);
        }
    }

    void setHighRoller(int mode) {
        // mode is an index into highRollerMul. Each buy button is told to update afterwards, and
        // the banner shows only above 1x.
        Game.getInstance().setHighRollerMode(highRollerMul[mode]);
        highRollerTopMulLabel.text = Game.getInstance().getHighRollerMode().ToString() + "X";
        highRollerBtmMulLabel.text = Game.getInstance().getHighRollerMode().ToString() + "X";
        for (int i = 0; i < BuyCards.Count; i++) {
            BuyCards[i].GetComponent<buyCard>().UpdateCardSelection();
        }
        if (Game.getInstance().getHighRollerMode() <= 1) {
            highRollerBannerGroup.SetActive(false);
        }
        else {
            highRollerBannerGroup.SetActive(true);
        }
    }

    void toggleHighRoller() {
        // Cycles the index, so from 6 (100x) it wraps to 0 (1x).
        currHighRoller++;
        if (currHighRoller >= highRollerMul.Length) {
            currHighRoller = 0;
        }

        setHighRoller(currHighRoller);
    }

    public void finishedReportScreens() {
        // Increments the games-played stat, creating it at 1 if missing, then saves and returns to
        // the menu scene.
        if (App.Player.PLAYER_STATS.ContainsKey(Game.GAMES_PLAYED_KEY)) {
            App.Player.PLAYER_STATS[Game.GAMES_PLAYED_KEY] += 1;
        }
        else {
            App.Player.PLAYER_STATS.Add(Game.GAMES_PLAYED_KEY, 1);
        }

        App.Player.SaveState();
        SceneTransitionManager.LoadLevel("Menu_Scene");
    }

    private void showTooltipBingos() {
        LocationProgress lp = PlayerProgress.getLocationProgress(LocationsManager.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex));
        if (lp == null) {
            return;
        }
        LocationReward currentReward = lp.getActiveReward();

        // Shown once while TOOLTIP_BINGO is positive, then set to -2. The text gives the remaining
        // steps: target 10 with progress 7 gives 3.
        if (PlayerPrefs.GetInt("TOOLTIP_BINGO", -1) > 0 && currentReward != null) {
            toolTipBingosNumLabel.text = currentReward.progress.ToString() + "/" + currentReward.targetSteps.ToString();
            toolTipBingosLabel.text = string.Format(Localization.Localize("player_progress_tooltip", string.Empty), (currentReward.targetSteps - currentReward.progress));

            toolTipBingos.SetActive(true);
            toolTipCollection.SetActive(false);

            toolTipsGroup.SetActive(true);

            PlayerPrefs.SetInt("TOOLTIP_BINGO", -2);
        }
    }

    private void showTooltipCollection() {
        // Shown only when the stored tooltip location matches the current one; both keys are then
        // reset to -1.
        if (PlayerPrefs.GetInt("TOOLTIP_COLL", -1) > 0 && BingoApp.Data.GetCurrentGame().LocationIndex == PlayerPrefs.GetInt("TOOLTIP_GAME_LOCATION", -1)) {
            toolTipCollectionNumLabel.text = BingoApp.Data.getItemsCollectedByLocation(LocationsManager.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex)) + "/" + BingoApp.Data.getTotalItemsByLocation(LocationsManager.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex));
            toolTipCollectionLabel.text = Localization.Localize("collection_tooltip", string.Empty);

            toolTipBingos.SetActive(false);
            toolTipCollection.SetActive(true);

            toolTipsGroup.SetActive(true);

            PlayerPrefs.SetInt("TOOLTIP_COLL", -1);
            PlayerPrefs.SetInt("TOOLTIP_GAME_LOCATION", -1);
        }
    }
}
