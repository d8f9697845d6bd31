using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// App.Tracker: hands every analytics call to each registered Tracker. Events tracked before any
/// tracker is registered wait in a cache; flush delivers them, clearCache drops them.
/// </summary>
public class TrackerManager
{
	private static TrackerManager instance;

	private List<Tracker> trackers = new List<Tracker>();
	private List<KeyValuePair<string, Dictionary<string, object>>> cache = new List<KeyValuePair<string, Dictionary<string, object>>>();

	public static TrackerManager Instance
	{
		get
		{
			if (instance == null)
				instance = new TrackerManager();
			return instance;
		}
	}

	public void addTracker(Tracker tracker)
	{
		if (tracker != null && !trackers.Contains(tracker))
			trackers.Add(tracker);
	}

	public void track(string eventName)
	{
		track(eventName, new Dictionary<string, object>(), false);
	}

	public void track(string eventName, Dictionary<string, object> properties)
	{
		track(eventName, properties, false);
	}

	/// <summary>
	/// With once set, the event is sent only the first time on this install, as trackOnce.
	/// </summary>
	public void track(string eventName, Dictionary<string, object> properties, bool once)
	{
		if (once)
		{
			string key = OnceKey(eventName);
			if (PlayerPrefs.GetInt(key, 0) == 1)
				return;
			PlayerPrefs.SetInt(key, 1);
			PlayerPrefs.Save();
		}
		if (properties == null)
			properties = new Dictionary<string, object>();
		if (trackers.Count == 0)
		{
			cache.Add(new KeyValuePair<string, Dictionary<string, object>>(eventName, properties));
			return;
		}
		foreach (Tracker t in trackers.ToArray())
			t.Dispatch(eventName, properties);
	}

	/// <summary>
	/// One-property event, e.g. track("Card Spend Credits", "Amount", 50).
	/// </summary>
	public void track(string eventName, string propertyName, object value)
	{
		Dictionary<string, object> properties = new Dictionary<string, object>();
		properties.Add(propertyName, value);
		track(eventName, properties, false);
	}

	public void trackOnce(string eventName)
	{
		track(eventName, new Dictionary<string, object>(), true);
	}

	public void trackCharge(string amount, Dictionary<string, object> properties)
	{
		foreach (Tracker t in trackers.ToArray())
			t.trackCharge(amount, properties);
	}

	public void identify(string id)
	{
		foreach (Tracker t in trackers.ToArray())
			t.identify(id);
	}

	public void increment(string eventName, string value)
	{
		foreach (Tracker t in trackers.ToArray())
			t.increment(eventName, value);
	}

	public void peopleIncrement(string eventName, string value)
	{
		foreach (Tracker t in trackers.ToArray())
			t.peopleIncrement(eventName, value);
	}

	public void peopleProperty(string propertyName, string value)
	{
		foreach (Tracker t in trackers.ToArray())
			t.peopleProperty(propertyName, value);
	}

	public void superProperty(string propertyName, string value)
	{
		foreach (Tracker t in trackers.ToArray())
			t.superProperty(propertyName, value);
	}

	/// <summary>
	/// Delivers the cached events (when a tracker is there to take them), then flushes every tracker.
	/// </summary>
	public void flush()
	{
		if (trackers.Count > 0)
		{
			List<KeyValuePair<string, Dictionary<string, object>>> pending = cache;
			cache = new List<KeyValuePair<string, Dictionary<string, object>>>();
			foreach (KeyValuePair<string, Dictionary<string, object>> e in pending)
				foreach (Tracker t in trackers.ToArray())
					t.Dispatch(e.Key, e.Value);
		}
		foreach (Tracker t in trackers.ToArray())
			t.flush();
	}

	public void clearCache()
	{
		cache.Clear();
	}

	private static string OnceKey(string eventName)
	{
		return "tracked_once_" + eventName;
	}
}
