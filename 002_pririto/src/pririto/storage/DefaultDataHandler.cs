/*
 * Serves game-facing lookups on top of StorageManager and App.Player: formatted display strings
 * for keyed data, reward granting, purchase callbacks and the player-card tier system. Card logic
 * compares the knobs model's tier thresholds and bonuses with the player's TotalPurchase.
 * getCardLevel is the base that getCardPercentageForIndex and getAdditionalPercentageByCardLevel
 * build on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace pririto.storage
{
	public class DefaultDataHandler
	{

		//data managers
		protected StorageManager manager;
		protected Dictionary<string,object> gameConfig;
		private System.Action<string> inGamePurchaseCallback;
		private System.Action<string> inGameErrorCallback;
	
		private DataStoring storer;
		private static Dictionary<string, int> levelMap;
		private string gameName = "Bingo Heaven"; 
		private System.Random generator = new System.Random();

		public DefaultDataHandler(StorageManager manager,Dictionary<string,object> gameConfig = null)
		{
			this.manager = manager;
			storer = new DataStoring();
		}

		public virtual void OnServerUpdatedData()
		{

		}

		Dictionary<string, object> loadDefaultConfig()
		{
			Dictionary<string,object> data = new Dictionary<string, object>();
			data.Add("coupons",true);

			return data;
		}

		public string getEmailPrefixByPlatform()
		{
			return "bnga";
		}

		/// <summary>
		/// Missing reward keys count as 0. The returned dictionary echoes the four amounts, and
		/// credits, keys and powerups are added to the player.
		/// </summary>
		Dictionary<string, object> GiveRewardsToPlayer(JsonDictionary rewards)
		{
			Dictionary<string, object> result = new Dictionary<string, object>(){
				   {"credits", 0},
				   {"powerups", 0},
				   {"keys", 0},
				   {"eggs", 0}
			   };

			int _credits = rewards.getInt("credits", 0);
			result["credits"] = _credits;
			int _eggs = rewards.getInt("eggs", 0);
			result["eggs"] = _eggs;
			int _shields = rewards.getInt("powerups", 0);
			result["powerups"] = _shields;
			int _keys = rewards.getInt("keys", 0);
			result["keys"] = _keys;

			getPlayer().AddCredits(_credits, true);
			getPlayer().AddKeys(_keys, true);
			getPlayer().Properties.PurchasedPowerups(_shields);

			return result;
		}

		public string GameName()
		{
			return gameName;
		}
		
		public void SetGameName(string val)
		{
			gameName = val;
		}

		/// <summary>
		/// Callbacks are combined as multicast delegates, so registering the same delegate twice
		/// makes it fire twice.
		/// </summary>
		public void setIngamePurchaseCallback(Action<string> callback,Action<string> errorCallback = null)
		{
			if(callback != null)
			{
				inGamePurchaseCallback += callback;
			}
			if(errorCallback != null)
			{
				inGameErrorCallback += errorCallback;
			}
		}

		public void unSetIngamePurchaseCallback(Action<string> callback)
		{
			inGamePurchaseCallback -= callback;
			inGameErrorCallback -= callback;
		}

		public void saveAll()
		{
			manager.saveAllData();
		}

		public void savePlayer()
		{
			App.Player.SaveState();
		}

		public Player getPlayer()
		{
			return App.Player;
		}
		
		public KnobsModel getKnobs()
		{
			return (KnobsModel)manager.getData("knobs");
		}

		/// <summary>
		/// Unknown keys return "No data!". For player_credits, index is a divisor and innerIndex a
		/// ToString format. For example, 12500 credits with index "1000" and innerIndex "n1" gives
		/// 12.5. Index "0" throws DivideByZeroException, and a non-numeric index throws from
		/// decimal.Parse.
		/// </summary>
		public virtual string getDataForKey(string key,string index,string innerIndex)
		{
			string result;

			switch(key)
			{
				case "player_credits":
					decimal credits = getPlayer().credits;
					if(index != null)
					{
						credits = credits / decimal.Parse(index);
					}

					if(innerIndex != null)
					{
						result = credits.ToString(innerIndex);
					}
					else
					{
						result = credits.ToString();
					}
					break;
				case "player_powerups":
					result = getPlayer().Properties.powerups_count.ToString("n0");
					break;
				case "player_keys":
					result = getPlayer().Properties.keys.ToString("n0");
					break;
				case "player_coins":
					result = getPlayer().Properties.coins.ToString("n0");
					break;
				case "player_support_email":
					result = App.Config.GetSupportEmail((int)getPlayer().TotalPurchase);
					break;
				case "player_id":
				{
					result = getPlayer().id;
					break;
				}
				case "player_support":
					result = getPlayer().support;
				break;
				case "player_coupons":
					result = 0.ToString();
					break;
				case "coupons_count":
					result = Localization.Localize("earn_coupons",string.Empty);
					break;
					case "version_number":
					result = DeviceIdPlugin.GetClientVersion();
					break;
				default:
					result = "No data!";
					break;
			}

			return result;
		}

		public virtual string getPlayerVirtualCurrencies()
		{
			return string.Empty;
		}

		/// <summary>
		/// Reports the fill of 1-based card tier index: 100 for reached tiers, 0 beyond the next
		/// tier, and 100 minus the remaining amount for the next tier. For example, thresholds 10,
		/// 50, 100 and TotalPurchase 49.2 give level 2, so index 3 yields 100 - (100 - 49) = 49.
		/// </summary>
		public int getCardPercentageForIndex(int index)
		{
			int cardIndex = getCardLevel();
			if (cardIndex > index - 1)
			{
				return 100;
			}
			else if (cardIndex == index - 1)
			{
				// Only for tier 1 at level 0: a MaxItemPurchased other than a single space fixes
				// the value at 50.
				if (index == 1 && getPlayer().MaxItemPurchased != " ")
				{
				   return 50;
				}
				else
				{
				   return 100 - (getKnobs().getPlayerCardAmountByIndex(index - 1) - (int)getPlayer().TotalPurchase);
				}
			}
			else
			{
				return 0;
			}

		}

		public int getAdditionalAmountByPlayerCard(int amount)
		{
			if (!getKnobs().isPlayerCardEnabled())
			{
				return 0;
			}
			return (int)(amount * getAdditionalPercentageByCardLevel());
		}

		/// <summary>
		/// Takes the bonus of the highest reached tier as a fraction. For example, level 2 with
		/// bonus 15 at position 1 gives 0.15, so getAdditionalAmountByPlayerCard(1000) returns 150.
		/// Level 0 gives 0.
		/// </summary>
		public float getAdditionalPercentageByCardLevel()
		{
			int cardIndex = getCardLevel();
			cardIndex--;
			int additionalPercentage = cardIndex >= 0 ? getKnobs().getPlayerCardBonusByIndex(cardIndex) : 0;
			return (additionalPercentage / 100.0f);
		}

		/// <summary>
		/// Counts thresholds met in list order and stops at the first unmet one, so amounts are
		/// expected in ascending order. TotalPurchase is rounded up first, so 49.2 meets a
		/// threshold of 50.
		/// </summary>
		public int getCardLevel()
		{
			List<object> cardConfiguration = getKnobs().getPlayerCardConfiguration();
			int playerPurchasedAmount = (int)Mathf.Ceil(getPlayer().TotalPurchase);
			int cardLevel = 0;
			foreach (var item in cardConfiguration)
			{
				JsonDictionary cardItem = new JsonDictionary(item as IDictionary);
				if (playerPurchasedAmount >= (cardItem.getInt("amount", 0)))
				{
					cardLevel++;
				}
				else
				{
					break;
				}
			}
			return cardLevel;
		}
	}
}
