/*
 * Runs the chest-opening screen. On enable it reads the chest count, prepares the reward roller
 * and clears the display nodes, then shows either the open button or the no-key label. Clicking
 * open starts a loop: LoopIt rolls one item, AddToDisplay places it on a resource or location node
 * and starts a fly-in tween, and the tween's "OnComplete" callback spends one key and one chest
 * before calling LoopIt again. The loop stops when keys or chests run out, and the open button is
 * swapped for the continue button. isEffectRunning marks a running loop, and the key purchase
 * handlers re-enable the open button only when no loop is running.
 */
using System.Collections;
using UnityEngine;

public class OrganizedCollectionItems : MonoBehaviour
{	
	// drag in inside inspector
	public UIAtlas resourceAtlas;
	public UIAtlas locationAtlas;
	
	public GameObject animationObject;
	public TweenTransform animationTween;
	public UISprite animationSprite;
	
	public TweenAlpha[] lightAlphas;
	public UISprite chestOpen;
	public UISprite chestClose;
	
	public UILabel keyLabel;
	public UILabel requiredKeyLabel;
	public UILabel chestLabel;
	public GameObject openChestButton;
	public UISprite openChestButtonBG;
	
	public GameObject continueButton;
	public GameObject noKeyLabel;
	public GameObject buyKeysButton;
	public UILabel buyKeyLabel;
	public UILabel buyKeyCoinLabel;
	
	
	public Chest chestRewardCreator;
	public CollectionItemNode[] locationSprites;
	public CollectionItemNode[] resourceSprites;
	
	public bool itemsToLocation = true;
	
	public GameObject animationObjectOut;
	public UISprite animationOutSprite;
	public UILabel collectionItemLabel;
	public CollectionItemNode collectionItemNode;
	public TweenTransform collectionAnimationTween;
	
	// ========================================================================
	
	bool isEffectRunning = false;
	/// <summary>
	/// When true, SetTweenTransform skips the tween and calls OnComplete at once. It is set by a
	/// double click and cleared when the loop ends.
	/// </summary>
	bool skipAnimation = false;
	
	Transform animationFromPosition;
	/// <summary>
	/// The node whose item OnComplete reveals. It is stored before any tween starts, so the
	/// callback knows which node finished.
	/// </summary>
	CollectionItemNode tweeningNode;
	
	bool effectRunning = false;
	
	private Player player;
	private int chests;
	
	/// <summary>
	/// Price in coins of one quick buy, also the per-chest unit price in CalculatedKeyPrice.
	/// </summary>
	public static int QUICKBUY_PRICE = 100;
	public static int QUICKBUY_KEYS = 1;
	/// <summary>
	/// Fraction taken off the bulk key price when there are more than ten chests.
	/// </summary>
	public static float DISCOUNT = .1f;
	
	// ========================================================================
	
	private Player Player
	{
		// Lazily caches App.Player. This property is used only for SaveState.
		get
		{
			if(player == null)
			{
				player = App.Player;
			}
			return player;
		}
	}
	
	void OnEnable()
	{	
		// Read once per enable and then counted down by OnComplete. It drives the labels, the loop
		// and the bulk price.
		chests = Game.getInstance().numChests;
		
		chestRewardCreator.init(BingoApp.Data.GetCurrentGame().LocationIndex);
		// The roller must be initialised and set up here before LoopIt asks it for items.
		chestRewardCreator.SetupRoll();
		ResetAll();
		
		NGUITools.SetActive(animationObject, false);
		NGUITools.SetActive(animationObjectOut, false);
		
		UpdateKeysLabel();
		
		chestLabel.text = "x" + chests;
		requiredKeyLabel.text = chests + "";
		continueButton.SetActive(false);

		// The no-key label appears only when keys are gone and chests remain. Otherwise the open
		// button is shown and enabled, even with zero chests.
		if (App.Player.Properties.keys <= 0 && chests > 0)
		{
			noKeyLabel.SetActive(true);
			openChestButton.SetActive(false);
		}
		else
		{		
			noKeyLabel.SetActive(false);
			openChestButton.SetActive(true);
			EnableChestButton(true);
		}
	}
	
	void LoopIt()
	{
		UpdateKeysLabel();
		chestLabel.text = "x" + chests;
		requiredKeyLabel.text = chests + "";
		
		// Each pass handles one reward. The next pass comes from OnComplete, not from a loop here.
		if(App.Player.Properties.keys > 0 && chests > 0)
		{
			isEffectRunning = true;
			
			Hashtable rolled = chestRewardCreator.RolledItem();
			// The rolled table must hold "spriteName" and a boxed int under "amount", or the
			// unboxing cast throws.
			string spriteName = rolled["spriteName"] + "";
			int count = (int)rolled["amount"];
			
			AddToDisplay(spriteName, count);
		}
		else
		{
			skipAnimation = false;
			isEffectRunning = false;
			// Shows the continue button in place of the open button.
			ToggleChestButton(false);
		}
	}
	
	private void UpdateKeysLabel()
	{
		keyLabel.text = "" + App.Player.Properties.keys;
	}
	
