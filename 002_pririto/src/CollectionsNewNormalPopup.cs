/*
 * Shows the collection popup for one location, fills its item slots, and lets the player buy a
 * random item or claim a tier reward. showCollectionItems picks which item list and reward table
 * apply for the current room or for mega cards, then builds the page. Item slots, buttons and
 * labels are refreshed by setCollectionItems, checkRandomItemButton, checkTotalItemsButton and
 * setCollectionTierReward, and these run again after every change. The random-item spin and the
 * reward coin animation hide the close button until they finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class CollectionsNewNormalPopup : MonoBehaviour 
{

	/// <summary>
	/// Slot group and lists for the default and Loteria or mega-card layouts; currCollectionItems
	/// points at one of these lists or at the TowerFall or WaterWell list.
	/// </summary>
	public GameObject collectionItemsGroup;
	public List<CollectionItemNew> collectionItems;
	public List<CollectionItemNew> collectionFullItems;
	
	/// <summary>
	/// Slot group and items used only when the room is TowerFall.
	/// </summary>
	public GameObject towerFallCollectionItemsGroup;
	public List<CollectionItemNew> towerFallCollectionItems;

	/// <summary>
	/// WaterWell layout, which shows progress as a percent label and bar instead of a count
	/// fraction.
	/// </summary>
	public GameObject waterWellCollectionItemsGroup;
	public List<CollectionItemNew> waterWellCollectionItems;
	public UILabel waterWellPercentLabel;
	public SpriteOverlayProgressBar waterWellProgressBar;
	
	public UILabel popupTitle;
	public UILabel randomItemAmtLabel;
	public UIButton randomItemButton;

	public UILabel tierRewardLabel;
	public UILabel tierRewardAmtLabel;
	public GameObject tierRewardCredits;
	public GameObject tierRewardPowerups;

	public UIButton collectionItemTotalButton;
	public UILabel collectionItemTotalLabel;

	public GameObject tierRewardGroup;
	public GameObject tierCompletedGroup;

	public GameObject closeButton;
	public TweenPosition randomItemTween; // tweens the random button items spinner
	public UISprite randomItemSprite; //shows the item its picking before resulting in the correct answer
	public TweenPosition statViewTweenPos; // Tween to the top for statview when collecting rewards

	public ParticleSystem creditsSystem;
	public GameObject[] leftRightArrows;

	/// <summary>
	/// Location index passed to showCollectionItems; only index 0 can unlock the achievement in
	/// updateCollectionProgressBar.
	/// </summary>
	int currentLocIndex = 0;
	string currentLocation;
	/// <summary>
	/// Number of spin steps left in the random-item animation; each step lasts about 0.15 s.
	/// </summary>
	float animateCountdown = 0f;
	/// <summary>
	/// Sprite name of the item granted by GainRandomItem, chosen on the last spin step.
	/// </summary>
	string randomItemGet; //decides what item to get with the randomItem button

	/// <summary>
	/// Slots of the active layout; every paging and slot loop uses its count as the page size.
	/// </summary>
	System.Collections.Generic.List<CollectionItemNew> currCollectionItems;
	/// <summary>
	/// Highest rank for the location, taken from CollectionMaxTier or MegaCardsMaxTier; reaching it
	/// counts as completed.
	/// </summary>
	private int collectionMaxTier = 1;
	/// <summary>
	/// Tweened down by CollectEffect; each tween update emits one coin particle.
	/// </summary>
	public int collectionAnimationAmount { get; set; }

	/// <summary>
	/// Reward per rank, indexed by the player's rank; a rank at or past its length counts as
	/// completed here too.
	/// </summary>
	private int[] collectionRewards;
	/// <summary>
	/// Zero-based page of items shown in the slots.
	/// </summary>
	int pageIndex = 0;

	/// <summary>
	/// True when the popup shows mega cards; this switches item lists, ranks and reward tables.
	/// </summary>
	private bool isMegaCards;

	/// <summary>
	/// Set when the post-reward timeout finishes, so OnDisable restores the stat view only if the
	/// popup closes before then.
	/// </summary>
	private bool timedOut;
    /// <summary>
    /// Reward multiplier: 2 while the double collection reward timed sale is active, otherwise 1.
    /// </summary>
    private int perkMul = 1;

	/// <summary>
	/// Each time the popup opens, the stat view snaps back to its start position and the timeout
	/// flag clears.
	/// </summary>
	private void OnEnable()
	{
        if (GameRoom.room == GameRoom.Room.WaterWell)
            MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.WATERWELL_SPLASH);
		ResetTweenPos();
		timedOut = false;
	}
	
	/// <summary>
	/// Closing during the reward animation tweens the stat view back and restores the close button.
	/// </summary>
	void OnDisable()
	{
		if (!timedOut)
		{
			StopCoroutine("waitForTimeout");
			statViewTweenPos.Play(false);
			closeButton.SetActive(true);
		}
	}

	/// <summary>
	/// Entry point that configures and shows the popup. collectionMaxTier must be set before
	/// setCollectionTierReward, checkRandomItemButton and checkTotalItemsButton, because all three
	/// compare the rank against it.
	/// </summary>
	public void showCollectionItems(string currLocation, int locIndex, bool usePriority = false, int priority = 0, bool megaCards = false) //adds items to the Collectibles Popup
	{
        // Reset on each call, so a sale that has ended stops doubling rewards.
        perkMul = 1;
        if (TimedSalesHandler.Instance != null && TimedSalesHandler.Instance.IsTimedSaleActive(SaleType.TimedSale7_2xCollectionReward))
            perkMul = 2;

		isMegaCards = megaCards;
		for (int i = 0; i < leftRightArrows.Length; i++)
		{
			leftRightArrows[i].SetActive(false);
		}
		pageIndex = 0;
		// TowerFall, WaterWell and Loteria or mega cards hide the random-item button; only the
		// default branch shows it.
		if (GameRoom.room == GameRoom.Room.TowerFall)
		{
			towerFallCollectionItemsGroup.SetActive(true);
			waterWellCollectionItemsGroup.SetActive(false);
			collectionItemsGroup.SetActive(false);
			currCollectionItems = towerFallCollectionItems;
			randomItemButton.gameObject.SetActive(false);
			collectionRewards = Economy.collectionTierRewardsTowerFall;
		}
		else if (GameRoom.room == GameRoom.Room.WaterWell)
		{
			towerFallCollectionItemsGroup.SetActive(false);
			waterWellCollectionItemsGroup.SetActive(true);
			collectionItemsGroup.SetActive(false);
			currCollectionItems = waterWellCollectionItems;
			randomItemButton.gameObject.SetActive(false);
			collectionRewards = Economy.collectionTierRewardsWaterWell;
		}
		else if (GameRoom.room == GameRoom.Room.Loteria || isMegaCards)
		{
			towerFallCollectionItemsGroup.SetActive(false);
			waterWellCollectionItemsGroup.SetActive(false);
			collectionItemsGroup.SetActive(true);
			currCollectionItems = collectionFullItems;
			randomItemButton.gameObject.SetActive(false);
			collectionRewards = !isMegaCards ? Economy.collectionTierRewardsLoteria : Economy.megaCardsTierRewards;
			NGUITools.SetActive(leftRightArrows[(int) GameRoom.Dir.EAST], !isMegaCards);
		}
		else
		{
			// The full-item slots share collectionItemsGroup with the default slots, so they are
			// hidden here to keep only the smaller set visible.
			foreach(CollectionItemNew item in collectionFullItems){
				item.gameObject.SetActive(false);
			}
			towerFallCollectionItemsGroup.SetActive(false);
			waterWellCollectionItemsGroup.SetActive(false);
			collectionItemsGroup.SetActive(true);
			currCollectionItems = collectionItems;
			randomItemButton.gameObject.SetActive(true);
			collectionRewards = Economy.collectionTierRewards;
		}

		closeButton.SetActive(true);
		randomItemTween.enabled = false;
		randomItemSprite.gameObject.SetActive(false);

		// Slots are hidden first because setCollectionItems activates only those with an item,
		// leaving leftover slots hidden.
		for (int i = 0; i < currCollectionItems.Count; i++) //deactivate items before call setCollectionItems
		{
			currCollectionItems[i].gameObject.SetActive(false);
		}
		currentLocIndex = locIndex;
		currentLocation = currLocation;
		setCollectionItems();

		// Mega cards have their own tier cap.
		collectionMaxTier = !isMegaCards ? BingoApp.Data.GetCurrentGame().CollectionMaxTier : BingoApp.Data.GetCurrentGame().MegaCardsMaxTier;

		setCollectionTierReward();
		
		popupTitle.text =
            !isMegaCards ? 
            string.Format("{0} {1}", Localization.Localize(currentLocation,string.Empty), Localization.Localize("collection_upper",string.Empty)) 
            : string.Format(Localization.Localize("megaCards_collection_upper", "{0} MEGA CARDS\nCOLLECTION"), Localization.Localize(currentLocation, string.Empty));

		randomItemAmtLabel.text = BingoApp.Data.GetCurrentGame().CollectionItemPrice.ToString();
		checkRandomItemButton();

		checkTotalItemsButton(isMegaCards, currentLocation);

		// With usePriority the popup is queued through the windows manager rather than activated
		// at once.
		if (usePriority)
		{
			AbstractWindowsManager.Instance.AddToQueue(this.gameObject, priority);
		}
		else
		{
			this.gameObject.SetActive(true);
		}

        // The button that grants items is visible only on company devices.
        QAHackGetCollectionItemButton.SetActive(AllowedDevices.CompanyDevice());
	}
	
	/// <summary>
	/// Returns how many of the item the player owns, read from mega cards or regular collection
	/// items.
	/// </summary>
	int getQuantityForItem(string itemName, bool checkMegaCards)
	{
		return !checkMegaCards ? App.Player.Properties.HasCollectionItem(itemName) : App.Player.Properties.HasMegaCard(itemName);
	}
	
	/// <summary>
	/// Fills the slots for the current page. Slot i shows item pageIndex × slot count + i; with 8
	/// slots and 12 items, page 1 fills slots 0–3 with items 8–11 and stops there.
	/// </summary>
	void setCollectionItems() //sets which collectible does and doesnt have to be bought
	{
		List<string> itemsNames = !isMegaCards ? MonoSingletonSelfGenerating<LocationsManager>.Instance.GetItemsByLocation(currentLocation) : MonoSingletonSelfGenerating<LocationsManager>.Instance.GetMegaCardsByLocation(currentLocation);
		for (int i = 0; i < currCollectionItems.Count; i++)
		{
			if (pageIndex*currCollectionItems.Count + i < itemsNames.Count) // Avoids IndexOutOfRange
			{
				setCollectionItem(i, itemsNames[pageIndex*currCollectionItems.Count + i], getQuantityForItem(itemsNames[pageIndex*currCollectionItems.Count+ i], isMegaCards), isMegaCards);
			}
			else
			{
				break;
			}
		}
	}
	
	/// <summary>
	/// Activates a slot and passes it the item name, owned count and mega-card flag.
	/// </summary>
	void setCollectionItem(int index, string item, int quantity, bool megaCards)
	{
		currCollectionItems[index].gameObject.SetActive(true);
		currCollectionItems[index].setup(index, item, quantity, megaCards);
	}

	/// <summary>
	/// Unlocks an achievement once every item at location index 0 has been collected.
	/// </summary>
	void updateCollectionProgressBar()
	{
		if (currentLocIndex == 0)
		{
			if(BingoApp.Data.getItemsCollectedByLocation(currentLocation) >= BingoApp.Data.getTotalItemsByLocation(currentLocation))
			{
				AchievementsManager.UnlockAchievement(AchievementsManager.BINGO_COMPLETE_FLORIDA_ITEMS);
			}
		}
	}
    
    /// <summary>
    /// Does nothing when coins fall short of the item price. Otherwise it charges the price,
    /// records the purchase and goal events, locks the buttons and close button, and starts a
    /// 20-step spin.
    /// </summary>
    void randomCollectionItem()
	{
		if (App.Player.Properties.coins >= BingoApp.Data.GetCurrentGame().CollectionItemPrice){
			App.Player.Properties.coins -= BingoApp.Data.GetCurrentGame().CollectionItemPrice;
			App.Tracker.track(BingoEvents.COINS_SPENT_ON_ITEMS, "Amount", BingoApp.Data.GetCurrentGame().CollectionItemPrice);
			App.Tracker.track(BingoEvents.ITEMS_BOUGHT_WITH_COINS, "Amount", 1);
			Dictionary<string, object> attribs = new Dictionary<string, object>();
			attribs.Add("room_item", currentLocation);
			DailyGoalsManager.sendEvent(GoalType.Purchase, (int)GoalVariation.PurchaseType.GetItem, 1, null, false, attribs);
			randomItemButton.isEnabled = false;
			collectionItemTotalButton.isEnabled = false;
			closeButton.SetActive(false);
			randomItemTween.Reset();
			randomItemSprite.gameObject.SetActive(true);

			animateCountdown = 20f;
			animateRandomItem();
		}
	}
	
	/// <summary>
	/// Enables the button only when the player can afford an item and the location rank is below
	/// both the tier cap and the reward table length.
	/// </summary>
	void checkRandomItemButton() // Activate the random button if the player has enough coins
	{
		if (App.Player.Properties.coins >= BingoApp.Data.GetCurrentGame().CollectionItemPrice &&
			App.Player.Properties.GetRankByLocation(currentLocation) < collectionMaxTier &&
			App.Player.Properties.GetRankByLocation(currentLocation) < collectionRewards.Length)
		{
			randomItemButton.isEnabled = true;
			randomItemButton.UpdateColor(true, true);
		}
		else
		{
			randomItemButton.isEnabled = false;
			randomItemButton.UpdateColor(false, true);
		}
	}

	/// <summary>
	/// Runs alongside the randomItem coroutine, and each step calls the other again. With the
	/// countdown at 20, steps 20 through 2 show random sprites; at 1 the real item is granted, and
	/// the final step shows it. At 0 the spinner tweens onto the slot showing that item.
	/// </summary>
	void animateRandomItem()
	{
		if (animateCountdown > 0)
		{
			// The item is granted one step early, so the last coroutine step can display its
			// sprite.
			if (animateCountdown <= 1)
			{
				randomItemGet = App.Player.Properties.GainRandomItem(currentLocation);
			}
			StartCoroutine(randomItem(.15f));
		}
		else
		{
			// Defaults to slot 0 when no slot shows the granted sprite, for example when it is on
			// another page.
			int getNumber = 0;
			for (int i = 0; i < currCollectionItems.Count; i++)
			{
				if (currCollectionItems[i].collectionItemSprite.spriteName == randomItemGet)
				{
					getNumber = i;
				}
			}

			randomItemTween.enabled = false;
			// Retargets the tween at the chosen slot's position, then restarts it from its
			// beginning.
			randomItemTween.to = currCollectionItems[getNumber].gameObject.transform.localPosition;
			randomItemTween.Reset();
			randomItemTween.enabled = true;
			randomItemTween.Play(true);
			// Leaves the 1.25 s tween time to land before the UI is refreshed.
			Invoke("stopRandomGetItem", 1.25f);
		}
	}

	/// <summary>
	/// A single spin step: it waits, beeps, counts down, swaps the sprite, then hands back to
	/// animateRandomItem.
	/// </summary>
	IEnumerator randomItem(float delay)
	{
		yield return new WaitForSeconds(delay);
		MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.BEEP_2);
		// Runs before the check below, so the step that reaches 0 shows the granted item.
		animateCountdown--;

		if (animateCountdown <= 0)
		{
			randomItemSprite.spriteName = randomItemGet;
		}
		else
		{
			// Intermediate steps show a random entry from the location's item list.
			randomItemSprite.spriteName = MonoSingletonSelfGenerating<LocationsManager>.Instance.GetItemsByLocation(currentLocation)[RandomSet.singleInRange(0, MonoSingletonSelfGenerating<LocationsManager>.Instance.GetItemsByLocation(currentLocation).Count - 1)];
		}
		randomItemSprite.MakePixelPerfect();
		
		animateRandomItem();
	}

	/// <summary>
	/// Ends the spin: it restores the close button, hides the spinner, and refreshes slots, buttons
	/// and listeners with the new item count.
	/// </summary>
	void stopRandomGetItem()
	{
		MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.BEEP_28);

		closeButton.SetActive(true);
		randomItemTween.enabled = false;
		randomItemSprite.gameObject.SetActive(false);
		updateCollectionProgressBar();
		checkRandomItemButton();
		setCollectionItems();
        checkTotalItemsButton(isMegaCards, currentLocation);
		NotificationCenter.DefaultCenter.PostNotification(this, "setProgress");
	}

	/// <summary>
	/// Shows either the completed state or the next tier's number and reward. Default rooms scale
	/// the reward by card cost: a reward of 5, a card cost of 2 and perkMul 2 show "+20".
	/// </summary>
	void setCollectionTierReward()
	{
		int locationRank = getLocationRank();

		// Guards the collectionRewards index below against running past the table.
		if (locationRank >= collectionMaxTier || locationRank >= collectionRewards.Length)
		{
			tierRewardGroup.SetActive(false);
			tierCompletedGroup.SetActive(true);

			//turns all the collectible pictures to the full display picture
			for (int i = 0; i < currCollectionItems.Count; i++)
			{
				currCollectionItems[i].LightUpCollectionItem();
			}
		}
		else
		{
			tierRewardGroup.SetActive(true);
			tierCompletedGroup.SetActive(false);
			
			// The else branch only runs when the rank is below collectionMaxTier, so this gives
			// rank + 1.
			int tierNum = locationRank >= collectionMaxTier ? collectionMaxTier : locationRank + 1;
			if (tierNum <= collectionMaxTier)
			{
				tierRewardLabel.text = String.Format(Localization.Localize("collection_new_tier", string.Empty), tierNum);
			}

            if (GameRoom.room == GameRoom.Room.TowerFall || GameRoom.room == GameRoom.Room.WaterWell || GameRoom.room == GameRoom.Room.Loteria)
				tierRewardAmtLabel.text = "+" + (collectionRewards[locationRank] * perkMul).ToString();
			else
                tierRewardAmtLabel.text = "+" + (collectionRewards[locationRank] * BingoApp.Data.GetCurrentGame().CardCost * perkMul).ToString();
			
			// In default rooms an odd tier, which is an even rank, shows the powerups icon. This
			// matches collectTierRewards, where an even index grants powerups.
			if (tierNum % 2 > 0 && !isMegaCards && GameRoom.room != GameRoom.Room.TowerFall && GameRoom.room != GameRoom.Room.WaterWell && GameRoom.room != GameRoom.Room.Loteria)
			{
				tierRewardCredits.SetActive(false);
				tierRewardPowerups.SetActive(true);
			}
			else
			{
				tierRewardPowerups.SetActive(false);
				tierRewardCredits.SetActive(true);
			}
		}
	}
    
    /// <summary>
    /// Pays out the reward for the current tier, turns in the required items, refreshes the whole
    /// popup and saves. Both indices clamp to the last reward, so a rank of 7 with a 5-entry table
    /// uses index 4.
    /// </summary>
    void collectTierRewards() //collects the rewards
	{
		int TierRewardIndex = 0;
		int TierRewardIndexLocal = 0;
		
		// If the rank reaches the table length, the index is clamped to the last reward.
		if( getLocationRank() >= collectionRewards.Length )
			TierRewardIndex = collectionRewards.Length - 1;
		else
			TierRewardIndex = getLocationRank();
		
		// A second index from the regular rank, used in special rooms and for the per-rank turn-in
		// tables.
		if( App.Player.Properties.GetRankByLocation(currentLocation) >= collectionRewards.Length )
			TierRewardIndexLocal = collectionRewards.Length - 1;
		else
			TierRewardIndexLocal = App.Player.Properties.GetRankByLocation(currentLocation);
		
		// Mega cards get credits scaled by card cost; TowerFall, WaterWell and Loteria get flat
		// credits. Both start the coin animation.
		if( isMegaCards || GameRoom.room == GameRoom.Room.TowerFall || GameRoom.room == GameRoom.Room.WaterWell || GameRoom.room == GameRoom.Room.Loteria )
		{
			if( isMegaCards )
			{
				App.Player.AddCredits( collectionRewards[ TierRewardIndex ] * BingoApp.Data.GetCurrentGame().CardCost * perkMul, true );
			}
			else
			{
				App.Player.AddCredits( collectionRewards[ TierRewardIndexLocal ] * perkMul, true );
			}
			// The particle count comes from the unscaled reward, without card cost or perkMul.
			CollectEffect( collectionRewards[ TierRewardIndexLocal ] );
		}
		else
		{
			// Default rooms alternate between the two reward kinds: even indices give powerups,
			// odd ones give credits.
			if( (TierRewardIndex) % 2 <= 0)
			{            
                App.Player.Properties.PurchasedPowerups(collectionRewards[TierRewardIndex] * BingoApp.Data.GetCurrentGame().CardCost * perkMul);	
				NotificationCenter.DefaultCenter.PostNotification( this, "UpdatePlayerStats" );
			}
			else
			{
                App.Player.AddCredits(collectionRewards[TierRewardIndex] * BingoApp.Data.GetCurrentGame().CardCost * perkMul, true);
				NotificationCenter.DefaultCenter.PostNotification( this, "UpdatePlayerStats" );
			}
		}
		
		// Special rooms turn in their per-rank item count; other rooms turn in one of each item.
		if (GameRoom.room == GameRoom.Room.TowerFall)
		{
            App.Player.Properties.TurnInCollection(currentLocation, Economy.collectionTowerFall[TierRewardIndexLocal], false);
		}
		else if (GameRoom.room == GameRoom.Room.WaterWell)
		{
			MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.WATERWELL_SPLASH);
			App.Player.Properties.TurnInCollection(currentLocation, Economy.collectionWaterWell[TierRewardIndexLocal], false);
		}
		else if (GameRoom.room == GameRoom.Room.Loteria)
		{
			App.Player.Properties.TurnInCollection(currentLocation, Economy.collectionLoteria[TierRewardIndexLocal], false);
		}
		else
		{
			App.Player.Properties.TurnInCollection(currentLocation, 1, isMegaCards);
		}
		
		// Turning in changes counts and rank, so every derived view is rebuilt before the state is
		// saved.
		updateCollectionProgressBar();
		checkRandomItemButton();
		setCollectionItems();
        checkTotalItemsButton(isMegaCards, currentLocation);
		setCollectionTierReward();
		NotificationCenter.DefaultCenter.PostNotification( this, "setProgress" );
		App.Player.SaveState();
	}
	
    /// <summary>
    /// Sets the progress label and the claim button, and returns whether a reward can be claimed.
    /// At the tier cap it returns false early and leaves the button and label as they were.
    /// </summary>
    public bool checkTotalItemsButton(bool checkMegaCards, string thisLocation) //used to check if the Collection Progress button should be active
	{
		if ((!checkMegaCards && App.Player.Properties.GetRankByLocation(thisLocation) >= BingoApp.Data.GetCurrentGame().CollectionMaxTier) ||
		    (checkMegaCards && App.Player.Properties.GetRankMCByLocation(thisLocation) >= BingoApp.Data.GetCurrentGame().MegaCardsMaxTier))
		{
			return false;
		}
	
		List<string> itemsNames = !checkMegaCards ? MonoSingletonSelfGenerating<LocationsManager>.Instance.GetItemsByLocation(thisLocation) : MonoSingletonSelfGenerating<LocationsManager>.Instance.GetMegaCardsByLocation(thisLocation);
		int count = 0;
			
		//count is total amt of items with more than 1, but max out at tier requirements
		foreach (string item in itemsNames)
		{
			// Special rooms count each item up to the current rank's requirement. With a
			// requirement of 3 and holdings 5, 1 and 0, count = 3 + 1 + 0 = 4, out of 3 × 3 = 9.
			if (GameRoom.room == GameRoom.Room.TowerFall && App.Player.Properties.GetRankByLocation(thisLocation) < collectionMaxTier)
			{
				count += getQuantityForItem(item, checkMegaCards) >= Economy.collectionTowerFall[App.Player.Properties.GetRankByLocation(thisLocation)] ? Economy.collectionTowerFall[App.Player.Properties.GetRankByLocation(thisLocation)] : getQuantityForItem(item, checkMegaCards);
			}
			else if (GameRoom.room == GameRoom.Room.WaterWell && App.Player.Properties.GetRankByLocation(thisLocation) < collectionMaxTier)
			{
				count += getQuantityForItem(item, checkMegaCards) >= Economy.collectionWaterWell[App.Player.Properties.GetRankByLocation(thisLocation)] ? Economy.collectionWaterWell[App.Player.Properties.GetRankByLocation(thisLocation)] : getQuantityForItem(item, checkMegaCards);
			}
			else if (GameRoom.room == GameRoom.Room.Loteria && App.Player.Properties.GetRankByLocation(thisLocation) < collectionMaxTier)
			{
				count += getQuantityForItem(item, checkMegaCards) >= Economy.collectionLoteria[App.Player.Properties.GetRankByLocation(thisLocation)] ? Economy.collectionLoteria[App.Player.Properties.GetRankByLocation(thisLocation)] : getQuantityForItem(item, checkMegaCards);
			}
			else
			{
				if (getQuantityForItem(item, checkMegaCards) > 0)
				{
					count += 1;
				}
			}
		}

		// TowerFall and Loteria show count/target; at the cap they show the last table entry
		// twice. Default rooms show owned/total items.
		if (GameRoom.room == GameRoom.Room.TowerFall)
		{
			if (App.Player.Properties.GetRankByLocation(thisLocation) < collectionMaxTier)
			{
				collectionItemTotalLabel.text = count.ToString() + "/" + (itemsNames.Count * Economy.collectionTowerFall[App.Player.Properties.GetRankByLocation(thisLocation)]).ToString();
			}
			else
			{
				int temp = Economy.collectionTowerFall[Economy.collectionTowerFall.Length-1];
				collectionItemTotalLabel.text = temp.ToString() + "/" + temp.ToString();
			}
		}
		else if (GameRoom.room == GameRoom.Room.WaterWell)
		{
			collectionItemTotalLabel.text = Localization.Localize("collection_claim_rewards",string.Empty);
			// WaterWell shows a percent of item count times the per-rank requirement instead of a
			// fraction. For example, floor(7 / 20 × 100) = 35%.
			double progressPercent = Math.Floor(((double)count/(itemsNames.Count * Economy.collectionWaterWell[App.Player.Properties.GetRankByLocation(thisLocation)]))*100);
			waterWellPercentLabel.text = progressPercent.ToString() + "%";
			waterWellProgressBar.adjustProgress((float)progressPercent);
		}
		else if (GameRoom.room== GameRoom.Room.Loteria)
		{
			if (App.Player.Properties.GetRankByLocation(thisLocation) < collectionMaxTier)
			{
				collectionItemTotalLabel.text = count.ToString() + "/" + (itemsNames.Count * Economy.collectionLoteria[App.Player.Properties.GetRankByLocation(thisLocation)]).ToString();
			}
			else
			{
				int temp = Economy.collectionLoteria[Economy.collectionLoteria.Length - 1];
				collectionItemTotalLabel.text = temp.ToString() + "/" + temp.ToString();
			}
		}
		else
		{
			collectionItemTotalLabel.text = count.ToString() + "/" + itemsNames.Count.ToString();
		}

		
		// Ready to claim when count reaches the item total in default rooms, or item total ×
		// per-rank requirement in special rooms. Math.Min keeps the rank index inside each table.
		if ((GameRoom.room != GameRoom.Room.TowerFall && 
		     GameRoom.room != GameRoom.Room.WaterWell &&
		     GameRoom.room != GameRoom.Room.Loteria && 
		     count >= itemsNames.Count) ||
		    (GameRoom.room == GameRoom.Room.TowerFall && 
		     count >= (itemsNames.Count * Economy.collectionTowerFall[Math.Min(App.Player.Properties.GetRankByLocation(thisLocation), Economy.collectionTowerFall.Length - 1)])) ||
		    (GameRoom.room == GameRoom.Room.WaterWell &&
		     count >= (itemsNames.Count * Economy.collectionWaterWell[Math.Min(App.Player.Properties.GetRankByLocation(thisLocation), Economy.collectionWaterWell.Length - 1)])) ||
		    (GameRoom.room == GameRoom.Room.Loteria && 
		     count >= (itemsNames.Count * Economy.collectionLoteria[Math.Min(App.Player.Properties.GetRankByLocation(thisLocation), Economy.collectionLoteria.Length - 1)])))
		{
			// Once the reward is claimable, the label shows the claim text instead of progress.
			collectionItemTotalButton.isEnabled = true;
			collectionItemTotalLabel.text = Localization.Localize("collection_claim_rewards",string.Empty);
			return true;
		}
		else
		{
			collectionItemTotalButton.isEnabled = false;
			collectionItemTotalButton.UpdateColor(false, true);
			return false;
		}
	}
	
	/// <summary>
	/// Waits 1 s, tweens the stat view back, then waits the given time before allowing close again.
	/// </summary>
	IEnumerator waitForTimeout(float seconds)
	{
		yield return new WaitForSeconds(1f);
		statViewTweenPos.Play(false);
		yield return new WaitForSeconds(seconds);
		
		timedOut = true;
		closeButton.SetActive(true);
	}
		
	//when player collects a tier reward
	void CollectEffect( int credits )
	{
		// Hides close and brings the stat view down. After 1.5 s the amount tweens down to 0 over
		// 1 s, emitting a coin on each update, and then it finishes.
		closeButton.SetActive(false);
		statViewTweenPos.Play(true);
		collectionAnimationAmount = credits;
		
		GoTweenConfig myTween = new GoTweenConfig()
			.intProp("collectionAnimationAmount", 0, false)
				.setDelay(1.5f)
				.onUpdate(delegate(AbstractGoTween animUpdate) {
					EmitCoin(collectionAnimationAmount);
				})
				.onComplete(delegate(AbstractGoTween animComplete) {
					OnCompleteCollectEffect();
				});
		Go.to(this, 1f, myTween);
	}
	
	/// <summary>
	/// The value is not used; each call emits one particle.
	/// </summary>
	void EmitCoin(int val)
	{
		creditsSystem.Emit(1);
	}
	
	/// <summary>
	/// Refreshes player stats and starts the timeout that ends the reward sequence.
	/// </summary>
	void OnCompleteCollectEffect()
	{
		NotificationCenter.DefaultCenter.PostNotification( this, "UpdatePlayerStats" );
		StartCoroutine(waitForTimeout( 1.5f ));
	}
	
	/// <summary>
	/// Puts the stat view back at its from position with its tween stopped.
	/// </summary>
	void ResetTweenPos()
	{
		statViewTweenPos.enabled = false;
		statViewTweenPos.gameObject.transform.localPosition = statViewTweenPos.from;
	}

	/// <summary>
	/// Stays on the first page when already there.
	/// </summary>
	void pageLeft()
	{
		if (pageIndex > 0)
		{
			pageOver(-1);
		}
	}

	/// <summary>
	/// The last page index is ceil(items / slots) − 1; with 12 items and 8 slots that is 1.
	/// </summary>
	void pageRight()
	{
		if ((pageIndex) < Math.Ceiling((double)MonoSingletonSelfGenerating<LocationsManager>.Instance.GetItemsByLocation(currentLocation).Count / (double)currCollectionItems.Count) - 1)
		{
			pageOver(1);
		}
	}

	void pageOver(int increment)
	{
		pageIndex += increment;
		// The east arrow hides on the last page and the west arrow on the first, and then the
		// slots are refilled.
		if (pageIndex >= Math.Ceiling((double)MonoSingletonSelfGenerating<LocationsManager>.Instance.GetItemsByLocation(currentLocation).Count / (double)currCollectionItems.Count) - 1)
		{
			leftRightArrows[(int) GameRoom.Dir.EAST].SetActive(false);
		}
		else
		{
			leftRightArrows[(int) GameRoom.Dir.EAST].SetActive(true);
		}
		if (pageIndex <= 0)
		{
			leftRightArrows[(int) GameRoom.Dir.WEST].SetActive(false);
		}
		else
		{
			leftRightArrows[(int) GameRoom.Dir.WEST].SetActive(true);
		}
		for (int i = 0; i < currCollectionItems.Count; i++) //deactivate items before call setCollectionItems
		{
			currCollectionItems[i].gameObject.SetActive(false);
		}
		setCollectionItems();
	}
	
	/// <summary>
	/// Rank used for tiers: the mega-card rank when isMegaCards is set, otherwise the regular rank.
	/// </summary>
	int getLocationRank()
	{
		return  !isMegaCards ? App.Player.Properties.GetRankByLocation(currentLocation) : App.Player.Properties.GetRankMCByLocation(currentLocation);
	}

    [SerializeField]
    private GameObject QAHackGetCollectionItemButton;
	/// <summary>
	/// Only on company devices: adds every item of the location, then refreshes the popup.
	/// </summary>
	void QAHackAddCollectionItem()
	{
		if(!AllowedDevices.CompanyDevice()) return;

		if (!isMegaCards)
		{
			// TowerFall and WaterWell need several copies per tier, so each item is added 10 times
			// there.
			int purchaseCount = currentLocation == "towerFall" || currentLocation == "waterWell" ? 10 : 1;
			List<string> itemsNames = MonoSingletonSelfGenerating<LocationsManager>.Instance.GetItemsByLocation(currentLocation);
			for(int i=0; i<purchaseCount; i++)
				foreach(string item in itemsNames)
					App.Player.Properties.PurchasedItem(item, currentLocation, false, true);
		}
		else
		{
			List<string> itemsNames = MonoSingletonSelfGenerating<LocationsManager>.Instance.GetMegaCardsByLocation(currentLocation);
			foreach (string item in itemsNames)
				App.Player.Properties.PurchasedItem(item, currentLocation, true, true);
		}

		setCollectionItems();
        checkTotalItemsButton(isMegaCards, currentLocation);
		setCollectionTierReward();

		NotificationCenter.DefaultCenter.PostNotification(this, "setProgress");
	}

}
