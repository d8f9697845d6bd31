/*
 * Base model holding one JSON-derived dictionary plus a version number stored inside it under
 * "version". The data constructor parses that entry with int.Parse, so a non-integer version
 * throws. update and forceClean replace the dictionary and restamp the version.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace pririto.storage
{
	public class DefaultModel : DataModel
	{
		protected IDictionary mainDataSource;
		protected int version;

		public DefaultModel()
		{

		}

		public DefaultModel(IDictionary data)
		{
			mainDataSource = data;

			version = int.Parse (getVersion ());
		}

		public virtual void update(IDictionary data, int version)
		{
				mainDataSource = data;
				
				if (!mainDataSource.Contains ("version")) 
				{
					mainDataSource.Add ("version", version);
				} 
				else 
				{
					mainDataSource ["version"] = version;
				}
		}

		public virtual void PostPlayerCreation(Player player)
		{

		}

		/// <summary>
		/// A null newData keeps the current dictionary, or an empty one if none exists yet, so only
		/// the version changes.
		/// </summary>
		public virtual void forceClean(IDictionary newData, int version)
		{
			if (mainDataSource == null) 
			{
				mainDataSource = new Dictionary<string, object>();
			}

			if (newData != null) 
			{
				mainDataSource = newData;
			}

			if (!mainDataSource.Contains ("version")) 
			{
				mainDataSource.Add ("version", version);
			} 
			else 
			{
				mainDataSource ["version"] = version;
			}

		}

		public string getVersion()
		{
			if (mainDataSource == null || !mainDataSource.Contains ("version"))
			{
				return "0";
			}
			return mainDataSource ["version"].ToString ();
		}

		public IDictionary getPersistentData()
		{
			return mainDataSource;
		}

		public JsonDictionary getData()
		{
			return new JsonDictionary (mainDataSource);
		}

		/// <summary>
		/// Returns the first key in enumeration order. ItemsModel uses this on single-key item
		/// entries.
		/// </summary>
		protected string getDataName(IDictionary current)
		{
			IEnumerator iter = current.Keys.GetEnumerator ();
			iter.MoveNext ();
			return iter.Current.ToString ();
		}
	}
}
