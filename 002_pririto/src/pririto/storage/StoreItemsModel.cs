/*
 * Turns raw store data lists into named packs with price, optional amount, and sprite for coins,
 * keys, power-ups and daubers. It also finds a dauber entry by id.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace pririto.storage
{
	public class StoreItemsModel : DefaultModel
	{
		public StoreItemsModel() : base()
		{
		}
		
		public StoreItemsModel(IDictionary data) : base(data)
		{
		}
		
		public const string COINS = "coins";
		public const string KEYS = "keys";
		public const string POWERUPS = "powerups";
		public const string DAUBERS = "daubers";
		
		public IDictionary getDauber(string id)
		{
			
			// Returns the first dauber dictionary that has id as a key, or null if none has.
			IList daubers = mainDataSource["Dauber"] as IList;
			
			for(int i = 0; i < daubers.Count; i ++)
			{
				Dictionary<string, System.Object> item = daubers[i] as Dictionary<string, System.Object>;
				
				if(item.ContainsKey(id))
				{
					return item;
				}
			}
			
			return null;
			
		}
		
		/// <summary>
		/// Builds a new result on every call, so changes to the returned packs do not reach the
		/// model.
		/// </summary>
		public Dictionary<string, System.Object> getPacks()
		{
			return processPacks();
		}
		
		private Dictionary<string, System.Object> processPacks()
		{
			
			Dictionary<string, System.Object> ret = new Dictionary<string, System.Object>();
			
			ret.Add(COINS, processList(mainDataSource["CoinPack"] as IList, COINS));
			ret.Add(KEYS, processList(mainDataSource["KeyPack"] as IList, KEYS));
			ret.Add(POWERUPS, processList(mainDataSource["PowerUpPack"] as IList, POWERUPS));
			ret.Add(DAUBERS, processList(mainDataSource["Dauber"] as IList, DAUBERS));
			
			return ret;
		}
		
		private List<JsonDictionary> processList(IList objects, string itemType)
		{
			
			List<JsonDictionary> ret = new List<JsonDictionary>();
			
			for(int i = 0; i < objects.Count; i ++)
			{
				IDictionary item = objects[i] as IDictionary;
				
				JsonDictionary pack = new JsonDictionary();
				
				string name;
				
				// Non-dauber packs are named by type and 1-based position, such as coins_1 and
				// coins_2. Their count is stored as amount.
				if(itemType != DAUBERS)
				{
					name = itemType + "_" + (i+1);
					// set pack values
					pack.Add("price", int.Parse(item["price"].ToString()));
					pack.Add("amount", int.Parse(item["count"].ToString()));
				}else
				{
					// A dauber's price is read from the field named by its own name.
					name = getDataName(item);
					pack.Add("price", int.Parse(item[name].ToString()));
				}
				
				pack.Add("name", name);
				
				pack.Add("sprite", getImageforItem(itemType, name));
				ret.Add(pack);
			}
			
			return ret;
		}
		
		/// <summary>
		/// Coins, keys and power-ups share one fixed sprite per type, while daubers use their own
		/// name as the sprite.
		/// </summary>
		private string getImageforItem(string itemType, string itemName)
		{
			switch(itemType)
			{
			case COINS:
				
				return "coin";
			case KEYS:
				
				return "key4";
			case POWERUPS:
				
				return "sprite_store_powerups_1";
			default:
				return itemName;
			}
		}
		
		
	}
	
}