	void AddToDisplay(string spriteName, int count)
	{
		// IsResourceAtlas also adds the amount to the summary popup's totals. Location items
		// instead count one per roll in earnedCollections.
		if(IsResourceAtlas(spriteName, count))
		{
			AddToResources(spriteName, count);
		}
		else
		{
			ConnectionlessPopupManager.GetWindow<GameSummaryPopup>().earnedCollections++;
			AddToCollection(spriteName, count);
		}
	}
	
	void ResetAll()
	{		
		
		// Both arrays are walked with one index, so resource nodes are reset only for indexes
		// below locationSprites.Length.
		for(int i = 0; i < locationSprites.Length; i++)
		{
			locationSprites[i].Reset();
			
			if(i < resourceSprites.Length)
			{
				resourceSprites[i].Reset();
			}
		}
		
		if(GameRoom.room == GameRoom.Room.BlackoutEvent || GameRoom.room == GameRoom.Room.MultiBingoEvent || GameRoom.room == GameRoom.Room.TowerFall)
		{
			collectionItemNode.gameObject.SetActive(false);
		}
		else
		{
			collectionItemNode.gameObject.SetActive(true);
		}
				
	}
	
	void AddToResources(string spriteName, int count)
	{
		// gold, credit, shield, key
		for(int i = 0; i < resourceSprites.Length; i++)
		{
			// The item goes to the first node that already holds this sprite or is still empty, so
			// repeats stack on one node. If no node matches, nothing is added and no tween starts.
			if(resourceSprites[i].itemName == spriteName || !resourceSprites[i].isNodeOccupied)
			{
				resourceSprites[i].AddItem(spriteName, count);
				SetTweenTransform(spriteName, resourceSprites[i]);
				return;
			}
		}
	}
	
	void AddToCollection(string spriteName, int count)
	{		
		for(int i = 0; i < locationSprites.Length; i++)
		{
			if(locationSprites[i].itemName == spriteName || !locationSprites[i].isNodeOccupied)
			{
				locationSprites[i].AddItem(spriteName, count);
				// Location items fly to the single collectionItemNode rather than to their slot,
				// and itemsToLocation picks the out animation.
				SetTweenTransform(spriteName, collectionItemNode, itemsToLocation);
				return;
			}
		}
	}
	
	void SetTweenTransform(string spriteName, CollectionItemNode node, bool aniOut = false)
	{	
		tweeningNode = node;
		
		if(!skipAnimation)
		{
			if(!aniOut)
			{
				animationSprite.atlas = GetAtlasFromName(spriteName);
				animationSprite.spriteName = spriteName;
				animationSprite.MakePixelPerfect();
				animationTween.to = node.transform;
				
			    // The receiver and callback name are set only if missing, so a tween configured
			    // elsewhere keeps its own settings.
			    if (animationTween.eventReceiver == null) 
			    {
			        animationTween.eventReceiver = gameObject;
			    }

			    if (string.IsNullOrEmpty(animationTween.callWhenFinished)) 
			    {
			        animationTween.callWhenFinished = "OnComplete";
			    }

				NGUITools.SetActive(animationObject, true);
			}
			else
			{
				animationOutSprite.atlas = GetAtlasFromName(spriteName);
				animationOutSprite.spriteName = spriteName;
				animationOutSprite.MakePixelPerfect();
				collectionAnimationTween.to = node.transform;
				
			    if (collectionAnimationTween.eventReceiver == null) 
			    {
			        collectionAnimationTween.eventReceiver = gameObject;
			    }

			    if (string.IsNullOrEmpty(collectionAnimationTween.callWhenFinished)) 
			    {
			        collectionAnimationTween.callWhenFinished = "OnComplete";
			    }

				NGUITools.SetActive(animationObjectOut, true);
			}
		}
		else
		{
			// With skipping on, OnComplete runs synchronously, so LoopIt and OnComplete call each
			// other until the loop ends.
			OnComplete();
		}
	}
	
	void OnComplete()
	{	
		collectionItemLabel.text = ConnectionlessPopupManager.GetWindow<GameSummaryPopup>().earnedCollections + "";
		tweeningNode.ShowItem(true);
		
		NGUITools.SetActive(animationObject, false);
		NGUITools.SetActive(animationObjectOut, false);
		
		// Each reward costs one key and one chest, deducted only after the item is shown.
		App.Player.Properties.keys--;
		App.Tracker.track(BingoEvents.KEYS_SPENT_ON_CHESTS, "Amount", 1); 
		chests--;
		DailyGoalsManager.sendEvent(GoalType.Collect, 8, 1, null);
		
		if(App.Player.Properties.keys <= 0 || chests <= 0)
		{
			// The chest closes here, and then LoopIt sees the empty counts and ends the loop.
			OpenChest(false);
		}
		
		LoopIt();
	}
	
	public void OpenChestButtonClick()
	{
		// The button is greyed and its collider disabled so that a second click cannot start a
		// parallel loop.
		EnableChestButton(false);
		OpenChest(true);
		LoopIt();
	}
	

	
	// ========================================================================
	
