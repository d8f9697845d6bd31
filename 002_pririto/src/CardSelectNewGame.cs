/*
 * Drives the card-purchase window shown before a bingo round. OnEnable lays out the window for the
 * current location: it sets the visible buy-card buttons, the collection, bingo and mega-card
 * progress labels, the tooltips and the low-credit and low-powerup warnings. A "PlayBingoCards"
 * notification then charges the player and starts the round or opens a waiting or low-powerups
 * popup. A mega-card multiplier level, kept in currMegaCards between 1 and the last index of
 * Economy.megaCardsMultiplier, is shared by the up/down buttons, the mega buy-card buttons and the
 * cost passed to TotalCost. finishedReportScreens moves back to the menu scene once, guarded by
 * the static changingScene flag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The window reads and writes the shared current game through BingoApp.Data.GetCurrentGame(), and
/// the player through App.Player. Most routing between rooms compares currLocation, the location id
/// string, but some branches test GameRoom.room, so both must describe the same room.
/// </summary>
public class CardSelectNewGame : MonoBehaviour {

	[SerializeField]
	private UISprite windowBG;
    [SerializeField]
    private UILabel titleLabel;	
	[SerializeField]
	private UILabel autoDaubLabel;
	[SerializeField]
	private List<GameObject> BuyCards;
	[SerializeField]
	private List<GameObject> BuyMegaCards;

	[SerializeField]
	private GameObject winUpToGroup;
	[SerializeField]
	private UILabel upToAmountLabel;
	[SerializeField]
	private GameObject bingoInGroup;
	[SerializeField]
	private UILabel bingoInAmountLabel;
	[SerializeField]
	private GameObject lineGroup;
	[SerializeField]
	private GameObject selectionTable;
	[SerializeField]
	private GameObject selectionMegaCardsTable;

	[SerializeField]
	private UILabel roomLabel;

	[SerializeField]
	private UILabel megaCardsCollectionLabel;
	[SerializeField]
    private GameObject megaCardsCollectionGroup;
	[SerializeField]
	private BoxCollider megaCardsCollectionButton;

	[SerializeField]
	private UILabel collectionLabel;
	[SerializeField]
	private GameObject collectionGroup;
	[SerializeField]
	private BoxCollider collectionButton;
	[SerializeField]
	private UISprite collectionClassicSprite;
	[SerializeField]
	private UISprite collectionTowerFallSprite;
	[SerializeField]
	private UISprite collectionWaterWellSprite;

	[SerializeField]
	private UILabel bingosLabel;
	[SerializeField]
	private GameObject bingosGroup;


    [SerializeField]
    private GameObject jackpotDesc;
    [SerializeField]
    private GameObject petsRockDesc;
    [SerializeField]
    private GameObject towerFallDesc;
    [SerializeField]
    private GameObject waterWellDesc;
    [SerializeField]
    private GameObject desc;

	[SerializeField]
	private TweenPosition megaCardsTweenPos;
    [SerializeField]
	private GameObject megaCardsGroup;
	[SerializeField]
	private GameObject megaCardsUpButton;
	[SerializeField]
	private GameObject megaCardsDownButton;
	[SerializeField]
	private UILabel megaCardsTopSubLabel;
	[SerializeField]
	private UILabel megaCardsTopMulLabel;
	[SerializeField]
	private UILabel megaCardsBtmMulLabel;

	/// <summary>
	/// Tracks whether the mega-card panel tween has been played open. OnEnable reads it,
	/// toggleMegaCards flips it and resetToNoMegaCards clears it.
	/// </summary>
	private bool showingMegaCards = false;

	[SerializeField]
	private GameObject bgMask;

	[SerializeField]
    private GameObject toolTipsGroup;
	[SerializeField]
	private GameObject toolTipBingos;
	[SerializeField]
	private UILabel toolTipBingosNumLabel;
	[SerializeField]
	private UILabel toolTipBingosLabel;
	[SerializeField]
	private GameObject toolTipCollection;
	[SerializeField]
	private UILabel toolTipCollectionNumLabel;
	[SerializeField]
	private UILabel toolTipCollectionLabel;

	[SerializeField]
	private GameObject howToPlayGroup;

	[SerializeField]
	private GameObject lowCreditsGroup;
	[SerializeField]
	private GameObject lowPowerupsGroup;

	[SerializeField]
	private GameObject blackoutRoomGroup;

	/// <summary>
	/// Cost charged by the last successful PlayBingoCards, kept so that returnCredits can refund
	/// exactly that amount.
	/// </summary>
	decimal totalCreditsCost;

	private string currLocation;

	/// <summary>
	/// Static, so the guard in finishedReportScreens holds across instances and scene loads until
	/// other code clears it.
	/// </summary>
	public static bool changingScene;
	private static bool changeRoom = false;
	private static int roomCounter;

	/// <summary>
	/// Per-location layout rules matched by LocationName in OnEnable; only the first match is
	/// applied. Florida entries have BuyCardsNotShown overwritten at runtime, and the new value
	/// stays in the list.
	/// </summary>
	public List<LocationConstraint> locationConstraints;
	private static Dictionary<string, int> roomTable;
	[SerializeField]
	private float lineAdj = 50;
	[SerializeField]
	private float yAdjustment = -75;
	[SerializeField]
	private float ySecondAdjustment = -75;
	/// <summary>
	/// X offset for the selection table, used only when 7 or more buy cards are hidden.
	/// </summary>
	[SerializeField]
	private float xAdjustment = 258;

	[HideInInspector]
	public bool firstDisplay = true;

	/// <summary>
	/// Minimum player level at which mega cards are offered, both in resetMegaCards and in the
	/// auto-open check in OnEnable.
	/// </summary>
	[SerializeField]
	private int megaCardsLevel = 5;
	private int currMegaCards = 1;

	/// <summary>
	/// Holds the tween's real duration while OnEnable briefly shortens it to open the panel
	/// instantly; toggleMegaCards puts it back.
	/// </summary>
	private float oldMegaCardsTweenDuration = 0.5f;

	private static int cachedRoomIndex = 99;
	private static int gamesPlayedLimit = 3;


	/// <summary>
	/// Registers this component for three notifications whose names match the handlers
	/// PlayBingoCards, setProgress and UpdatePlayerStats. Unity runs Awake before OnEnable, so
	/// PlayerProgress is initialized before OnEnable reads location progress.
	/// </summary>
	public void Awake() {
		NotificationCenter.DefaultCenter.AddObserver(this, "PlayBingoCards");
		NotificationCenter.DefaultCenter.AddObserver(this, "setProgress");
		NotificationCenter.DefaultCenter.AddObserver(this, "UpdatePlayerStats");
		PlayerProgress.init();
	}


	/// <summary>
	/// Subtracts cost from the player's credits and saves at once. A negative cost adds credits,
	/// which is how returnCredits refunds. If the balance ends below the first bet tier from
	/// Economy.getBet(0), the out-of-credits event is tracked, once only.
	/// </summary>
	private void ApplyCost(decimal cost) {
		App.Player.AddCredits(-cost, true);
		App.Player.SaveState();

		if (App.Player.credits < (decimal)Economy.getBet(0)) {
			App.Tracker.trackOnce(Events.OUT_OF_CREDITS_FTUX);
		}
	}

	/// <summary>
	/// Handles the purchase. The notification data must hold int values under "numOfCards",
	/// "hiddenCards" and "megaCardMulIndex". Cost covers visible plus hidden cards at the chosen
	/// mega level. When credits fall short nothing is charged: the OOC flag is set, this window
	/// leaves the window queue and the out-of-credits flow opens. Otherwise the round is set up,
	/// charged and started.
	/// </summary>
	void PlayBingoCards(Notification notifParams) {
		int numCards = (int)notifParams.data["numOfCards"];
		int hiddenCards = (int)notifParams.data["hiddenCards"];
		int megaCardMulIndex = (int) notifParams.data["megaCardMulIndex"];
        decimal credits = App.Player.credits;
        totalCreditsCost = (decimal)BingoApp.Data.GetCurrentGame().TotalCost(numCards + hiddenCards, megaCardMulIndex);
		if (credits < totalCreditsCost) {

			StoreTutorialFocus.UserIsOOC = true;

			AbstractWindowsManager.Instance.RemoveWindowFromQueue(this.gameObject);

			OOCFlow.Show();
		} else {
            // Card counts and mega level are stored on the game before charging. The cost is then
            // kept in totalCreditsCost for a possible refund.
            BingoApp.Data.GetCurrentGame().PlayingCards = numCards;
	        BingoApp.Data.GetCurrentGame().HiddenCards = hiddenCards;
			ApplyCost(totalCreditsCost);
            Game.getInstance().setMegaCardsLevel((int)megaCardMulIndex);

			// Tracking runs only for location indices inside the LocationsManager range. The event
			// names are prefixed with the location id.
			if (BingoApp.Data.GetCurrentGame().LocationIndex < LocationsManager.Instance.GetLocationsCount()) {
                App.Tracker.track(this.currLocation + BingoEvents.LOCATION_MANUAL_CARDS_BOUGHT, "Amount", numCards);
	            if (hiddenCards > 0) {
                    App.Tracker.track(this.currLocation + BingoEvents.LOCATION_HIDDEN_CARDS_BOUGHT, "Amount", hiddenCards);
	            }
				App.Tracker.track(this.currLocation + BingoEvents.LOCATION_CREDITS_SPENT, "Amount", totalCreditsCost);
			}
			NGUITools.SetActive(gameObject, false);

			if (GameRoom.room == GameRoom.Room.WaterWell) {
				SoundManagerLocal.Instance.PlaySound(SoundType.WATERWELL_DROP);
			}
			else {
				SoundManagerLocal.Instance.PlaySound(SoundType.SELECT60);
			}

			// With too few powerups, only the low-powerups popup opens and the round is not
			// started here. Tournament, TowerFall, WaterWell and Loteria rooms wait for players
			// through WaitingPlayersPopup; any other room starts the game immediately.
			if (App.Player.Properties.powerups_count < Economy.minimalLowPowerups) {
				ConnectionlessPopupManager.EnableWindow<LowPowerupsPopup>(128, true);
            }
            else {
				if (GameRoom.room == GameRoom.Room.Tournament || GameRoom.room == GameRoom.Room.TowerFall || GameRoom.room == GameRoom.Room.WaterWell || GameRoom.room == GameRoom.Room.Loteria) {

					ConnectionlessPopupManager.EnableWindow<WaitingPlayersPopup>(128, true);
					return;
				}
				else {
					Game.getInstance().startGame();
				}
			}
		}
	}

	/// <summary>
	/// Negates the stored cost so that ApplyCost adds it back. Calling it twice refunds twice,
	/// because totalCreditsCost is not cleared.
	/// </summary>
	public void returnCredits() {
		ApplyCost( -totalCreditsCost );
	}

	/// <summary>
	/// Rebuilds the whole window each time it is shown. The order matters: currLocation must be set
	/// before the tooltips and setProgress, and setProgress must run before the mega-card check,
	/// because that check reads collectionButton.enabled as setProgress leaves it.
	/// </summary>
	private void OnEnable() {
		int indexLocation = BingoApp.Data.GetCurrentGame().LocationIndex;

		checkLowCreditsPowerups();

		// The NUM_GAMES pref defaults to -1 when unset. A genuinely new player with no count sees
		// the background mask, and the count is set to 1. Otherwise the mask is hidden; a negative
		// count stays -1 and a count of 1 becomes 2, and so on, one step per display.
		if (!(App.Player.isReallyNew && PlayerPrefs.GetInt("NUM_GAMES", -1) < 0)) {
			bgMask.SetActive(false);

		if (PlayerPrefs.GetInt("NUM_GAMES", -1) < 0) {
			PlayerPrefs.SetInt("NUM_GAMES", -1);
			}
		else {
			PlayerPrefs.SetInt("NUM_GAMES", PlayerPrefs.GetInt("NUM_GAMES") + 1);
			}
		}
 		else {
			bgMask.SetActive(true);

			PlayerPrefs.SetInt("NUM_GAMES", 1);
			}

		currLocation = LocationsManager.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex);

		// Registers the room as entered with a value of 0 before any progress label is built.
		App.Player.Properties.SetNewRoom(currLocation, 0);

		showTooltipBingos();
		showTooltipCollection();

        NGUITools.SetActive(blackoutRoomGroup, LocationsManager.Instance.getLocationDef(currLocation).isClassicBlackoutRoom);

		roomLabel.text = Localization.Localize(currLocation);

		setProgress();

		// Opens the mega-card panel without visible animation when the player has the required
		// level, the collection tier is finished (setProgress disabled collectionButton) and the
		// location's bingo progress is complete. The tween duration is cut to 0.001 seconds and is
		// restored later by toggleMegaCards. In this case the level starts at 2; otherwise it
		// starts at the game's saved level, or 1 if that is 0 or less.
		if (App.Player.level >= megaCardsLevel && collectionButton.enabled != true &&
			PlayerProgress.getLocationProgress(currLocation) != null &&
			PlayerProgress.getLocationProgress(currLocation).IsComplete) {

				if (showingMegaCards == false) {
					oldMegaCardsTweenDuration = megaCardsTweenPos.duration;
					megaCardsTweenPos.duration = 0.001f;
					megaCardsTweenPos.Play(true);
					resetMegaCards(2);
				}
		}
		else {
			resetMegaCards(
				Game.getInstance().getMegaCardsLevel() <= 0 ? 1 : Game.getInstance().getMegaCardsLevel() );
		}

		Game.getInstance().toggleUIs(false);

		// Re-shows every buy button before constraints hide some. BuyMegaCards is indexed with the
		// same i, so it needs at least as many entries as BuyCards.
		for (var i = 0; i < BuyCards.Count; i++) {

			NGUITools.SetActive(BuyCards[i], true);
			NGUITools.SetActive(BuyMegaCards[i], true);

		}

		NGUITools.SetActive(autoDaubLabel.gameObject, true);

		NGUITools.SetActive(winUpToGroup, false);
		NGUITools.SetActive(bingoInGroup, false);

		lineGroup.transform.localPosition = new Vector3(0, 0, 0);

		// Default description for when no constraint matches: arguments 5 and the card count of
		// the first buy button.
		autoDaubLabel.text = string.Format (Localization.Localize ("cards_select_description"), 5, BuyCards[0].GetComponent<buyCard>().numberOfCards);

		selectionTable.transform.parent.transform.localPosition = new Vector3(0, 0, 0);
		selectionMegaCardsTable.transform.parent.transform.localPosition = new Vector3(0, 0, 0);

		for (var i = 0; i < locationConstraints.Count; i++) {

			if (currLocation == locationConstraints[i].LocationName.ToString()) {

				// Florida hides 6 buy buttons for a really new player and 4 otherwise, whatever
				// the inspector value was.
				if (App.Player.isReallyNew  && currLocation == LocationName.florida.ToString()) {
					locationConstraints[i].BuyCardsNotShown = 6;
				}
				else if (currLocation == LocationName.florida.ToString()) {
					locationConstraints[i].BuyCardsNotShown = 4;
				}

				// Hides the first BuyCardsNotShown buttons, so the value must not exceed
				// BuyCards.Count.
				for (var j = 0; j < locationConstraints[i].BuyCardsNotShown; j++) {

					NGUITools.SetActive(BuyCards[j], false);

				}

                float adjustment = yAdjustment;
                if (currLocation == "petsRock" || currLocation == "highStakes" || currLocation == "towerFall" || currLocation == "waterWell") {
                    adjustment = ySecondAdjustment;
                }

                // Example: Florida for a returning player hides 4, so adjY becomes yAdjustment
                // (-75 by default) and adjX stays 0 because 4 is below 7. Hiding 7 or more also
                // shifts x by xAdjustment (258).
                float adjY = locationConstraints[i].BuyCardsNotShown >= 4 ? adjustment : 0;
				float adjX = locationConstraints[i].BuyCardsNotShown >= 7 ? xAdjustment : 0;

				selectionTable.transform.parent.transform.localPosition = new Vector3(adjX, adjY, 0);
				selectionTable.GetComponent<UIGrid>().repositionNow = true;
				selectionMegaCardsTable.GetComponent<UIGrid>().repositionNow = true;

				// With fewer than 4 hidden, the description quotes the card count of the first
				// visible button, at index BuyCardsNotShown. At 4 or more the description is
				// hidden.
				if( locationConstraints[i].BuyCardsNotShown < 4) {
					autoDaubLabel.text = string.Format (Localization.Localize ("cards_select_description"), 5, BuyCards[locationConstraints[i].BuyCardsNotShown].GetComponent<buyCard>().numberOfCards);
				}

				NGUITools.SetActive(autoDaubLabel.gameObject, locationConstraints[i].BuyCardsNotShown < 4 );

				NGUITools.SetActive(winUpToGroup, locationConstraints[i].winUpTo);
				upToAmountLabel.text = locationConstraints[i].winUpToAmount.ToString();

				NGUITools.SetActive(bingoInGroup, locationConstraints[i].bingoIn);
				bingoInAmountLabel.text = locationConstraints[i].winUpToAmount.ToString();

				lineGroup.transform.localPosition = (bingoInGroup.activeSelf) ? new Vector3(0, lineAdj, 0) : new Vector3(0, 0, 0);

				// When 8 or more are hidden, the single button at showOnlyBuyCard is shown again.
				if (locationConstraints[i].BuyCardsNotShown >= 8) {
					NGUITools.SetActive(BuyCards[locationConstraints[i].showOnlyBuyCard], true);
				}

				break;

			}
		}
	}

	/// <summary>
	/// Copies the location definition's economy values into the current game, then registers it
	/// with GameRoom and loads the game scene. LocationIndex is written first, from the location's
	/// roomId.
	/// </summary>
	private void setNewRoom(LocationDefinition loc) {

		SoundManagerLocal.Instance.PlaySound(SoundType.ENTER_ROOM);

        BingoApp.Data.GetCurrentGame().LocationIndex = LocationsManager.Instance.GetIndexByLocation(loc.roomId);
        LocationDefinition location = loc;

	    BingoApp.Data.GetCurrentGame().CardCost = location.cardCost;
	    BingoApp.Data.GetCurrentGame().CoinSquareLow = location.coinsSquareLow;
	    BingoApp.Data.GetCurrentGame().CoinSquareHigh = location.coinsSquareHigh;
		BingoApp.Data.GetCurrentGame().CreditChest = location.creditsChest;
		BingoApp.Data.GetCurrentGame().CollectionItemPrice = location.collectionItemPrice;
		BingoApp.Data.GetCurrentGame().CollectionMaxTier = location.collectionMaxTier;
		BingoApp.Data.GetCurrentGame().MegaCardsMaxTier = location.megaCardsMaxTier;
		BingoApp.Data.GetCurrentGame().GameEventType = location.gameEventType;

		GameRoom.SetCurrentGame(location);


		SceneTransitionManager.isPlayFromGameScene = true;
		SceneTransitionManager.LoadLevel("Game_Scene");

		Game.getInstance().updateBackground();

		NGUITools.SetActive(gameObject, false);
	}


    /// <summary>
    /// Resets the groups to a collection-only layout, then switches on currLocation. PetsRock and
    /// HighStakes compute their own collection count. TowerFall, WaterWell and Loteria use
    /// ToggleTierUIForRoom. Tournament hides the collection. Any other location also shows bingo
    /// progress and the mega-card collection. The button is re-enabled first because
    /// ToggleTierUIForRoom may disable it.
    /// </summary>
    private void setProgress()
    {
		
		collectionGroup.SetActive(true);
		NGUITools.SetActive(megaCardsCollectionGroup, false);
        bingosGroup.SetActive(false);
        howToPlayGroup.SetActive(true);

		if (collectionButton) {
			collectionButton.enabled = true;
		}
		
        switch (currLocation)
        {
			case "petsRock":
                GameRoom.PetsRock.init();
                Dictionary<string, int> itmsPets = App.Player.Properties.GetItemsByLocation(GameRoom.PetsRock.COLLECTION_NAME);
                int hasItmPets = 0;
                // Each item with a positive count adds at most RoomLevel + 1. Example: at
                // RoomLevel 1 the cap is 2 and the target is 24, so items held 5, 1 and 0 times
                // give "3/24". From RoomLevel 3, or once the target is reached, the label reads
                // tier completed.
                foreach (KeyValuePair<string, int> pair in itmsPets)
                {
                    if (pair.Value <= 0)
                    {
                        continue;
                    }

                    hasItmPets += (pair.Value > (GameRoom.PetsRock.RoomLevel + 1) ? (GameRoom.PetsRock.RoomLevel + 1) : pair.Value);
                }
                int numItmsPets = 12 * (GameRoom.PetsRock.RoomLevel + 1);
                collectionLabel.text = ((GameRoom.PetsRock.RoomLevel < 3 && hasItmPets < numItmsPets) ? string.Format("{0}/{1}", hasItmPets, numItmsPets) :  Localization.Localize("tier_completed"));

                desc.SetActive(true);
                petsRockDesc.SetActive(true);
                jackpotDesc.SetActive(false);
                towerFallDesc.SetActive(false);
                waterWellDesc.SetActive(false);

                collectionClassicSprite.gameObject.SetActive(true);
                collectionTowerFallSprite.gameObject.SetActive(false);
                collectionWaterWellSprite.gameObject.SetActive(false);
                break;

			case "highStakes":
                GameRoom.HighStakes.init();
                Dictionary<string, int> itmsJackpot = App.Player.Properties.GetItemsByLocation(GameRoom.HighStakes.COLLECTION_NAME);
                int hasItmJackpot = 0;
                // Same counting as PetsRock, capped by the HighStakes CollectionLevel instead of
                // RoomLevel.
                foreach (KeyValuePair<string, int> pair in itmsJackpot)
                {
                    if (pair.Value <= 0)
                    {
                        continue;
                    }

                    hasItmJackpot += (pair.Value > (GameRoom.HighStakes.CollectionLevel + 1) ? (GameRoom.HighStakes.CollectionLevel + 1) : pair.Value);
                }
                int numItmsJackpot = 12 * (GameRoom.HighStakes.CollectionLevel + 1);
                collectionLabel.text = ((GameRoom.HighStakes.CollectionLevel < 3 && hasItmJackpot < numItmsJackpot) ? string.Format("{0}/{1}", hasItmJackpot, numItmsJackpot) :  Localization.Localize("tier_completed"));

                desc.SetActive(true);
                petsRockDesc.SetActive(false);
                jackpotDesc.SetActive(true);
                towerFallDesc.SetActive(false);
                waterWellDesc.SetActive(false);

                collectionClassicSprite.gameObject.SetActive(true);
                collectionTowerFallSprite.gameObject.SetActive(false);
                collectionWaterWellSprite.gameObject.SetActive(false);
                break;
			case "tournament":
				
				collectionGroup.SetActive(false);

                desc.SetActive(false);
                petsRockDesc.SetActive(false);
                jackpotDesc.SetActive(false);
                towerFallDesc.SetActive(false);
                waterWellDesc.SetActive(false);
                break;
			case "towerFall":

				desc.SetActive(true);
                petsRockDesc.SetActive(false);
                jackpotDesc.SetActive(false);
                towerFallDesc.SetActive(true);
                waterWellDesc.SetActive(false);

				collectionClassicSprite.gameObject.SetActive(false);
				collectionTowerFallSprite.gameObject.SetActive(true);
				collectionWaterWellSprite.gameObject.SetActive(false);

				ToggleTierUIForRoom();
				break;
			case "waterWell":

				desc.SetActive(true);
                petsRockDesc.SetActive(false);
                jackpotDesc.SetActive(false);
                towerFallDesc.SetActive(false);
                waterWellDesc.SetActive(true);

				collectionClassicSprite.gameObject.SetActive(false);
				collectionTowerFallSprite.gameObject.SetActive(false);
				collectionWaterWellSprite.gameObject.SetActive(true);

				ToggleTierUIForRoom();
				break;
			case "loteria":
	
				desc.SetActive(false);
				petsRockDesc.SetActive(false);
				jackpotDesc.SetActive(false);
				towerFallDesc.SetActive(false);
				waterWellDesc.SetActive(false);

				collectionClassicSprite.gameObject.SetActive(true);
				collectionTowerFallSprite.gameObject.SetActive(false);
				collectionWaterWellSprite.gameObject.SetActive(false);

				ToggleTierUIForRoom();
				break;
			default:

				desc.SetActive(false);
                petsRockDesc.SetActive(false);
                jackpotDesc.SetActive(false);
                towerFallDesc.SetActive(false);
                waterWellDesc.SetActive(false);

				collectionClassicSprite.gameObject.SetActive(true);
				collectionTowerFallSprite.gameObject.SetActive(false);
				collectionWaterWellSprite.gameObject.SetActive(false);


				// Classic locations expect a location progress entry here. The label shows the
				// active reward's progress against its target steps, or tier completed.
				if (!PlayerProgress.getLocationProgress(currLocation).IsComplete) {
					bingosLabel.text = string.Format ("{0}/{1}",
						PlayerProgress.getLocationProgress (currLocation).getActiveReward ().progress,
						PlayerProgress.getLocationProgress (currLocation).getActiveReward ().targetSteps
					);
				} else {
					bingosLabel.text = Localization.Localize ("tier_completed");
                }

				NGUITools.SetActive(megaCardsCollectionGroup, true);

                bingosGroup.SetActive(true);
                howToPlayGroup.SetActive(false);
				
				ToggleTierUIForRoom();
				RefreshMegaCardsUI();

                break;
        }
    }

	/// <summary>
	/// Counts collected items for the current location and writes the collection label. While the
	/// tier is unfinished in a TowerFall, WaterWell or Loteria room, each item adds its owned
	/// count, capped at that room's Economy table entry for the player's rank. In every other case
	/// an owned item counts as 1. Example: a TowerFall cap of 3 with items held 5 and 1 gives 4,
	/// shown against total items times 3.
	/// </summary>
	private void ToggleTierUIForRoom() {

		List<string> itms = LocationsManager.Instance.GetItemsByLocation (currLocation);
		int hasItms = 0;
		// A rank at or above the game's CollectionMaxTier counts as a finished tier. The rank also
		// indexes the Economy tables, so while the tier is unfinished it must stay inside their
		// bounds.
		bool finishedTier = App.Player.Properties.GetRankByLocation (currLocation) >= BingoApp.Data.GetCurrentGame().CollectionMaxTier ? true : false ;

		foreach (string itm in itms) {
			if (!finishedTier) {
				if (GameRoom.room == GameRoom.Room.TowerFall) {
					hasItms += App.Player.Properties.HasCollectionItem(itm) >= Economy.collectionTowerFall[App.Player.Properties.GetRankByLocation(currLocation)] ?
						Economy.collectionTowerFall[App.Player.Properties.GetRankByLocation(currLocation)] : App.Player.Properties.HasCollectionItem(itm);
					continue;
				} else if (GameRoom.room == GameRoom.Room.WaterWell) {
					hasItms += App.Player.Properties.HasCollectionItem (itm) >= Economy.collectionWaterWell [App.Player.Properties.GetRankByLocation (currLocation)] ?
						Economy.collectionWaterWell [App.Player.Properties.GetRankByLocation (currLocation)] : App.Player.Properties.HasCollectionItem (itm);
					continue;
				}
                else if (GameRoom.room == GameRoom.Room.Loteria) {
                    hasItms += App.Player.Properties.HasCollectionItem (itm) >= Economy.collectionLoteria [App.Player.Properties.GetRankByLocation (currLocation)] ?
                        Economy.collectionLoteria [App.Player.Properties.GetRankByLocation (currLocation)] : App.Player.Properties.HasCollectionItem (itm);
                    continue;
                }
            }
            if (App.Player.Properties.HasCollectionItem(itm) <= 0)
            {
                continue;
            }

            hasItms++;
        }

		if (!finishedTier) {
			if (GameRoom.room == GameRoom.Room.TowerFall) {
				collectionLabel.text = string.Format("{0}/{1}", hasItms, BingoApp.Data.getTotalItemsByLocation(currLocation) * Economy.collectionTowerFall[App.Player.Properties.GetRankByLocation(currLocation)]);
			} else if(GameRoom.room == GameRoom.Room.WaterWell) {
				// Worked example: 3 counted copies of one item with a cap of 4 gives floor(75.0) =
				// "75%". A cap of 0 would divide by zero.
				collectionLabel.text = System.Math.Floor ((double)hasItms / (BingoApp.Data.getTotalItemsByLocation(currLocation) * Economy.collectionWaterWell [App.Player.Properties.GetRankByLocation (currLocation)]) * 100).ToString() + "%";
			}
            else if (GameRoom.room == GameRoom.Room.Loteria) {
                collectionLabel.text = string.Format("{0}/{1}", hasItms, BingoApp.Data.getTotalItemsByLocation(currLocation) * Economy.collectionLoteria [App.Player.Properties.GetRankByLocation (currLocation)]);
            }
            else {
				collectionLabel.text = string.Format("{0}/{1}", hasItms, BingoApp.Data.getTotalItemsByLocation(currLocation));
			}

			// collectionButton is enabled here for an unfinished tier and disabled below for a
			// finished one.
			collectionButton.enabled = true;

		} else {
			collectionLabel.text = Localization.Localize("tier_completed");
			collectionButton.enabled = false;
		}

			// WaterWell uses a white label; every other room uses yellow (1, 1, 0).
			collectionLabel.color = GameRoom.room == GameRoom.Room.WaterWell ? new Color(1, 1, 1) : new Color(1, 1, 0);
	}

	/// <summary>
	/// Counts each mega card the player holds at least once, against the location's mega-card
	/// total. A finished mega tier shows tier completed. The button is enabled only in the
	/// unfinished branch and is otherwise left as it was.
	/// </summary>
	private void RefreshMegaCardsUI() {

		List<string> mcs = LocationsManager.Instance.GetMegaCardsByLocation(currLocation);
		int hasMcs = 0;
		bool finishedTier = App.Player.Properties.GetRankMCByLocation (currLocation) >= BingoApp.Data.GetCurrentGame().MegaCardsMaxTier ? true : false ;

		foreach (string mc in mcs) {
			
			if (App.Player.Properties.HasMegaCard(mc) <= 0)
			{
				continue;
			}
			
			hasMcs++;
		}

        if (!finishedTier)
        {
			megaCardsCollectionLabel.text = string.Format("{0}/{1}", hasMcs, LocationsManager.Instance.GetMegaCardsCountByLocation(currLocation));
			megaCardsCollectionButton.enabled = true;
		} else {
			megaCardsCollectionLabel.text = Localization.Localize("tier_completed");
		}
	}


	
	/// <summary>
	/// PetsRock and HighStakes open CollectionsPopup; all other locations use
	/// CollectionsNewNormalPopup. Either way the tooltips are hidden.
	/// </summary>
	private void openCollectionItems () {

		if (currLocation == "petsRock" || currLocation == "highStakes") {
			ConnectionlessPopupManager.GetWindow<CollectionsPopup>().onMenuActivate(currLocation);
			ConnectionlessPopupManager.EnableWindow<CollectionsPopup>(128, false);
		}
		else {
			ConnectionlessPopupManager.GetWindow<CollectionsNewNormalPopup>().showCollectionItems(currLocation, BingoApp.Data.GetCurrentGame().LocationIndex);
		}

		NGUITools.SetActive(toolTipsGroup, false);
	}

	private void openMegaCardsCollection() {

		ConnectionlessPopupManager.GetWindow<CollectionsNewNormalPopup>().showCollectionItems(
			currLocation, BingoApp.Data.GetCurrentGame().LocationIndex, false, 0, true);

		NGUITools.SetActive(toolTipsGroup, false);
	}

	/// <summary>
	/// Mega cards are offered only in locations outside the six special rooms, and only once the
	/// player reaches megaCardsLevel. The mega group then replaces the title; otherwise the title
	/// is shown and the group hidden.
	/// </summary>
	private void resetMegaCards(int resetMegaCardsLevel = 1) {
		if (currLocation != "petsRock" && currLocation != "highStakes" && currLocation != "tournament" &&
			currLocation != "towerFall" && currLocation != "waterWell" && currLocation != "loteria"  &&
			App.Player.level >= this.megaCardsLevel) {

			currMegaCards = resetMegaCardsLevel;
			setMegaCards();
				NGUITools.SetActive(megaCardsGroup, true);
				titleLabel.gameObject.SetActive(false);
				
			} else {
			NGUITools.SetActive(megaCardsGroup, false);
            titleLabel.gameObject.SetActive(true);
		}
	}



	/// <summary>
	/// Refreshes the labels from the Economy tables at index currMegaCards, then passes the level
	/// to each mega buy button and updates the arrow buttons. currMegaCards must be a valid index
	/// into both tables.
	/// </summary>
	private void setMegaCards() {

		megaCardsTopSubLabel.text = string.Format(Localization.Localize("megaCards_itemswheel", "{0} COLLECTION ITEMS/WHEEL"), Economy.megaCardsItemsWheel[currMegaCards]);
		megaCardsTopMulLabel.text = string.Format(Localization.Localize("megaCards_mul", "{0}X MEGA"), Economy.megaCardsMultiplier[currMegaCards]);
		megaCardsBtmMulLabel.text = string.Format("{0}X", Economy.megaCardsMultiplier[currMegaCards]);

		for (var i = 0; i < BuyMegaCards.Count; i++) {

			BuyMegaCards[i].GetComponent<buyCard>().UpdateCardSelection(currMegaCards);

		}

        updateMegaCardsDownButtons();
	}

	/// <summary>
	/// Restores the tween duration saved in OnEnable so that later toggles animate at normal speed.
	/// </summary>
	private void toggleMegaCards() {
		megaCardsTweenPos.duration = oldMegaCardsTweenDuration;
		showingMegaCards = !showingMegaCards;
	}

	/// <summary>
	/// Does nothing unless the panel is marked as shown; otherwise it resets the tween and clears
	/// the flag.
	/// </summary>
	public void resetToNoMegaCards() {

		if (showingMegaCards == false) {
			return;
		}

		megaCardsTweenPos.Reset();
		showingMegaCards = false;
	}

	/// <summary>
	/// Stops at the last index of megaCardsMultiplier. Example: a table of length 5 allows levels 1
	/// to 4.
	/// </summary>
	private void upMegaCardsLevel () {
		if ( currMegaCards >= Economy.megaCardsMultiplier.Length - 1) {
			return;
		}
		currMegaCards++;

        setMegaCards();
	}


	/// <summary>
	/// Level 1 is the floor, so index 0 of the tables is never chosen through these buttons.
	/// </summary>
	private void downMegaCardsLevel () {
		if ( currMegaCards <= 1) {
			return;
		}
		currMegaCards--;

        setMegaCards();
	}

	/// <summary>
	/// Hides each arrow at its end of the 1 to Length-1 range, so the limits in up and down are not
	/// reached through the UI.
	/// </summary>
	private void updateMegaCardsDownButtons() {

		NGUITools.SetActive(megaCardsDownButton, currMegaCards > 1);
		NGUITools.SetActive(megaCardsUpButton, currMegaCards < Economy.megaCardsMultiplier.Length - 1);

	}

	/// <summary>
	/// The static changingScene guard makes only the first call count a game and load the menu. It
	/// increments GAMES_PLAYED_KEY in PLAYER_STATS, adding it at 1 if absent, and saves before the
	/// scene load.
	/// </summary>
	public void finishedReportScreens() {

		if (changingScene) {
			return;
		}

		changingScene = true;

		if (App.Player.PLAYER_STATS.ContainsKey(Game.GAMES_PLAYED_KEY)) {
			App.Player.PLAYER_STATS[Game.GAMES_PLAYED_KEY]++;
		}
		else {
			App.Player.PLAYER_STATS.Add(Game.GAMES_PLAYED_KEY, 1);
		}

		App.Player.SaveState();
		SceneTransitionManager.LoadLevel("Menu_Scene");
	}

	


	/// <summary>
	/// Shows the bingo-progress tooltip only when the location has unfinished progress and the
	/// TOOLTIP_BINGO pref is positive; unset reads -1. After showing, the pref is set to -2, so the
	/// tooltip stays off until other code raises it again.
	/// </summary>
	private void showTooltipBingos() {

		LocationProgress locationProgress = PlayerProgress.getLocationProgress(currLocation);

		if (locationProgress == null) {
			return;
        }

		if (locationProgress.IsComplete) {
			return;
        }

		LocationReward activeReward = locationProgress.getActiveReward();

		if ( PlayerPrefs.GetInt("TOOLTIP_BINGO", -1) <= 0) {
			return;
		}

		toolTipBingosNumLabel.text = string.Format("{0}/{1}", activeReward.progress, activeReward.targetSteps);
		// The remaining-steps argument is targetSteps minus progress; for example 7 of 10 gives 3.
		toolTipBingosLabel.text = string.Format(Localization.Localize("player_progress_tooltip"), (activeReward.targetSteps - activeReward.progress));


		toolTipBingos.SetActive(true);
		toolTipCollection.SetActive(false);
		toolTipsGroup.SetActive(true);

		// Reset
		PlayerPrefs.SetInt("TOOLTIP_BINGO", -2);
	}

	/// <summary>
	/// Shows the collection tooltip only when TOOLTIP_COLL is positive and the stored location
	/// index matches the current game. Both prefs then return to -1. OnEnable calls this after
	/// showTooltipBingos, so when both are armed the collection tooltip replaces the bingo one.
	/// </summary>
	private void showTooltipCollection() {

		if( PlayerPrefs.GetInt("TOOLTIP_COLL", -1) > 0 &&
				BingoApp.Data.GetCurrentGame().LocationIndex == PlayerPrefs.GetInt("TOOLTIP_GAME_LOCATION", -1)   ) {

			toolTipCollectionNumLabel.text = string.Format("{0}/{1}", BingoApp.Data.getItemsCollectedByLocation(currLocation), BingoApp.Data.getTotalItemsByLocation(currLocation));
			toolTipCollectionLabel.text = Localization.Localize("collection_tooltip");

			toolTipBingos.SetActive(false);
			toolTipCollection.SetActive(true);
			toolTipsGroup.SetActive(true);

			// Reset
			PlayerPrefs.SetInt("TOOLTIP_COLL", -1);
			PlayerPrefs.SetInt("TOOLTIP_GAME_LOCATION", -1);
		}
	}

	/// <summary>
	/// Shows the low-credits warning when credits are below four times the card cost; a card cost
	/// of 10 warns below 40. The low-powerups warning uses the same threshold as PlayBingoCards.
	/// </summary>
	private void checkLowCreditsPowerups() {

		lowCreditsGroup.SetActive(false);

        if (App.Player.credits < (decimal)(BingoApp.Data.GetCurrentGame().CardCost * 4)) {
            lowCreditsGroup.SetActive(true);
        }

		lowPowerupsGroup.SetActive(false);
		if(App.Player.Properties.powerups_count < Economy.minimalLowPowerups) {
			lowPowerupsGroup.SetActive(true);
		}
	}

    /// <summary>
    /// Handler for the "UpdatePlayerStats" notification; it re-evaluates both warnings while the
    /// window is open.
    /// </summary>
    void UpdatePlayerStats(Notification notification)
    {
        checkLowCreditsPowerups();
    }

	/// <summary>
	/// Switches the shared HowToPlayPopup into its mega-card mode before showing it.
	/// </summary>
	private void openMegaCardsInfo() {
		HowToPlayPopup htpp = ConnectionlessPopupManager.GetWindow<HowToPlayPopup>();
		htpp.isMegaCardsInfo (true);
		NGUITools.SetActive(htpp.gameObject, true);
	}
}
