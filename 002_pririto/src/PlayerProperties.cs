/*
 * Holds a player's economy and collection state (coins, keys, power-ups, daubers, per-location
 * item and mega-card counts with their ranks, play counts, unlocked-room flags and location
 * progress) and moves it between PlayerPrefs, an outgoing JSON-style dictionary and incoming
 * server diffs. The constructor either seeds defaults from Economy or rebuilds everything from
 * PlayerPrefs through the same Process methods that Update uses for diffs, and those methods
 * replace their collection wholesale. Gameplay methods such as BuyItem, GainRandomItem and
 * TurnInCollection change the in-memory dictionaries, and several then call Save, which rewrites
 * every PlayerPrefs key. Credits, first client version and legacy bonus live on App.Player and are
 * read or raised from here.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

[System.Serializable]
public class PlayerProperties
{
	
	/// <summary>
	/// Kept as decimal and written out as a string by Encode and Save; Update and
	/// LoadCoinsFromLocal parse it back with NumberStyles.Currency.
	/// </summary>
	public decimal coins = 10;
	public int keys = 10;
	
	public int powerups_count;
	
	/// <summary>
	/// One-shot flag: ReceivedHDGift returns true once and clears it.
	/// </summary>
	public bool receivedHDAward = false;
	
	/// <summary>
	/// Currently selected dauber id; BuyItem sets it even when the dauber was already owned.
	/// </summary>
	public string dauber;
	
	/// <summary>
	/// Owned dauber ids, kept free of duplicates by ProcessDaubers and BuyItem.
	/// </summary>
	public List<string> daubers;
	
	/// <summary>
	/// Used both as a server diff/Encode key and as the PlayerPrefs key for the timestamp.
	/// </summary>
	private const string last_more_games_key			= "last_more_games";
	/// <summary>
	/// Diff and Encode key only; PlayerPrefs stores the same data under "player_mega_cards_inv".
	/// </summary>
	private const string mega_cards_key					= "mega_cards_inv";
	private const string mega_cards_ranks_key			= "mega_cards_ranks";
	
	/// <summary>
	/// Location id to item id to count. GetItemsByLocation, ResetItemsByLocation and
	/// HasCollectionItem also consult LOMHSitems when a lookup here fails.
	/// </summary>
	public Dictionary<string, Dictionary<string, int>> items;
	/// <summary>
	/// Collection rank per location, raised by one on each successful TurnInCollection.
	/// </summary>
	public Dictionary<string, int> ranks;
	
	/// <summary>
	/// Per-location play counter; IncPlayCount adds a missing location starting at 1.
	/// </summary>
	private Dictionary<string, int> play_counts;
	
	/// <summary>
	/// Per-location value read by GetNewRoom, which returns -1 when a location is absent.
	/// </summary>
	private Dictionary<string, int> new_unlocked_rooms;
	
	#region Mega Cards
	
	/// <summary>
	/// Same shape as items; chosen instead of items when the megaCard or megaCards flag is true.
	/// </summary>
	public Dictionary<string, Dictionary<string, int>> megaCards; // mega cards collection per location
	public Dictionary<string, int> ranksMC;
	
	public int unlockedLOMLvlOne;
	public int unlockedHighStakesLvlOne;
	
	//Items for the LoM and HS rooms
	public Dictionary<string, Dictionary<string, int>> LOMHSitems;
	
	[SerializeField]
	public int profile_avatar_id = 1;
	
	private string _profile_name = "default";
	
	/// <summary>
	/// UnixTimeZero marks the timestamp as unset, which is what lets SetLastMoreGamesFromDiff fill
	/// it.
	/// </summary>
	public System.DateTime last_more_games_bonus = pririto.storage.JsonDictionary.UnixTimeZero;

	#endregion
	
	//records # of lifetime cardplays for this player
	public int lifetime_cards_played;
	
	// <location name, <progress obj>>
	private Dictionary<string, object> locationProgress = new Dictionary<string, object>(); 
	
	/// <summary>
	/// A new player gets Economy defaults; any other player is rebuilt from PlayerPrefs.
	/// </summary>
	public PlayerProperties(bool isPlayerNew)
	{
		if(isPlayerNew)
		{
			this.CreateNew();
		}
		else
		{
			this.LoadFromLocal();
		}
	}
	
	/// <summary>
	/// Writes the state into the caller's dictionary with Add, so the dictionary must not already
	/// hold any of these keys or Add throws. The collections go in by reference, and legacy_bonus
	/// is written only for players BingoApp.Data reports as old.
	/// </summary>
	public void Encode(ref Dictionary<string, object> jsonPlayer)
	{
		jsonPlayer.Add("coins", coins.ToString());
		jsonPlayer.Add("keys", keys);
		jsonPlayer.Add("powerups_count", powerups_count);
		jsonPlayer.Add("inventory", items);
		jsonPlayer.Add("ranks", ranks);
		
		jsonPlayer.Add(mega_cards_key, megaCards);
		jsonPlayer.Add(mega_cards_ranks_key, ranksMC);
		
		jsonPlayer.Add("dauber", dauber);
		jsonPlayer.Add("daubers", daubers);
		
		jsonPlayer.Add("new_unlocked_rooms", new_unlocked_rooms);
		
		jsonPlayer.Add("location_progress", locationProgress);
		
		jsonPlayer.Add("lom_items", LOMHSitems);
		
		jsonPlayer.Add(last_more_games_key, last_more_games_bonus.ToString());
		
		jsonPlayer.Add("fcv", (String.IsNullOrEmpty(App.Player.firstClientVersion) ? "0" : App.Player.firstClientVersion));
		if(BingoApp.Data.isOldPlayer())
		{
			int data = BingoApp.Data.getTotalCollectAmount(false);
			
			jsonPlayer.Add("legacy_bonus", data);
		}
		
		jsonPlayer.Add("lifetime_cards_played", lifetime_cards_played);
	}
	
	/// <summary>
	/// Applies only the last-more-games timestamp from a diff, leaving every other field as it is.
	/// </summary>
	public void UpdateData(IDictionary diff)
	{
		SetLastMoreGamesFromDiff(diff);
	}
	
	/// <summary>
	/// Applies a server diff. The scalar fields use the IDictionary indexer, which yields null for
	/// a missing key, so an absent value keeps the current one; collections are rebuilt only when
	/// their key is present. A notification is posted at the end and any exception it raises is
	/// swallowed so the update still completes.
	/// </summary>
	public void Update(IDictionary diff)
	{
		keys = diff["keys"] != null ? int.Parse(diff["keys"].ToString()) : keys;
		coins = diff["coins"] != null ? decimal.Parse(diff["coins"].ToString(), System.Globalization.NumberStyles.Currency) : coins;
		
		powerups_count = diff["powerups_count"] != null ? int.Parse(diff["powerups_count"].ToString()) : powerups_count;
		
		if(diff.Contains("inventory"))
		{
			ProcessInventory(diff["inventory"] as IDictionary);
		}
		
		if(diff.Contains("ranks"))
		{
			ProcessRanks(diff["ranks"] as IDictionary);
		}
		
		
		if(diff.Contains(mega_cards_key))
		{
			ProcessInventoryMC(diff[mega_cards_key] as IDictionary);
		}
		
		if(diff.Contains(mega_cards_ranks_key))
		{
			ProcessRanksMC(diff[mega_cards_ranks_key] as IDictionary);
		}
		if(diff.Contains("daubers"))
		{
			ProcessDaubers(diff["daubers"] as IList);
		}
		
		if(diff.Contains("play_counts"))
		{
			ProcessPlayCounts(diff["play_counts"] as IDictionary);
		}
		
		if(diff.Contains("new_unlocked_rooms"))
		{
			ProcessNewRooms(diff["new_unlocked_rooms"] as IDictionary);
		}
		
		if(diff.Contains("location_progress"))
		{
			ProcessLocationProgress(diff["location_progress"] as Dictionary<string, object>);
		}
		
		if(diff.Contains("lom_items"))
		{
			ProcessLOMHSInventory(diff["lom_items"] as IDictionary);
		}
		
		if(diff.Contains("fcv"))
		{
			ProcessFirstClientVersion(diff["fcv"].ToString());
		}
		
		
		// legacy_bonus is honored only for players BingoApp.Data reports as old.
		if(BingoApp.Data.isOldPlayer() && diff.Contains("legacy_bonus"))
		{
			ProcessLegacyBonus(diff["legacy_bonus"].ToString());
		}
		
		
		lifetime_cards_played = diff["lifetime_cards_played"] != null ? int.Parse(diff["lifetime_cards_played"].ToString()) : lifetime_cards_played;

		SetLastMoreGamesFromDiff(diff);
		try
		{
			NotificationCenter.DefaultCenter.PostNotification(null, "OnServerDataReceived");
		}
		catch(Exception)
		{
		}
	}
	
	/// <summary>
	/// Consumes the award flag: the first call after it is set returns true and clears it, and
	/// later calls return false.
	/// </summary>
	public bool ReceivedHDGift()
	{
		if(receivedHDAward)
		{
			receivedHDAward = false;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Returns 0 on failure, 1 for a currency purchase and 2 when a dauber ends up selected. The
	/// currency switch rejects a price above the balance, e.g. 10 coins with a price of 25 gives 0;
	/// an unrecognized currency skips this check.
	/// </summary>
	public int BuyItem(string type, string dauberId, int count, int price, string currency)
	{
		int status = 0;
		
		switch(currency)
		{
			case "coins" :
			if(coins < price) return 0;
			break;
			case "credits" :
			if(App.Player.credits < price) return 0;
			break;
		}
		
		switch(type)
		{
			case "coins" :
			// Coins are bought with credits: credits go down by price and coins go up by count.
			App.Player.AddCredits((decimal)(-price), true);
			coins += count;
			App.Tracker.track(BingoEvents.CREDITS_SPENT_ON_COINS, "Amount", price);
			App.Tracker.track(BingoEvents.COINS_BOUGHT_WITH_CREDITS, "Amount", count);
			status = 1;
			break;
			case "daubers" :
			// Charges coins only for a dauber not yet owned; an owned one is just selected at no
			// cost.
			if(!HasDauber(dauberId))
			{
				coins -= price;
				if(!daubers.Contains(dauberId))
				{
					daubers.Add(dauberId);
				}
				App.Tracker.track(BingoEvents.COINS_SPENT_ON_DAUBERS, "Amount", price);
				App.Tracker.track(BingoEvents.DAUBERS_BOUGHT_WITH_COINS, "Amount", 1);
			}
			dauber = dauberId;
			status = 2;
			break;
			case "keys" :
			coins -= price;
			keys += count;
			App.Tracker.track(BingoEvents.COINS_SPENT_ON_KEYS, "Amount", price);
			App.Tracker.track(BingoEvents.KEYS_BOUGHT_WITH_COINS, "Amount", count);
			status = 1;
			break;
			case "powerups" :
			coins -= price;
			powerups_count += count;
			App.Tracker.track(BingoEvents.COINS_SPENT_ON_POWERUPS, "Amount", price);
			App.Tracker.track(BingoEvents.POWERUPS_BOUGHT_WITH_COINS, "Amount", count);
			status = 1;
			break;
			default : status = 0; break;
		}
		
		return status;
	}
	
	/// <summary>
	/// Returns the stored inner dictionary itself, so changes the caller makes land in player
	/// state. A location found in neither map gives a fresh empty dictionary that is not stored.
	/// </summary>
	public Dictionary<string, int> GetItemsByLocation(string locationId)
	{
		if(items.ContainsKey(locationId))
		{
			return items[locationId];
		}
		else if(LOMHSitems.ContainsKey(locationId))
		{
			return LOMHSitems[locationId];
		}
		else
		{
			return new Dictionary<string, int>();
		}
	}
	
	public int GetRankByLocation(string locationId)
	{
		if(ranks.ContainsKey(locationId))
		{
			return ranks[locationId];
		}
		else
		{
			return 0;
		}
	}
	
	public Dictionary<string, int> GetMegaCardsByLocation(string locationId)
	{
		if(megaCards.ContainsKey(locationId))
		{
			return megaCards[locationId];
		}
		else
		{
			return new Dictionary<string, int>();
		}
	}
	
	public int GetRankMCByLocation(string locationId)
	{
		if(ranksMC.ContainsKey(locationId))
		{
			return ranksMC[locationId];
		}
		else
		{
			return 0;
		}
	}
	
	/// <summary>
	/// Zeroes every item count of one location, looked up first in items and then in LOMHSitems,
	/// and sets that location's entry in ranks to 0 before saving. An unknown location returns
	/// without saving.
	/// </summary>
	public void ResetItemsByLocation(string locationId)
	{
		Dictionary<string, int> itemsFound = new Dictionary<string, int>();
		if(items.ContainsKey(locationId))
		{
			itemsFound = items[locationId];
		}
		else if(LOMHSitems.ContainsKey(locationId))
		{
			itemsFound = LOMHSitems[locationId];
		}
		else
		{
			return;
		}
		
		// Keys are copied first so the dictionary is not modified while its key collection is
		// being enumerated.
		List<string> keys = new List<string>();
		foreach(string key in itemsFound.Keys)
		{
			keys.Add(key);
		}
		
		foreach(string key2 in keys)
		{
			itemsFound[key2] = 0;
		}
		
		if(ranks.ContainsKey(locationId))
		{
			ranks[locationId] = 0;
		}
		else
		{
			ranks.Add(locationId, 0);
		}
		
		Save();
	}
	
	public bool HasDauber(string dauber)
	{
		return daubers.Contains(dauber);
	}
	
	/// <summary>
	/// Rebuilds items from parsed JSON, clamping negative counts to 0 and merging "bali" entries
	/// into "indonesia". Old item ids that ConvertOldItemToNew maps are stored under the new id,
	/// and counts are summed when ids collide, e.g. bali {a:2} and indonesia {a:3} end as indonesia
	/// {a:5} when a is not mapped.
	/// </summary>
	private void ProcessInventory(IDictionary inventory)
	{
		items = new Dictionary<string, Dictionary<string, int>>();
		
		foreach(KeyValuePair<string, object> pair in (inventory as Dictionary<string, object>))
		{
			string checkKey = pair.Key;
			
			if(checkKey == "bali")
			{
				checkKey = "indonesia";
			}
			
			if(!items.ContainsKey(checkKey))
			{
				items[checkKey] = new Dictionary<string, int>();
			}
			
			foreach(KeyValuePair<string, object> pair2 in (pair.Value as Dictionary<string, object>))
			{
				string newKey = ConvertOldItemToNew(pair2.Key, checkKey);
				
				if(newKey != string.Empty)
				{
					if(!items[checkKey].ContainsKey(newKey))
					{
						items[checkKey].Add(newKey, Math.Max(int.Parse(pair2.Value.ToString()), 0));
					}
					else
					{
						items[checkKey][newKey] += Math.Max(int.Parse(pair2.Value.ToString()), 0);
					}
					
					items[checkKey].Remove(pair2.Key);
				}
				else
				{
					if(!items[checkKey].ContainsKey(pair2.Key))
					{
						items[checkKey].Add(pair2.Key, Math.Max(int.Parse(pair2.Value.ToString()), 0));
					}
					else
					{
						items[checkKey][pair2.Key] += Math.Max(int.Parse(pair2.Value.ToString()), 0);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Replaces ranks wholesale; a value that is not an integer makes int.Parse throw.
	/// </summary>
	private void ProcessRanks(IDictionary ranks)
	{
		this.ranks = new Dictionary<string, int>();
		
		foreach(KeyValuePair<string, object> pair in (ranks as Dictionary<string, object>))
		{
			this.ranks.Add(pair.Key, int.Parse(pair.Value.ToString()));
		}
	}
	
	/// <summary>
	/// Same rebuild as ProcessInventory for mega cards, including the "bali" merge and the clamp at
	/// 0, but with no old-id conversion.
	/// </summary>
	private void ProcessInventoryMC(IDictionary inventory)
	{
		megaCards = new Dictionary<string, Dictionary<string, int>>();
		
		foreach(KeyValuePair<string, object> pair in (inventory as Dictionary<string, object>))
		{
			string checkKey = pair.Key;
			
			if(checkKey == "bali")
			{
				checkKey = "indonesia";
			}
			
			if(!megaCards.ContainsKey(checkKey))
			{
				megaCards[checkKey] = new Dictionary<string, int>();
			}
			
			foreach(KeyValuePair<string, object> pair2 in (pair.Value as Dictionary<string, object>))
			{
				if(!megaCards[checkKey].ContainsKey(pair2.Key))
				{
					megaCards[checkKey].Add(pair2.Key, Math.Max(int.Parse(pair2.Value.ToString()), 0));
				}
				else
				{
					megaCards[checkKey][pair2.Key] += Math.Max(int.Parse(pair2.Value.ToString()), 0);
				}
			}
		}
	}
	
	private void ProcessRanksMC(IDictionary ranks)
	{
		ranksMC = new Dictionary<string, int>();
		
		foreach(KeyValuePair<string, object> pair in (ranks as Dictionary<string, object>))
		{
			ranksMC.Add(pair.Key, int.Parse(pair.Value.ToString()));
		}
	}
	
	/// <summary>
	/// Rebuilds the owned list from any IList, keeping the first occurrence of each id.
	/// </summary>
	private void ProcessDaubers(IList list)
	{
		daubers = new List<string>();
		foreach(var i in list)
		{
			string dauber = i.ToString();
			
			if(!daubers.Contains(dauber))
			{
				daubers.Add(dauber);
			}
		}
	}
	
	private void ProcessPlayCounts(IDictionary dict)
	{
		play_counts = new Dictionary<string, int>();
		foreach(string key in dict.Keys)
		{
			int val = int.Parse(dict[key].ToString());
			play_counts.Add(key, val);
		}
	}
	
	/// <summary>
	/// Returns the count after incrementing, so a first play of a location returns 1.
	/// </summary>
	public int IncPlayCount(string locName)
	{
		if(!play_counts.ContainsKey(locName))
		{
			play_counts.Add(locName, 1);
		}
		else
		{
			play_counts[locName] = play_counts[locName] + 1;
		}
		return play_counts[locName];
	}
	
	public int GetPlayCount(string locName)
	{
		if(!play_counts.ContainsKey(locName))
		{
			return 0;
		}
		return play_counts[locName];
	}
	
	private void ProcessNewRooms(IDictionary dict)
	{
		new_unlocked_rooms = new Dictionary<string, int>();
		foreach(string key in dict.Keys)
		{
			int val = int.Parse(dict[key].ToString());
			new_unlocked_rooms.Add(key, val);
		}
	}
	
	/// <summary>
	/// Adds or overwrites the value for a location in memory; it reaches PlayerPrefs on the next
	/// Save.
	/// </summary>
	public void SetNewRoom(string locName, int val)
	{
		if(!new_unlocked_rooms.ContainsKey(locName))
		{
			new_unlocked_rooms.Add(locName, val);
		}
		else
		{
			new_unlocked_rooms[locName] = val;
		}
	}
	
	public int GetNewRoom(string locName)
	{
		if(!new_unlocked_rooms.ContainsKey(locName))
		{
			return -1;
		}
		return new_unlocked_rooms[locName];
	}
	
	/// <summary>
	/// Clears the map in memory only, with no save.
	/// </summary>
	public void ResetNewRooms()
	{
		new_unlocked_rooms = new Dictionary<string, int>();
	}
	
	/// <summary>
	/// Adds one of an item to items, or to megaCards when megaCard is true, creating the location
	/// entry if needed. Passing saveData false lets a caller batch several purchases before one
	/// Save.
	/// </summary>
	public void PurchasedItem(string item, string location, bool megaCard = false, bool saveData = true)
	{
		Dictionary<string, Dictionary<string, int>> useDict = (!megaCard ? items : megaCards);
		
		if(useDict.ContainsKey(location))
		{
			if(useDict[location].ContainsKey(item))
			{
				int amount = useDict[location][item];
				amount ++;
				useDict[location][item] = amount;
			}
			else
			{
				useDict[location].Add(item, 1);
			}
			
			
		}
		else
		{
			useDict[location] = new Dictionary<string, int>();
			useDict[location].Add(item, 1);
		}
		
		if(saveData)
			Save();
	}
	
	/// <summary>
	/// Picks an item from the location's list in LocationsManager, adds one to its count, saves,
	/// and reports a Collect daily-goal event tagged with the location. Returns the chosen item id.
	/// </summary>
	public string GainRandomItem(string location)
	{
		List<string> items = MonoSingletonSelfGenerating<LocationsManager>.Instance.GetItemsByLocation(location);
		string item = items[RandomSet.singleInRange(0, items.Count - 1)];
		
		if(!this.items.ContainsKey(location))
		{
			this.items.Add(location, new Dictionary<string, int>());
		}
		
		if(!this.items[location].ContainsKey(item))
		{
			this.items[location].Add(item, 1);
		}
		else
		{
			this.items[location][item] = this.items[location][item] + 1;
		}
		
		Save();
		
		Dictionary<string, object> traitData = new Dictionary<string, object>();

		traitData.Add("room_item", location);
		
		DailyGoalsManager.sendEvent(GoalType.Collect, (int)GoalSubType.ANY_NORMAL_ITEMS, 1, parameters: traitData);
		
		return item;
	}
	
	/// <summary>
	/// Walks every item the location needs and raises its count, then saves once.
	/// </summary>
	public void CompleteCurrentSet(string location)
	{
		List<string> itemsNeeded = MonoSingletonSelfGenerating<LocationsManager>.Instance.GetItemsByLocation(location);
		
		for(int i=0; i<itemsNeeded.Count; i++)
		{
			if(!this.items.ContainsKey(location))
			{
				this.items.Add(location, new Dictionary<string, int>());
			}
			
			if(!this.items[location].ContainsKey(itemsNeeded[i]))
			{
				this.items[location].Add(itemsNeeded[i], 1);
			}
			
			this.items[location][itemsNeeded[i]] = this.items[location][itemsNeeded[i]] + 1;
		}
		
		Save();
	}
	
	/// <summary>
	/// Turns in a full set only when every needed item (or mega card) has a positive count. Those
	/// counts come from HasCollectionItem or HasMegaCard, which search across all locations. On
	/// success every key stored under the location drops by amt, the matching rank rises by one and
	/// state is saved; otherwise nothing changes.
	/// </summary>
	public void TurnInCollection(string location, int amt = 1, bool megaCards = false /* turning in a mega card = TRUE */)
	{
		Dictionary<string, Dictionary<string, int>> getItems = (megaCards ? this.megaCards : items);
		
		if(!getItems.ContainsKey(location))
		{
			return;
		}
		
		List<string> itemsNeeded = (!megaCards ? MonoSingletonSelfGenerating<LocationsManager>.Instance.GetItemsByLocation(location) : MonoSingletonSelfGenerating<LocationsManager>.Instance.GetMegaCardsByLocation(location));
		
		foreach(string item in itemsNeeded)
		{
			if(
				(!megaCards && HasCollectionItem(item) <= 0) 
				|| 
				(megaCards && HasMegaCard(item) <= 0)
			)
			{
				return;
			}
		}
		var dict = getItems[location];
		
		List<string> keys = new List<string>(dict.Keys);
		
		foreach(string key in keys)
		{
			dict[key] = dict[key] - amt;
		}
		
		IncreaseCollectionRank(location, megaCards);
		
		Save();
	}
	
	/// <summary>
	/// Adds one to the location's rank in ranks or ranksMC, starting a missing location at 1; does
	/// not save.
	/// </summary>
	public void IncreaseCollectionRank(string location, bool megaCards = false /* turning in a mega card = TRUE */)
	{
		Dictionary<string, int> useRanks = (!megaCards ? this.ranks : ranksMC);
		
		if(useRanks.ContainsKey(location))
		{
			useRanks[location] = useRanks[location] + 1;
		}
		else
		{
			useRanks.Add(location, 1);
		}
	}
	
	/// <summary>
	/// Lowers the rank by one but never below 0; a missing location is left as it is.
	/// </summary>
	public void DecreaseCollectionRank(string location, bool megaCards = false /* turning in a mega card = TRUE */)
	{
		Dictionary<string, int> useRanks = (!megaCards ? this.ranks : ranksMC);
		
		if(useRanks.ContainsKey(location) && useRanks[location] > 0)
		{
			useRanks[location] = useRanks[location] - 1;
		}
	}
	
	/// <summary>
	/// Returns the count from the first location holding the id, searching LOMHSitems before items;
	/// 0 when no location has it.
	/// </summary>
	public int HasCollectionItem(string itemId)
	{
		foreach(KeyValuePair<string, Dictionary<string, int>> item in LOMHSitems)
		{
			if(LOMHSitems[item.Key].ContainsKey(itemId))
			{
				return LOMHSitems[item.Key][itemId];
			}
		}
		foreach(KeyValuePair<string, Dictionary<string, int>> item in items)
		{
			if(items[item.Key].ContainsKey(itemId))
			{
				return items[item.Key][itemId];
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Returns the count from the first location in megaCards holding the id, or 0.
	/// </summary>
	public int HasMegaCard(string itemId)
	{
		foreach(KeyValuePair<string, Dictionary<string, int>> item in megaCards)
		{
			if(megaCards[item.Key].ContainsKey(itemId))
			{
				return megaCards[item.Key][itemId];
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Like PurchasedItem for LOMHSitems, but never saves; the change is persisted only on a later
	/// Save.
	/// </summary>
	public void PurchasedLOMHSItem(string item, string location)
	{
		if(LOMHSitems.ContainsKey(location))
		{
			if(LOMHSitems[location].ContainsKey(item))
			{
				int amount = LOMHSitems[location][item];
				amount ++;
				LOMHSitems[location][item] = amount;
			}
			else
			{
				LOMHSitems[location].Add(item, 1);
			}
		}
		else
		{
			LOMHSitems[location] = new Dictionary<string, int>();
			LOMHSitems[location].Add(item, 1);
		}
	}
	
	/// <summary>
	/// Rebuilds LOMHSitems as given, summing duplicate item ids, with no clamping at 0 and no
	/// location renaming.
	/// </summary>
	private void ProcessLOMHSInventory(IDictionary inventory)
	{
		LOMHSitems = new Dictionary<string, Dictionary<string, int>>();
		
		foreach(KeyValuePair<string, object> pair in (inventory as Dictionary<string, object>))
		{
			if(!LOMHSitems.ContainsKey(pair.Key))
			{
				LOMHSitems[pair.Key] = new Dictionary<string, int>();
			}
			
			foreach(KeyValuePair<string, object> pair2 in (pair.Value as Dictionary<string, object>))
			{
				
				if(!LOMHSitems[pair.Key].ContainsKey(pair2.Key))
				{
					LOMHSitems[pair.Key].Add(pair2.Key, int.Parse(pair2.Value.ToString()));
				}
				else
				{
					LOMHSitems[pair.Key][pair2.Key] += int.Parse(pair2.Value.ToString());
				}
				
			}
		}
	}
	
	/// <summary>
	/// Keeps the larger of the stored and incoming versions, compared as invariant-culture
	/// decimals; e.g. stored "1.5" and incoming "1.7" leave "1.7". An empty incoming value is
	/// ignored, and an empty stored one takes the incoming value.
	/// </summary>
	private void ProcessFirstClientVersion(string ver)
	{
		if(String.IsNullOrEmpty(ver)) return;
		
		if(String.IsNullOrEmpty(App.Player.firstClientVersion))
		{
			App.Player.firstClientVersion = ver;
		}
		
		if(decimal.Parse(ver, System.Globalization.CultureInfo.InvariantCulture) > decimal.Parse(App.Player.firstClientVersion, System.Globalization.CultureInfo.InvariantCulture))
		{
			App.Player.firstClientVersion = ver;
		}
	}
	
	/// <summary>
	/// Raises App.Player.legacyBonus to the incoming value only when it is larger.
	/// </summary>
	private void ProcessLegacyBonus(string bonus)
	{
		if(String.IsNullOrEmpty(bonus)) return;
		
		if(int.Parse(bonus) > App.Player.legacyBonus)
		{
			App.Player.legacyBonus = int.Parse(bonus);
		}
	}
	
	public void PurchasedPowerups(int amount)
	{
		powerups_count += amount;
	}
	
	/// <summary>
	/// Adds every value in the dictionary to powerups_count instead of replacing it; a null
	/// dictionary is ignored.
	/// </summary>
	private void ProcessPowerups(IDictionary diff)
	{
		if(diff == null) return;
		
		Dictionary<string, object> dict = (diff as Dictionary<string, object>);
		foreach(KeyValuePair<string, object> entry in dict)
		{
			powerups_count += int.Parse(entry.Value.ToString());
		}
	}
	
	/// <summary>
	/// Seeds starting values from Economy and empty collections. It also sets converted_coins so
	/// later loads parse the stored coins with the currency style.
	/// </summary>
	private void CreateNew()
	{
		coins = Economy.initialCoins;
		// Marks this install as already holding coins in the current string form, so
		// LoadCoinsFromLocal takes its first branch.
		PlayerPrefs.SetInt("converted_coins", 1);
		keys = Economy.initialKeys;
		powerups_count = Economy.initialPowerups;
		dauber = "default";
		items = new Dictionary<string, Dictionary<string, int>>();
		ranks = new Dictionary<string, int>();
		megaCards = new Dictionary<string, Dictionary<string, int>>();
		ranksMC = new Dictionary<string, int>();
		daubers = new List<string>();
		daubers.Add(dauber);
		play_counts = new Dictionary<string, int>();
		new_unlocked_rooms = new Dictionary<string, int>();
		
		LOMHSitems = new Dictionary<string, Dictionary<string, int>>();
		unlockedLOMLvlOne = 0;
		unlockedHighStakesLvlOne = 0;
		
		_profile_name = "Player";
		profile_avatar_id = 0;
		
		locationProgress = new Dictionary<string, object>();
	}
	
	/// <summary>
	/// Rebuilds state from PlayerPrefs. JSON-backed keys fall back to "[]" or "{}" so each Process
	/// method receives an empty collection for a missing key.
	/// </summary>
	private void LoadFromLocal()
	{
		LoadCoinsFromLocal();
		keys = PlayerPrefs.GetInt("player_keys", 0);
		
		powerups_count = PlayerPrefs.GetInt("player_powerups_count", 0);
		
		// A player_powerups entry is folded into powerups_count once and then deleted; a parse
		// failure is swallowed and the key is still removed.
		if(PlayerPrefs.HasKey("player_powerups"))
		{
			try
			{
				ProcessPowerups(Json.Deserialize(PlayerPrefs.GetString("player_powerups")) as IDictionary);
			}
			catch(Exception)
			{
			}
			PlayerPrefs.DeleteKey("player_powerups");
		}
		
		dauber = PlayerPrefs.GetString("player_dauber");
		
		ProcessDaubers(Json.Deserialize(PlayerPrefs.GetString("player_daubers", "[]")) as IList);
		
		ProcessInventory(Json.Deserialize(PlayerPrefs.GetString("player_items", "{}")) as IDictionary);
		
		ProcessLOMHSInventory(Json.Deserialize(PlayerPrefs.GetString("player_LOMHS_items", "{}")) as IDictionary);
		
		ProcessRanks(Json.Deserialize(PlayerPrefs.GetString("player_ranks", "{}")) as IDictionary);
		
		
		ProcessInventoryMC(Json.Deserialize(PlayerPrefs.GetString("player_mega_cards_inv", "{}")) as IDictionary);
		
		ProcessRanksMC(Json.Deserialize(PlayerPrefs.GetString("player_mega_cards_ranks", "{}")) as IDictionary);
		
		unlockedLOMLvlOne = PlayerPrefs.GetInt("player_unlockedLOMLvlOne", 0);
		unlockedHighStakesLvlOne = PlayerPrefs.GetInt("player_unlockedHighStakesLvlOne", 0);
		
		ProcessPlayCounts(Json.Deserialize(PlayerPrefs.GetString("play_counts", "{}")) as IDictionary);
		
		ProcessNewRooms(Json.Deserialize(PlayerPrefs.GetString("new_unlocked_rooms", "{}")) as IDictionary);
		
		_profile_name = PlayerPrefs.GetString("player_profile_name", "Player");
		profile_avatar_id = PlayerPrefs.GetInt("player_profile_avatar_id", 0);
		
		ProcessLocationProgress(Json.Deserialize(PlayerPrefs.GetString("player_bingo_location_progress", "{}")) as Dictionary<string, object>);
		
		lifetime_cards_played = PlayerPrefs.GetInt("lifetime_cards_played", 0);
		
		LoadLastMoreGamesFromLocal();
	}
	
	private void LoadCoinsFromLocal()
	{
		if(PlayerPrefs.HasKey("converted_coins"))
		{
			// After conversion the stored string is parsed with NumberStyles.Currency, matching
			// how Update parses diff coins.
			coins = decimal.Parse(PlayerPrefs.GetString("player_coins"), System.Globalization.NumberStyles.Currency);
		}
		else
		{
			// Runs only once per install: reads the stored value as plain decimal, then deletes
			// the key and writes it again in the current string form along with the flag.
			coins = decimal.Parse(PlayerPrefs.GetString("player_coins", "0"));
			PlayerPrefs.SetInt("converted_coins", 1);
			PlayerPrefs.DeleteKey("player_coins");
			PlayerPrefs.SetString("player_coins", coins.ToString());
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Writes every field to PlayerPrefs; with write false the values are only set, and
	/// PlayerPrefs.Save is left for a later call.
	/// </summary>
	public void Save(bool write = true)
	{
		PlayerPrefs.SetString("player_coins", coins.ToString());
		PlayerPrefs.SetInt("player_keys", keys);
		PlayerPrefs.SetInt("player_powerups_count", powerups_count);
		PlayerPrefs.SetString("player_dauber", dauber);
		PlayerPrefs.SetString("player_daubers", Json.Serialize(daubers));
		
		PlayerPrefs.SetInt("player_unlockedLOMLvlOne", unlockedLOMLvlOne);
		PlayerPrefs.SetInt("player_unlockedHighStakesLvlOne", unlockedHighStakesLvlOne);
		
		PlayerPrefs.SetString("play_counts", Json.Serialize(play_counts));
		PlayerPrefs.SetString("new_unlocked_rooms", Json.Serialize(new_unlocked_rooms));
		PlayerPrefs.SetString("player_items", Json.Serialize(items));
		PlayerPrefs.SetString("player_LOMHS_items", Json.Serialize(LOMHSitems));
		PlayerPrefs.SetString("player_ranks", Json.Serialize(ranks));
		
		PlayerPrefs.SetString("player_mega_cards_inv", Json.Serialize(megaCards));
		PlayerPrefs.SetString("player_mega_cards_ranks", Json.Serialize(ranksMC));
		
		PlayerPrefs.SetString("player_profile_name", profile_name);
		PlayerPrefs.SetInt("player_profile_avatar_id", profile_avatar_id);
		PlayerPrefs.SetString("player_bingo_location_progress", Json.Serialize(locationProgress));
		PlayerPrefs.SetInt("lifetime_cards_played", lifetime_cards_played);
		SaveLastMoreGamesToLocal();
		
		if(write)
		{
			PlayerPrefs.Save();
		}
	}
	
	public string profile_name
	{
		get
		{
			return _profile_name;
		}
		// Saves only when the name actually changes, so setting the same name again causes no
		// write.
		set
		{
			bool save = _profile_name != value;
			_profile_name = value;
			if(save)
			{
				this.Save();
			}
		}
	}
	
	/// <summary>
	/// Returns the live dictionary, so callers that modify it change player state directly.
	/// </summary>
	public Dictionary<string, object> LocationProgress
	{
		get
		{
			return locationProgress;
		}
	}

	/// <summary>
	/// Takes the parsed dictionary by reference.
	/// </summary>
	private void ProcessLocationProgress(Dictionary<string, object> fromData)
	{
		locationProgress = fromData;
	}

	/// <summary>
	/// Replaces progress in memory only; it is persisted on the next Save.
	/// </summary>
	public void SaveLocationProgress(Dictionary<string, object> locProgress)
	{
		locationProgress = locProgress;
	}
	
	private void SetLastMoreGamesFromDiff(IDictionary diff)
	{
		// Only fills the timestamp while it still equals UnixTimeZero; after that a later
		// diff never overwrites it.
		if(last_more_games_bonus == pririto.storage.JsonDictionary.UnixTimeZero)
		{
			if(diff.Contains(last_more_games_key))
			{
				last_more_games_bonus = DateTime.Parse(diff[last_more_games_key].ToString());
			}
			else
			{
				// With no timestamp in the diff, the time is set to 86400 seconds (one day) before
				// now.
				last_more_games_bonus = DateTime.UtcNow.AddSeconds(-86400);
			}
		}
	}
	
	private void SaveLastMoreGamesToLocal()
	{
		PlayerPrefs.SetString(last_more_games_key, last_more_games_bonus.ToString());				
	}
	
	/// <summary>
	/// A stored string that fails to parse leaves the field at default(DateTime), because TryParse
	/// assigns its out value even on failure.
	/// </summary>
	private void LoadLastMoreGamesFromLocal()
	{
		if(PlayerPrefs.HasKey(last_more_games_key))
			DateTime.TryParse( PlayerPrefs.GetString(last_more_games_key), out last_more_games_bonus );				
	}
	
	/// <summary>
	/// Resets to the unset marker and saves only this key, so the next diff can fill the timestamp
	/// again.
	/// </summary>
	public void ResetLastMoreGames()
	{
		last_more_games_bonus = pririto.storage.JsonDictionary.UnixTimeZero;
		
		SaveLastMoreGamesToLocal();
	}
	
	/// <summary>
	/// For the listed locations, finds the old id's position among the location's "collection"
	/// entries and returns the LocationsManager item at that same index, e.g. a match at position 2
	/// returns items[2]. An empty string means no mapping, and the caller then keeps the old id.
	/// </summary>
	private string ConvertOldItemToNew(string oldItem, string location)
	{
		List<string> items = MonoSingletonSelfGenerating<LocationsManager>.Instance.GetItemsByLocation(location);
		
		if(location == "florida" || location == "california" || location == "mexico" || location == "hawaii" || location == "costa_rica" || location == "greece" || location == "australia" || location == "brazil" || location == "egypt" || location == "france" || location == "indonesia" || location == "jamaica" || location == "london")
		{
			int index = 0;
			foreach(Dictionary<string, object> item in (List<Dictionary<string, object>>)BingoData.LocationData[location]["collection"])
			{
				if(item.ContainsKey("id") && item["id"].ToString() == oldItem)
				{
					return items[index];
				}
				
				index ++;
			}
		}

		return string.Empty;
	}
}
