/*
 * Scrapbook data store whose update replaces the scrapbooks entry with server data and writes the
 * version into the data source. Server values for "available", given in seconds, become absolute
 * UTC times.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace pririto.storage
{
	public class ScrapbooksModel : DefaultModel
	{
		public ScrapbooksModel() : base()
		{
		}
		
		/// <summary>
		/// Uses the parameterless base constructor, then sets the data and a version of 0 directly.
		/// </summary>
		public ScrapbooksModel(IDictionary data) : base()
		{
			mainDataSource = data;
			version = 0;
		}
		
		public override void update (IDictionary data, int version)
		{
			// With no data source, the update is ignored entirely, including the version.
			if(mainDataSource != null)
			{
				
				if(data != null)
				{
					processScrapbooksFromServer(data);
				}
				
				if(!mainDataSource.Contains("version"))
				{
					mainDataSource.Add("version", version);
				}else
				{
					mainDataSource["version"] = version;
				}
			}
		}
		
		public override void PostPlayerCreation (Player player)
		{
		}
		
		/// <summary>
		/// True when the object's type and Dictionary&lt;string, object&gt; can be assigned one to
		/// the other in either direction.
		/// </summary>
		private bool isDictionary(System.Object obj)
		{
			Dictionary<string, System.Object> test = new Dictionary<string, object>();
			
			System.Type objType = obj.GetType();
			System.Type testType = test.GetType();
			
			if(objType.IsAssignableFrom(testType) || testType.IsAssignableFrom(objType))
			{
				return true;
			}
			return false;
		}
		
		private void processScrapbooksFromServer (IDictionary data)
		{
			// Replaces, rather than merges, any scrapbooks from earlier updates.
			mainDataSource["scrapbooks"] = new Dictionary<string, object>();
			foreach(var item in ((Dictionary<string, object>)data))
			{
				Dictionary<string, object> tempDict = item.Value as Dictionary<string, object>;
				// The entry dictionaries from data are changed in place. For example, an
				// "available" of 3600 becomes a UTC time one hour from now.
				tempDict["available"] = DateTime.UtcNow.AddSeconds(double.Parse(tempDict["available"].ToString()));
				(mainDataSource["scrapbooks"] as Dictionary<string, object>)[item.Key] = tempDict;
			}
		}
		
		
	}
	
}
