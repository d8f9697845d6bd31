using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using pririto.storage;
using UnityEngine;

/// <summary>
/// App.Storage: holds one model per data key (knobs, specials ...). Each data file ships as a JSON
/// text asset under the Resources folder (resourcesDataPath/key); a copy saved in the persistent
/// data folder is used instead when its version is at least the shipped one. Server answers update
/// the models and saveAllData writes them back to the persistent folder.
/// </summary>
public class StorageManager
{
	/// <summary>
	/// Knobs the server may override. Their server values are kept as JSON in PlayerPrefs under the
	/// knob id, where KnobsModel reads them in place of the file's.
	/// </summary>
	public static readonly List<string> RequiredUpdatedKnobs = new List<string>() { "leaderboard", "update_prompt", "news_flash" };

	private static HashSet<string> registeredTypes = new HashSet<string>();

	private string resourcesDataPath;
	private DataStoring storer = new DataStoring();
	private Dictionary<string, DataModel> models = new Dictionary<string, DataModel>();

	public StorageManager(string resourcesDataPath)
	{
		this.resourcesDataPath = string.IsNullOrEmpty(resourcesDataPath) ? "data" : resourcesDataPath.Trim('/');
	}

	/// <summary>
	/// Loads every key of both maps into a model of its type. A key with neither a saved nor a
	/// shipped file starts as {"version":0}.
	/// </summary>
	public void initialize(Dictionary<string, Type> defaultPaths, Dictionary<string, Type> dataPaths)
	{
		storer.CreateBaseDirectory();
		Dictionary<string, Type> all = new Dictionary<string, Type>(defaultPaths);
		foreach (KeyValuePair<string, Type> path in dataPaths)
		{
			all[path.Key] = path.Value;
		}
		foreach (KeyValuePair<string, Type> path in all)
		{
			// ModelFactory's registry is static and rejects a key added twice.
			if (registeredTypes.Add(path.Key))
			{
				ModelFactory.AddDataType(path.Key, path.Value);
			}
			models[path.Key] = ModelFactory.getNewModel(path.Key, load(path.Key));
		}
	}

	private IDictionary load(string key)
	{
		IDictionary shipped = loadFromResources(key);
		IDictionary saved = storer.LoadData(key);
		if (saved != null && (shipped == null || versionOf(saved) >= versionOf(shipped)))
		{
			return saved;
		}
		if (shipped != null)
		{
			return shipped;
		}
		Debug.LogWarning("StorageManager: no data file for " + key);
		Dictionary<string, object> empty = new Dictionary<string, object>();
		empty.Add("version", 0);
		return empty;
	}

	private IDictionary loadFromResources(string key)
	{
		TextAsset asset = Resources.Load<TextAsset>(resourcesDataPath + "/" + key);
		if (asset == null)
		{
			return null;
		}
		return MiniJSON.Json.Deserialize(asset.text) as IDictionary;
	}

	private static int versionOf(IDictionary data)
	{
		int version;
		tryInt(data["version"], out version);
		return version;
	}

	// False (and 0) when value is null or not an integer.
	private static bool tryInt(object value, out int result)
	{
		result = 0;
		return value != null && int.TryParse(value.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
	}

	/// <summary>
	/// The model loaded under key, or null for a key that was not initialized.
	/// </summary>
	public DataModel getData(string key)
	{
		DataModel model;
		return models.TryGetValue(key, out model) ? model : null;
	}

	public KnobsModel getKnobs()
	{
		return (KnobsModel)getData(App.KNOBS);
	}

	public void saveAllData()
	{
		storer.CreateBaseDirectory();
		foreach (KeyValuePair<string, DataModel> model in models)
		{
			DefaultModel data = model.Value as DefaultModel;
			if (data != null && data.getPersistentData() != null)
			{
				storer.SaveData(data.getPersistentData(), model.Key);
			}
		}
	}

	/// <summary>
	/// Applies the data sections of a server answer. For knobs only the RequiredUpdatedKnobs are
	/// taken, into PlayerPrefs; any other loaded key present in the answer is handed to its model's
	/// update with the version from "versions" (or its current one). Everything is then saved.
	/// </summary>
	public void updateFromServer(IDictionary answer)
	{
		IDictionary versions = answer[App.VERSIONS] as IDictionary;
		foreach (KeyValuePair<string, DataModel> model in models)
		{
			IDictionary section = answer[model.Key] as IDictionary;
			if (section == null)
			{
				continue;
			}
			if (model.Key == App.KNOBS)
			{
				foreach (string knob in RequiredUpdatedKnobs)
				{
					if (section[knob] != null)
					{
						PlayerPrefs.SetString(knob, MiniJSON.Json.Serialize(section[knob]));
					}
				}
				continue;
			}
			DefaultModel data = model.Value as DefaultModel;
			if (data == null)
			{
				continue;
			}
			int version;
			if (versions == null || !tryInt(versions[model.Key], out version))
			{
				version = int.Parse(data.getVersion());
			}
			data.update(section, version);
		}
		saveAllData();
		PlayerPrefs.Save();
	}
}
