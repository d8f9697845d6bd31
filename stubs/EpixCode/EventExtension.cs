// Stand-in for the EpixCode/GalviliaCode event library (EventExtension, IEventObject, EventObject): named events dispatched from a GameObject to its listeners, and global events to every global listener, higher priority first.
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IEventObject
{
}

namespace Com.EpixCode.Util.Events.EpixEvents
{
	public class EventObject : IEventObject
	{
	}
}

namespace Com.GalviliaCode.Util.Events.GalviliaEvents
{
	public class EventObject : Com.EpixCode.Util.Events.EpixEvents.EventObject
	{
	}
}

public static class EventExtension
{
	class Entry
	{
		public UnityEngine.Object owner;
		public Action<IEventObject> handler;
		public int priority;
		public bool removed;
	}

	static readonly Dictionary<string, List<Entry>> global = new Dictionary<string, List<Entry>>();
	static readonly Dictionary<GameObject, Dictionary<string, List<Entry>>> local = new Dictionary<GameObject, Dictionary<string, List<Entry>>>();

	static List<Entry> Listeners(GameObject dispatcher, string eventName, bool create)
	{
		Dictionary<string, List<Entry>> table = global;
		if (!ReferenceEquals(dispatcher, null) && !local.TryGetValue(dispatcher, out table))
		{
			if (!create) return null;
			local[dispatcher] = table = new Dictionary<string, List<Entry>>();
		}
		List<Entry> list;
		if (!table.TryGetValue(eventName, out list) && create) table[eventName] = list = new List<Entry>();
		return list;
	}

	static bool Same(Delegate a, Delegate b) { return a.Method == b.Method && Equals(a.Target, b.Target); }

	static void Add(UnityEngine.Object owner, GameObject dispatcher, string eventName, Action<IEventObject> handler, int priority)
	{
		List<Entry> list = Listeners(dispatcher, eventName, true);
		if (list.Exists(e => !e.removed && Same(e.handler, handler))) return;
		int at = list.FindIndex(e => e.priority < priority);
		list.Insert(at < 0 ? list.Count : at, new Entry { owner = owner, handler = handler, priority = priority });
	}

	static void Remove(GameObject dispatcher, string eventName, Delegate handler)
	{
		List<Entry> list = Listeners(dispatcher, eventName, false);
		if (list == null) return;
		foreach (Entry e in list.FindAll(x => Same(x.handler, handler))) { e.removed = true; list.Remove(e); }
	}

	static void Dispatch(GameObject dispatcher, string eventName)
	{
		List<Entry> list = Listeners(dispatcher, eventName, false);
		if (list == null) return;
		IEventObject evt = new Com.EpixCode.Util.Events.EpixEvents.EventObject();
		foreach (Entry e in list.ToArray())
		{
			if (e.removed) continue;
			if (e.owner == null) { e.removed = true; list.Remove(e); continue; }
			e.handler(evt);
		}
	}

	public static void AddEventListener(this Component listener, string eventName, GameObject dispatcher, Action<IEventObject> handler, int priority = 0) { Add(listener, dispatcher, eventName, handler, priority); }
	public static void AddEventListener(this GameObject listener, string eventName, GameObject dispatcher, Action<IEventObject> handler, int priority = 0) { Add(listener, dispatcher, eventName, handler, priority); }
	public static void RemoveEventListener(this Component listener, string eventName, GameObject dispatcher, Delegate handler) { Remove(dispatcher, eventName, handler); }
	public static void RemoveEventListener(this GameObject listener, string eventName, GameObject dispatcher, Delegate handler) { Remove(dispatcher, eventName, handler); }
	public static void AddGlobalEventListener(this Component listener, string eventName, Action<IEventObject> handler, int priority = 0) { Add(listener, null, eventName, handler, priority); }
	public static void RemoveGlobalEventListener(this Component listener, string eventName, Delegate handler) { Remove(null, eventName, handler); }
	public static void DispatchEvent(this GameObject dispatcher, string eventName) { Dispatch(dispatcher, eventName); }
	public static void DispatchGlobalEvent(this GameObject source, string eventName) { Dispatch(null, eventName); }
}
