/*
 * Exposes typed accessors over the knobs configuration dictionary; each wraps one top-level
 * section in a JsonDictionary and reads a field with a fallback default. The leaderboard, news
 * flash and update prompt sections can be overridden. This happens when
 * StorageManager.RequiredUpdatedKnobs lists the section id and PlayerPrefs holds non-empty JSON
 * under that id; the deserialized value then replaces the stored section. The player-card
 * accessors feed the tier logic in DefaultDataHandler.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace pririto.storage
{
	public class KnobsModel : DefaultModel
	{
		public KnobsModel()
		{

		}

		public KnobsModel (IDictionary data):base(data)
		{
			mainDataSource = data;
		}

		/// <summary>
		/// Returns the override object, or null when the id is not listed or nothing is stored for
		/// it. Callers fall back to mainDataSource on null.
		/// </summary>
		private object IsDynamicKnob(string knobId)
		{
			if (StorageManager.RequiredUpdatedKnobs.Contains(knobId))
			{
				return GetDynamicKnob(knobId);
			}
			return null;
		}

		private object GetDynamicKnob(string knobId)
		{
			// With a null default, an absent key reads as null, which the check below treats like
			// an empty string.
			string knobData = PlayerPrefs.GetString(knobId, null);
			
			if (knobData != null && knobData != string.Empty)
			{
				return MiniJSON.Json.Deserialize(knobData);
			}
			return null;
		}

		public JsonDictionary getCouponsDefinition()
		{
			return new JsonDictionary(mainDataSource["coupon"] as IDictionary);
		}


		public string getVipEmailAddress()
		{
			return new JsonDictionary(mainDataSource["vip"] as IDictionary).getString("email", "support@game.com");
		}


		public bool getCouponsEnabled()
		{
			return new JsonDictionary(mainDataSource["coupon"] as IDictionary).getBool("enabled");
		}

		/// <summary>
		/// Coupon timing fields default to 40 (refresh), 12 (purchase), 6 (max) and 48 (escalation)
		/// when absent from the coupon section.
		/// </summary>
		public int getCouponsRefreshTime()
		{
			return new JsonDictionary(mainDataSource["coupon"] as IDictionary).getInt("refresh",40);
		}

		public int getPurchaseCouponRefreshTime()
		{
			return new JsonDictionary(mainDataSource["coupon"] as IDictionary).getInt("purchase",12);
		}

		public int getMaximumCoupons()
		{
			return new JsonDictionary(mainDataSource["coupon"] as IDictionary).getInt("max",6);
		}

		public int getFirstTimeBuyerCouponRefresh()
		{
			return new JsonDictionary(mainDataSource["coupon"] as IDictionary).getInt("escalation", 48);

		}

		public JsonDictionary getLeaderboardConfiguration()
		{
			object dynamicProperty = IsDynamicKnob("leaderboard");
			if (dynamicProperty != null)
			{
				// If the stored JSON is not an object, the cast gives null and JsonDictionary
				// receives null.
				return new JsonDictionary(dynamicProperty as IDictionary);
			}
			return new JsonDictionary(mainDataSource["leaderboard"] as IDictionary);
		}

		public JsonDictionary getProgressiveJackpotConfiguration()
		{
			return new JsonDictionary(mainDataSource["progressive_jackpot"] as IDictionary);
		}

		public JsonDictionary getNewsFlashConfiguration()
		{
			object dynamicProperty = IsDynamicKnob("news_flash");
			if (dynamicProperty != null)
			{
				return new JsonDictionary(dynamicProperty as IDictionary);
			}
			// Unlike most sections, a missing news_flash section yields null instead of a wrapper.
			if (mainDataSource.Contains("news_flash") == false)
			{
				return null;
			}
			return new JsonDictionary(mainDataSource["news_flash"] as IDictionary);
		}

		public JsonDictionary getLevelUpGiftConfiguration()
		{
			return new JsonDictionary(mainDataSource["level_up_gift"] as IDictionary);
		}

		public JsonDictionary getBribeCycleConfiguration()
		{
			return new JsonDictionary(mainDataSource["bribe_cycle"] as IDictionary);
		}

		public JsonDictionary getUpdatePromptConfiguration()
		{
			object dynamicProperty = IsDynamicKnob("update_prompt");
			if (dynamicProperty != null)
			{
				return new JsonDictionary(dynamicProperty as IDictionary);
			}
			return new JsonDictionary(mainDataSource["update_prompt"] as IDictionary);
		}

		public bool isFeatureEnabled(string featureKey)
		{
			// Treats mainDataSource as a Dictionary<string,object>. An absent feature key reports
			// disabled.
			if((mainDataSource as Dictionary<string,object>).ContainsKey(featureKey))
			{
				return new JsonDictionary(mainDataSource[featureKey] as IDictionary).getBool("enabled");
			}
			return false;
		}

		public bool isPlayerCardEnabled()
		{
			return new JsonDictionary(mainDataSource["playercard"] as IDictionary).getBool("enabled");
		}

		public List<object> getPlayerCardConfiguration()
		{
			return new JsonDictionary(mainDataSource["playercard"] as IDictionary).getList("values");
		}

		/// <summary>
		/// Converts through ToString and int.Parse, so numbers stored as long convert. An index
		/// outside the values list throws ArgumentOutOfRangeException.
		/// </summary>
		public int getPlayerCardBonusByIndex(int index)
		{
			IDictionary configuration = mainDataSource["playercard"] as IDictionary;
			IList values = configuration["values"] as IList;

			return int.Parse((values[index] as IDictionary)["bonus"].ToString());
		}

		public int getPlayerCardAmountByIndex(int index)
		{
			IDictionary configuration = mainDataSource["playercard"] as IDictionary;
			IList values = configuration["values"] as IList;

			return int.Parse((values[index] as IDictionary)["amount"].ToString());
		}

		public int getScrapbookCompletionValue()
		{
			return new JsonDictionary(mainDataSource["scrapbook"] as IDictionary).getInt("completion_value", 0);
		}

		public bool IsRNGGodEnabled()
		{
			return new JsonDictionary(mainDataSource["rnggod"] as IDictionary).getBool("masterenable");
		}
		
		/// <summary>
		/// The threshold and the drain below both default to 0 when missing.
		/// </summary>
		public int highBalanceThreshold()
		{
			return new JsonDictionary(mainDataSource["rnggod"] as IDictionary).getInt("highbalancethreshold", 0);
		}
		
		public float highBalanceDrain()
		{
			return new JsonDictionary(mainDataSource["rnggod"] as IDictionary).getFloat("highbalancedrain", 0f);
		}

		/// <summary>
		/// The ad_display fields default to 12 and 5 when missing.
		/// </summary>
		public int ftuxBetChangeCount()
		{
			return new JsonDictionary(mainDataSource["ad_display"] as IDictionary).getInt("ftux_bet_change_count",12);
		}

		public int ftuxBetChangeDayTolerance()
		{
			return new JsonDictionary(mainDataSource["ad_display"] as IDictionary).getInt("ftux_bet_change_day_tolerance",5);
		}
	}
}
