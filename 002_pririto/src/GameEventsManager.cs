using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds the game events. The player's event state is kept in PlayerPrefs (storeData); without
/// one the events are read from the "data/gameEvents" resource, a JSON object whose "events"
/// list holds GameEvent.Encode entries. Events past their end time are not active.
/// </summary>
public class GameEventsManager : MonoBehaviour
{
	const string PREFS_KEY = "game_events";
	const string RESOURCE_PATH = "data/gameEvents";

	List<GameEvent> events;

	void Awake()
	{
		load();
		NotificationCenter.DefaultCenter.PostNotification(this, "OnEventsDataLoaded");
	}

	void load()
	{
		if (events != null)
			return;
		events = new List<GameEvent>();
		string json = PlayerPrefs.GetString(PREFS_KEY, string.Empty);
		if (string.IsNullOrEmpty(json))
		{
			TextAsset asset = Resources.Load(RESOURCE_PATH) as TextAsset;
			if (asset != null)
				json = asset.text;
		}
		if (string.IsNullOrEmpty(json))
			return;
		Dictionary<string, object> root = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
		if (root == null || !(root.ContainsKey("events") && root["events"] is IList))
			return;
		foreach (object o in (IList)root["events"])
		{
			if (o is Dictionary<string, object>)
				events.Add(new GameEvent((Dictionary<string, object>)o));
		}
	}

	public List<GameEvent> getActiveEvents()
	{
		load();
		List<GameEvent> active = new List<GameEvent>();
		foreach (GameEvent e in events)
		{
			if (e.isActive())
				active.Add(e);
		}
		return active;
	}

	/// <summary>The event of this type, or null when there is none.</summary>
	public GameEvent getEvent(GameEvent.Type type)
	{
		load();
		foreach (GameEvent e in events)
		{
			if (e.type == type)
				return e;
		}
		return null;
	}

	public void storeData()
	{
		load();
		List<object> list = new List<object>();
		foreach (GameEvent e in events)
			list.Add(e.Encode());
		Dictionary<string, object> root = new Dictionary<string, object>();
		root.Add("events", list);
		PlayerPrefs.SetString(PREFS_KEY, MiniJSON.Json.Serialize(root));
		PlayerPrefs.Save();
	}
}
