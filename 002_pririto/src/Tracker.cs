using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Base of every analytics tracker App.Tracker feeds. A tracker with events registered through
/// AddEvent receives only those events; one without any receives all of them. The base records what
/// it receives in Received and logs it; network trackers override the calls they send on.
/// </summary>
public class Tracker
{
	private Dictionary<string, string> events = new Dictionary<string, string>();
	private List<KeyValuePair<Regex, string>> patterns = new List<KeyValuePair<Regex, string>>();

	/// <summary>
	/// Every call that reached this tracker, in order, as "call: name value".
	/// </summary>
	public readonly List<string> Received = new List<string>();

	/// <summary>
	/// Registers an event by name. propertyName names the one property sent with it; null sends the
	/// whole property set.
	/// </summary>
	public void AddEvent(string eventName, string propertyName)
	{
		events[eventName] = propertyName;
	}

	public void AddEvent(Regex eventPattern, string propertyName)
	{
		patterns.Add(new KeyValuePair<Regex, string>(eventPattern, propertyName));
	}

	/// <summary>
	/// Whether this tracker takes the event, and which single property it wants (null for all).
	/// </summary>
	public bool Accepts(string eventName, out string propertyName)
	{
		propertyName = null;
		if (events.Count == 0 && patterns.Count == 0)
			return true;
		if (events.TryGetValue(eventName, out propertyName))
			return true;
		foreach (KeyValuePair<Regex, string> p in patterns)
		{
			if (p.Key.IsMatch(eventName))
			{
				propertyName = p.Value;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Hands an accepted event on: as one property when the tracker registered one and the data holds
	/// it, else with all its data.
	/// </summary>
	public void Dispatch(string eventName, Dictionary<string, object> data)
	{
		string propertyName;
		if (!Accepts(eventName, out propertyName))
			return;
		if (propertyName != null && data != null && data.ContainsKey(propertyName))
		{
			object value = data[propertyName];
			trackEvent(eventName, propertyName, value == null ? null : value.ToString());
		}
		else
		{
			trackEvent(eventName, data ?? new Dictionary<string, object>());
		}
	}

	protected void Record(string call, string name, string value)
	{
		string line = call + ": " + name + (value == null ? "" : " " + value);
		Received.Add(line);
		Log(GetType().Name + " " + line);
	}

	public void Log(string message)
	{
		Debug.Log(message);
	}

	public virtual void identify(string id)
	{
		Record("identify", id, null);
	}

	public virtual void increment(string eventName, string eventValue)
	{
		Record("increment", eventName, eventValue);
	}

	public virtual void peopleIncrement(string eventName, string eventValue)
	{
		Record("peopleIncrement", eventName, eventValue);
	}

	public virtual void peopleProperty(string propertyName, string propertyValue)
	{
		Record("peopleProperty", propertyName, propertyValue);
	}

	public virtual void superProperty(string propertyName, string propertyValue)
	{
		Record("superProperty", propertyName, propertyValue);
	}

	public virtual void trackCharge(string quantity, Dictionary<string, object> data)
	{
		Record("trackCharge", quantity, null);
	}

	public virtual void trackEvent(string eventName, Dictionary<string, object> data)
	{
		Record("trackEvent", eventName, data == null ? null : string.Join(", ", DescribeData(data)));
	}

	public virtual void trackEvent(string eventName, string propertyName, string propertyValue)
	{
		Record("trackEvent", eventName, propertyName + "=" + propertyValue);
	}

	public virtual void flush()
	{
		Record("flush", string.Empty, null);
	}

	private static List<string> DescribeData(Dictionary<string, object> data)
	{
		List<string> parts = new List<string>();
		foreach (KeyValuePair<string, object> kv in data)
			parts.Add(kv.Key + "=" + kv.Value);
		return parts;
	}
}