	public void QuickBuyKeyClick()
	{
		// enough to buy more keys?
		if(App.Player.Properties.coins - QUICKBUY_PRICE < 0)
		{
			Debug.LogWarning("OrganizedCollectionItem - Not enough coins to buy more keys");
			ConnectionlessPopupManager.EnableWindow<NoCoinEffect>();
		}
		else
		{
			// A quick buy always trades QUICKBUY_PRICE coins for QUICKBUY_KEYS keys, whatever the
			// chest count.
			App.Player.Properties.coins -= QUICKBUY_PRICE;
			App.Player.Properties.keys += QUICKBUY_KEYS;

			App.Tracker.track(BingoEvents.COINS_SPENT_ON_KEYS, "Amount", QUICKBUY_PRICE); 
			App.Tracker.track(BingoEvents.KEYS_BOUGHT_WITH_COINS, "Amount", QUICKBUY_KEYS); 
			Player.SaveState();
			
			if(chests > 0 && !isEffectRunning)
			{
				EnableChestButton(true);
				ToggleChestButton(true);
			}
			
			UpdateKeysLabel();
			
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdateGrabberData");
		}
	}
	
	public void BuyMoreKeysClick()
	{
		// enough to buy more keys?
		if(App.Player.Properties.coins - CalculatedKeyPrice() < 0)
		{
			Debug.LogWarning("OrganizedCollectionItem - Not enough coins to buy more keys");
			ConnectionlessPopupManager.EnableWindow<NoCoinEffect>();
		}
		else
		{
			// The bulk purchase buys exactly one key per remaining chest at the discounted price.
			App.Player.Properties.coins -= CalculatedKeyPrice();
			App.Player.Properties.keys += chests;

			App.Tracker.track(BingoEvents.COINS_SPENT_ON_KEYS, "Amount", CalculatedKeyPrice()); 
			App.Tracker.track(BingoEvents.KEYS_BOUGHT_WITH_COINS, "Amount", chests); 
			Player.SaveState();
			
			if(chests > 0 && !isEffectRunning)
			{
				EnableChestButton(true);
				ToggleChestButton(true);
			}
			
			UpdateKeysLabel();
		}
	}
	
	public void SkipAnimationDoubleClick()
	{
		// A double click has effect only while a loop runs. Otherwise it leaves skipping off.
		skipAnimation = isEffectRunning;
	}
	
	// ========================================================================
	// HELPERS
	// ========================================================================
	
			
	
	private int CalculatedKeyPrice()
	{
		// For example, 12 chests gives 1200 coins, minus 10% to make 1080. 10 chests stays at
		// 1000, since the discount needs more than ten.
		int tally = QUICKBUY_PRICE * chests;
		if(chests > 10)
		{
			return (int)(tally - tally * DISCOUNT);
		}
		return tally;
	}
	
	void EnableChestButton(bool isEnabled)
	{
		openChestButtonBG.color = isEnabled ? Color.white : Color.grey;
		openChestButton.collider.enabled = isEnabled;
	}
	
	void ToggleChestButton(bool isEnabled)
	{
		openChestButton.SetActive(isEnabled);
		continueButton.SetActive(!isEnabled);
		noKeyLabel.SetActive(false);
	}
	
	void ToggleButtonChestToKeys(bool isKeys)
	{
		// Shows either the open button or the buy-keys button. The buy label quotes the chest
		// count and the bulk price.
		NGUITools.SetActive(openChestButton, !isKeys);
		NGUITools.SetActive(buyKeysButton, isKeys);
		
		if(isKeys)
		{
			buyKeyLabel.text = "Buy " + chests + " Keys for";
			buyKeyCoinLabel.text = CalculatedKeyPrice() + "";
		}
	}
	
	void OpenChest(bool isOpen)
	{
		// The open sprite is visible only while open, and each light fade plays in the direction
		// given by isOpen.
		chestOpen.enabled = isOpen;
		for(int i = 0; i < lightAlphas.Length; i++)
		{
			lightAlphas[i].Play(isOpen);
		}
	}

	
	bool IsResourceAtlas(string spriteName, int amt)
	{
		// Returns true for the four resource sprite names and adds the amount to the matching
		// summary total. All other names count as location items.
		switch (spriteName) 
		{
			case "credit_fx":
				ConnectionlessPopupManager.GetWindow<GameSummaryPopup>().earnedCredits += amt;
				return true;
			case "coin_fx":
				ConnectionlessPopupManager.GetWindow<GameSummaryPopup>().earnedCoins += amt;
				return true;
			case "powerup_fx":
				ConnectionlessPopupManager.GetWindow<GameSummaryPopup>().earnedPowerUps += amt;
				return true;
			case "key_fx":
				ConnectionlessPopupManager.GetWindow<GameSummaryPopup>().earnedKeys += amt;
				return true;
			default:
				return false;
		}
	}
	
	UIAtlas GetAtlasFromName(string spriteName)
	{
		// These names must stay in step with IsResourceAtlas, so that the animation sprite is
		// looked up in the same atlas the item was sorted into.
		switch (spriteName) 
		{
			case "credit_fx":
			case "coin_fx":
			case "powerup_fx":
			case "key_fx":
				return resourceAtlas;
			default:
				return locationAtlas;
		}
	}
}
