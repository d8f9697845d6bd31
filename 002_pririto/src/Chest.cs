/*
 * Picks a weighted random reward kind for a chest at a location, grants that reward to the player,
 * logs it, and returns a table holding a spriteName and an amount. The calls must run in order:
 * init sets the location, SetupRoll builds the weights and the item list, and RolledItem then
 * rolls. The generator is static, so all chests share it, and each SetupRoll rebuilds it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Chest : MonoBehaviour
{
	private int locationIndex;
	private List<string> playerItemsNeeded = new List<string>();
	/// <summary>
	/// Static, so a SetupRoll on any chest replaces the weights used by every chest.
	/// </summary>
	private static RandomSet distributionGenerator;
	private bool opened = false;
	private UILabel playerKeysLabel;
	
	/// <summary>
	/// These ids are the keys placed in the RandomSet and matched against its roll result.
	/// </summary>
	private static int COINS_ID     = 1;
	private static int CREDITS_ID   = 2;
	private static int KEYS_ID      = 3;
	private static int POWERUPS_ID  = 4;
	private static int ITEMS_ID     = 5;
	
	private void setupDistribution()
	{
		distributionGenerator = new RandomSet();
		// Coins, credits, keys and power-ups get weights only when NUM_GAMES is missing or equal
		// to 1, SURE_ITEM is set, or the room is special. Example: NUM_GAMES 3, SURE_ITEM 0 and a
		// normal room leaves items as the only entry.
		if (PlayerPrefs.GetInt("NUM_GAMES", -1) < 0 || PlayerPrefs.GetInt("NUM_GAMES", -1) == 1 || PlayerPrefs.GetInt("SURE_ITEM", 0) > 0 ||
		    MonoSingletonSelfGenerating<LocationsManager>.Instance.getLocationDef(locationIndex).isSpecialRoom)
		{
			distributionGenerator.add(COINS_ID, Economy.chestDistCoinsRate);
			distributionGenerator.add(CREDITS_ID, Economy.chestDistCreditsRate);
			distributionGenerator.add(KEYS_ID, Economy.chestDistKeysRate);
			distributionGenerator.add(POWERUPS_ID, Economy.chestDistPowerupsRate);
		}

		int rateOrigNItems = Economy.chestDistItemsRate;
		
		// When NUM_GAMES is 1, items get weight 0. The branch below sets SURE_ITEM only after the
		// weight check above, so the first chest that reaches it offers items alone, and later
		// chests offer every kind.
		if (PlayerPrefs.GetInt("NUM_GAMES", -1) == 1)
		{
			rateOrigNItems = 0;
		}
		else if (PlayerPrefs.GetInt("NUM_GAMES", -1) > 1 && PlayerPrefs.GetInt("SURE_ITEM", 0) < 1 && 
		         MonoSingletonSelfGenerating<LocationsManager>.Instance.GetLocationType(locationIndex) != GameRoom.TOURNAMENT)
		{
			PlayerPrefs.SetInt("TOOLTIP_GAME_LOCATION", BingoApp.Data.GetCurrentGame().LocationIndex);
			PlayerPrefs.SetInt("SURE_ITEM", 1);
			PlayerPrefs.SetInt("TOOLTIP_COLL", 1);	
		}

		// The item weight doubles in the florida location or during the matching timed sale; for
		// example, 10 becomes 20.
		if(MonoSingletonSelfGenerating<LocationsManager>.Instance.GetLocationIdByIndex(locationIndex) == "florida" ||
			((TimedSalesHandler.Instance != null) && TimedSalesHandler.Instance.IsTimedSaleActive(SaleType.TimedSale6_2xCollectionChance)))
			distributionGenerator.add(ITEMS_ID, rateOrigNItems * 2);
		else
			distributionGenerator.add(ITEMS_ID, rateOrigNItems);
	}
	
	private void setupPlayerItemsNeeded()
	{
		List<string> baseItemNames = MonoSingletonSelfGenerating<LocationsManager>.Instance.GetItemsByLocation(MonoSingletonSelfGenerating<LocationsManager>.Instance.GetLocationIdByIndex(locationIndex));
		Player      p              = App.Player;
		playerItemsNeeded.Clear();
		
		foreach (string itemName in baseItemNames)
		{
				playerItemsNeeded.Add(itemName);
		}
	}
	
	public void init(int locationIndex)
	{
		this.locationIndex = locationIndex;
	}
	
	public void SetupRoll()
	{
		setupDistribution();
		setupPlayerItemsNeeded();
		distributionGenerator.reset();
		// Items are used up before rolling when there is nothing to give or the room is not a
		// standard room.
		if (playerItemsNeeded.Count == 0 || GameRoom.room != GameRoom.Room.Standard)
		{
			// Marking items as used keeps them out of the roll when there is no item to give.
			distributionGenerator.use(ITEMS_ID);
		}
		
		distributionGenerator.replacement = true;
	}
	
	public Hashtable RolledItem()
	{
		Player     p       = App.Player;
		Hashtable  mapping = new Hashtable();
		
		int num = distributionGenerator.roll();
		
		// Each branch grants its reward and adds exactly the keys spriteName and amount, so
		// callers can read both keys without a null check.
		if (num == COINS_ID)
		{
			int amount = Economy.chestCoinReward();
			App.Player.AddCoins(amount);
			App.Tracker.track(BingoEvents.COINS_WON_FROM_CHESTS, "Amount", amount);
			mapping.Add("spriteName", "coin_fx");
			mapping.Add("amount", amount);
		}
		
		if (num == CREDITS_ID)
		{
			int amount = Economy.chestCreditReward(BingoApp.Data.GetCurrentGame().CreditChest);
			App.Player.AddCredits(amount);
			App.Tracker.track(BingoEvents.CREDITS_WON_FROM_CHESTS, "Amount", amount);
			mapping.Add("spriteName", "credit_fx");
			mapping.Add("amount", amount);
		}
		
		if (num == KEYS_ID)
		{
			int amount = Economy.chestKeyReward();
			App.Player.AddKeys(amount);
			App.Tracker.track(BingoEvents.KEYS_WON_FROM_CHESTS, "Amount", amount);
			mapping.Add("spriteName", "key_fx");
			mapping.Add("amount", amount);
		}

		if (num == POWERUPS_ID)
		{
			int amount = Economy.chestPowerupReward();
			p.AddPowerups(amount);
			App.Tracker.track(BingoEvents.POWERUPS_WON_FROM_CHESTS, "Amount", amount);
			mapping.Add("spriteName", "powerup_fx");
			mapping.Add("amount", amount);
		}
		
		if (num == ITEMS_ID)
		{
			string itemName = playerItemsNeeded[RandomSet.singleInRange(0, playerItemsNeeded.Count - 1)];
			App.Tracker.track(BingoEvents.ITEMS_WON_FROM_CHESTS, "Amount", 1);
			BingoApp.Data.playerPurchasedItem(itemName, locationIndex, 0);
			mapping.Add("spriteName", itemName);
			mapping.Add("amount", 1);
			// Rebuilds the shared weights and item list after an item win, before the next roll.
			SetupRoll();
		}
		
		// A roll that matches no id returns an empty table.
		return mapping;
	}
	
	/// <summary>
	/// Ids 1 to 4 map to themselves, and any other value maps to ITEMS_ID; for example, 0 or 9
	/// gives 5.
	/// </summary>
	public int returnAward(int i)
	{
		if (i == COINS_ID)
		{
			return COINS_ID;
		}
		
		if (i == CREDITS_ID)
		{
			return CREDITS_ID;
		}
		
		if (i == KEYS_ID)
		{
			return KEYS_ID;
		}
		
		if (i == POWERUPS_ID)
		{
			return POWERUPS_ID;
		}
		
		return ITEMS_ID;
	}
	
	public int returnAmount(int i)
	{
		return i;
	}
 
}
