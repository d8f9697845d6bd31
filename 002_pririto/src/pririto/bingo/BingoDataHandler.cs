/*
 * Bingo-specific data handler built on DefaultDataHandler. It owns the current BingoGame, which
 * restores itself from PlayerPrefs on construction, handles coin purchases of collection items,
 * computes periodic collect credits, and resolves display keys. getDataForKey asks the base
 * handler first and falls back to DataKeysMap. Collection progress compares the player's items per
 * location with the counts LocationsManager reports. The collect amount is a capped level-based
 * part plus, for players whose first client version is below the threshold, the larger of the
 * collection bonus and the stored legacy bonus.
 */
using pririto.storage;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Globalization;

namespace pririto.bingo
{
	public class BingoDataHandler : DefaultDataHandler
	{
		private const double NewClientVersionThreshold = 1.348;

		/// <summary>
		/// When set, hackedBonusAmount is added to the locations bonus in getCollectByLocations.
		/// </summary>
		public bool hackedBonusCollect{ get; set; }

		public int hackedBonusAmount{ get; set; }

		private BingoGame currentGame;

		private DataKeysMap dataMap;

		public BingoDataHandler (StorageManager manager, Dictionary<string, object> gameConfig) : base (manager, gameConfig)
		{
			currentGame = new BingoGame ();
			dataMap = new DataKeysMap (this);
		}

		public BingoGame GetCurrentGame()
		{
			return currentGame;
		}

		override public string getPlayerVirtualCurrencies ()
		{
			return "Cr=" + getPlayer ().credits + " Co=" + getPlayer ().Properties.coins + " K=" + getPlayer ().Properties.keys;
		}

		public int playerPurchasedItem (string item, int locationIndex, int price, bool updateData = true)
		{
			// If the item is not listed for the room at this index, every room is searched. An
			// item found in no room returns 0 and charges nothing.
			string location = LocationsManager.Instance.GetLocationIdByIndex (locationIndex);
			if (!ItemBelongsToLocation (location, item))
			{
				location = FindLocationForItem (item);
				if (location == null)
				{
					return 0;
				}
			}
			// Returns 1 after a purchase and 0 when coins are short; coins equal to the price are
			// enough.
			if (App.Player.Properties.coins >= price)
			{
				// With updateData false the daily-goal event is skipped, and the flag is passed on
				// to PurchasedItem.
				if (updateData)
				{
					Dictionary<string, object> passedParams = new Dictionary<string, object>();
					passedParams.Add("room_item", location);

					DailyGoalsManager.sendEvent(GoalType.Collect, (int)GoalSubType.ANY_NORMAL_ITEMS, 1, null, false, passedParams);
 				}

				App.Player.Properties.coins -= price;
				App.Tracker.track (BingoEvents.COINS_SPENT_ON_ITEMS, "Amount", price);
				App.Tracker.track (BingoEvents.ITEMS_BOUGHT_WITH_COINS, "Amount", 1);
				App.Player.Properties.PurchasedItem (item, location, false, updateData);
				return 1;
			}
			else
			{
				return 0;
			}
		}

		private bool ItemBelongsToLocation (string location, string itemId)
		{
			List<string> items = LocationsManager.Instance.GetItemsByLocation (location);
			foreach (string item in items)
			{
				if (item == itemId)
				{
					return true;
				}
			}
			return false;
		
		}

		override public string getDataForKey (string key, string index, string innerIndex)
		{
			// A non-null base result wins; only null falls through to the bingo key map.
			string result = base.getDataForKey (key, index, innerIndex);
			if (result != null)
			{
				return result;
			}
			else
			{
				return dataMap.findDataForKey (key, index);
			}
		}

		public bool isOldPlayer ()
		{
			// Check for null/empty value of this field
			if (string.IsNullOrEmpty (App.Player.firstClientVersion))
			{
				return true;
			}
			else {
				double firstSeenClientVersion = 0;
				// Check if we can convert the value to double
				if (!double.TryParse(App.Player.firstClientVersion, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out firstSeenClientVersion))
				{
					return true;
				}
				else
				{
					// "1.34" parses to 1.34, below 1.348, so the player is old; "1.35" is not.
					return firstSeenClientVersion < NewClientVersionThreshold;
				}
			}
		}

		private int getCollectBaseAmount ()
		{
			// Integer division, then Math.Min caps the result. Level 70 gives 10 + 23 = 33, which
			// becomes 30 for newer players and stays 33 for old ones, whose cap is 50.
			int baseBonus = 10 + (App.Player.level / 3);
			// The cap will be higher for players that joined le debacle
			int lowerBoundOnBaseBonus = 30;
			if (isOldPlayer())
			{
				lowerBoundOnBaseBonus = 50;
			}
			return Math.Min(baseBonus, lowerBoundOnBaseBonus);
		}

		public int getTotalCollectAmount (bool firstCollect = false)
		{
			// The first collect returns the fixed periodic bonus alone, with no base or collection
			// part.
			if (firstCollect)
			{
				return Economy.periodicCreditBonus;
			}

			// Bonus comes from collecitons on Service deployed after the debacle, but hit a plateuas
			int totalBonus = 0;
			// Only old players get the collection part. legacyBonus only ever rises: collection 20
			// with legacy 30 adds 30, and a later collection of 40 adds 40 and stores 40. This
			// happens even when the call only builds display text.
			if (isOldPlayer())
			{
				// Check how much you can maximaly get for collection
				int collectionBonus = getCollectByLocations(); 
				// Give the maximum between your old collection bonus, and the actual collection bonus for rooms
				totalBonus += Math.Max(collectionBonus, App.Player.legacyBonus);
				// Save the max - in case of not visiting the room, but ran out of expected bonus
				App.Player.legacyBonus = Math.Max(App.Player.legacyBonus, collectionBonus);
			}

			return getCollectBaseAmount() + totalBonus;
		}

