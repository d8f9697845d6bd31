/*
 * Turns per-location lists of single-key item entries into flat JsonDictionary rows, looked up by
 * location key or by position among the top-level keys.
 */
using System.Collections.Generic;
using System.Collections;

namespace pririto.storage
{
	public class ItemsModel : DefaultModel
	{
		public ItemsModel()
		{

		}

		public ItemsModel(IDictionary data):base(data)
		{
		}

		public List<JsonDictionary> getItemsByLocation(string locationId)
		{
			return processItemsList (mainDataSource [locationId] as IList);
			
		}

		public List<JsonDictionary> getItemsByLocationIndex(int index)
		{
			int currentIndex = 0;

			// Position follows the dictionary's key enumeration order. An index past the last key
			// returns null.
			foreach(string key in mainDataSource.Keys)
			{
				if(currentIndex != index)
				{
					currentIndex++;
					continue;
				}
				else
				{
					return processItemsList (mainDataSource [key] as IList);
				}
			}
			return null;
		}

		/// <summary>
		/// For example, [{"sword": {"price": 5}}] becomes [{price: 5, item: "sword"}]. Each entry
		/// must be a Dictionary&lt;string,object&gt; whose single value is one too.
		/// </summary>
		private List<JsonDictionary> processItemsList(IList current)
		{
			List<JsonDictionary> result = new List<JsonDictionary> ();
			for (int i=0; i<current.Count; i++) 
			{
				JsonDictionary item = new JsonDictionary();

				string name = getDataName(current[i] as IDictionary);

				Dictionary<string,object> nestedItem = current[i] as Dictionary<string,object>;
			
					Dictionary<string,object> innerItem = nestedItem[name] as Dictionary<string,object>;

					foreach(var row in innerItem)
					{
						item.Add(row.Key,row.Value);
					}

				item.Add("item",name);

				result.Add (item);
			}

			return result;
		}
	}
}
