/*
 * Reads power-up definitions from a dictionary keyed by power-up id and skips the version entry.
 * It can list ids, return one definition or all of them, or draw a random sample of ids.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace pririto.storage
{
	public class PowerItemsModel : DefaultModel
	{
		public PowerItemsModel() : base()
		{
		}
		
		public PowerItemsModel(IDictionary data) : base(data)
		{
		}

		public List<string> getTypes()
		{
			List<string> ret = new List<string>();
			// The data source must really be a Dictionary<string, object> for this cast to work.
			foreach(var item in ((Dictionary<string, object>)mainDataSource))
			{
				if(item.Key != "version")
				{
					ret.Add(item.Key);
				}
			}
			
			return ret;
		}
		
		public JsonDictionary GetPowerupDefinition(string powerupId)
		{
			if(mainDataSource.Contains(powerupId))
			{
				return new JsonDictionary(mainDataSource[powerupId] as IDictionary);
			}
			return null;
		}
		
		public List<JsonDictionary> GetAll()
		{
			List<JsonDictionary> powerups = new List<JsonDictionary>();
			foreach(var item in ((Dictionary<string, object>)mainDataSource))
			{
				if(item.Key != "version")
				{
					powerups.Add(new JsonDictionary(item.Value as IDictionary));
				}
			}
			
			return powerups;
		}
		
		public IList getSample(int count)
		{
			List<string> ret = new List<string>();
			
			int added = 0;
			
			// With one key or none, the result is empty. Otherwise sweeps repeat until count ids
			// are collected, so the same id can appear more than once.
			if(mainDataSource.Keys.Count > 1)
			{
				while(added < count)
				{
					foreach(var item in ((Dictionary<string, object>)mainDataSource))
					{
						
						if(item.Key == "version")
						{
							continue;
						}
						
						// Range with integer bounds returns 0 to 9, so each id is picked with a
						// chance of 4 in 10 on each sweep.
						int chance = UnityEngine.Random.Range(0, 10);
						
						if(chance > 5 && added < count)
						{
							ret.Add(item.Key);
							added ++;
							
						}
					}
				}
			}
			
			
			return ret;
		}
		
		
		
		
	}
	
}