		public int getCollectByLocations ()
		{
			if (hackedBonusCollect)
			{
				// Periodic collection bonus times completed locations, plus the 0 to 4 pets bonus,
				// plus hackedBonusAmount when the flag is set.
				return Economy.periodicCollectionCreditBonus * completedLocations () + this.getPetsRockBonus() + hackedBonusAmount;
			}
			else
			{
				return Economy.periodicCollectionCreditBonus * completedLocations () + this.getPetsRockBonus();
			}
		}

		private int getPetsRockBonus()
		{
			// Each of the two unlock flags equal to 1 adds 2.
			int bonus = 0;
			if (App.Player.Properties.unlockedLOMLvlOne == 1)
			{
				bonus += 2;
			}
			
			if (App.Player.Properties.unlockedHighStakesLvlOne == 1)
			{
				bonus += 2;
			}

			return bonus;
		}

		private int completedLocations ()
		{
			// Walks indices of the level-ordered list. A location counts only when its collected
			// count equals its item total and that total is non-zero.
			int numLocations = LocationsManager.Instance.GetLocationsCount();
			int completed = 0;
			for (int i = 0; i < numLocations; i++)
			{
				string locationId = LocationsManager.Instance.GetLocationIdByIndex(i);
				int totalCollections = getTotalItemsByLocation(locationId);
				if (getItemsCollectedByLocation(locationId) == totalCollections && totalCollections != 0)
				{
					completed++;
				}
			}
			return completed;
		}

		public bool IsLocationCollectionComplete (string locationName)
		{
			// Uses >=, so a location with no items counts as complete here but not in
			// completedLocations.
			return getItemsCollectedByLocation(locationName) >= getTotalItemsByLocation(locationName);
		}

		public int getItemsCollectedByLocation (string locationName)
		{
			// Counts the keys in the player's item map for that location.
			return getPlayer().Properties.GetItemsByLocation(locationName).Keys.Count;
		}

		public int getTotalItemsByLocation (string locationName)
		{
			return LocationsManager.Instance.GetItemsCountByLocation(locationName);
		}

		private string FindLocationForItem (string itemId)
		{
			// Returns the first room in level order whose item list contains the id, or null.
			int roomsCount = LocationsManager.Instance.GetLocationsCount();
			for (int i = 0; i < roomsCount; i++)
			{
				string locationId = LocationsManager.Instance.GetLocationIdByIndex(i);
				List<string> itemsList = LocationsManager.Instance.GetItemsByLocation(locationId);
				foreach (string itemIdFromList in itemsList)
				{
					if (itemIdFromList == itemId)
					{
						return locationId;
					}
				}
			}
			return null;
		}

		// Return player's specials
		public SpecialsModel getSpecials ()
		{
			return (SpecialsModel)manager.getData ("specials");
		}

		/// <summary>
		/// Maps display keys used by data-bound labels to strings built from the handler's player
		/// and Economy values.
		/// </summary>
		protected class DataKeysMap 
		{
			private BingoDataHandler dataHandler;
			private static Dictionary<string, int> map;

			public DataKeysMap(BingoDataHandler dataHandler)
			{
				this.dataHandler = dataHandler;

			}

			public string findDataForKey(string key, string index)
			{
				string value;
				switch (key)
				{
					// Player data
					case "player_level":
					{
						value = dataHandler.getPlayer().level.ToString();
						break;
					}
					case "player_coins":
					{
						value = dataHandler.getPlayer().Properties.coins.ToString();
						break;
					}
					case "player_credits":
					{
						value = dataHandler.getPlayer().credits.ToString();
						break;
					}
					case "player_keys":
					{
						value = dataHandler.getPlayer().Properties.keys.ToString();
						break;
					}	
					case "player_experience":
					{
						value =  dataHandler.getPlayer().experience.ToString();
						break;
					}
					case "player_dauber":
					{
						value =  dataHandler.getPlayer().Properties.dauber;
						break;
					}
					// Specific data
					case "level_credits":
					{
						value = Economy.levelCreditBonus.ToString();
						break;
					}
					case "level_coins":
					{
						value = Economy.levelCoinBonus.ToString();
						break;
					}
					case "level_keys":
					{
						value =  Economy.levelKeyBonus.ToString();
						break;
					}
					// Periodic Collect
					case "collect_total_credits":
					{
						// Uses the first-collect amount while no bonus has been collected yet.
						// Through getTotalCollectAmount this can also raise the stored legacy
						// bonus.
						value = dataHandler.getTotalCollectAmount(App.Player.bonuses_collected == 0).ToString();
						break;
					}
					case "collect_base":
					{
						value = "+" + dataHandler.getCollectBaseAmount().ToString() + ": base daily credits" ;
						break;
					}
					case "collect_locations_total":
					{
						// The total after the slash is the literal 11, not taken from
						// LocationsManager.
						value = "+" + dataHandler.getCollectByLocations() + 
							": " + dataHandler.completedLocations () + "/11 collection bonus";
						break;
					}
					// Buttons events
					case "continue":
					// Button keys return the key itself as their text.
					case "collect":
					case "close":
					{
						value = key;
						break;
					}
					default:
					{
						// Unknown keys return an error text rather than null, so that text reaches
						// the label.
						string error = "DataHandler. No data for key " + key;
						value = error;
						break;
					}	
						
				}
				return value;
			}
		}
	}
}
