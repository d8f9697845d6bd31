using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Name-based observer hub. Observers register a component for a notification name; a post calls
/// the method of that name on each one, like SendMessage: a method taking a Notification gets the
/// posted one, a method with no parameters is just called. As with SendMessage, only observers whose
/// object is active in the hierarchy receive posts; destroyed observers are dropped.
/// </summary>
public class NotificationCenter
{
	private static NotificationCenter defaultCenter;

	private Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

	public static NotificationCenter DefaultCenter
	{
		get
		{
			if (defaultCenter == null)
			{
				defaultCenter = new NotificationCenter();
			}
			return defaultCenter;
		}
	}

	/// <summary>
	/// Adding the same observer twice makes it receive each post twice.
	/// </summary>
	public void AddObserver(Component observer, string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			Debug.LogError("NotificationCenter: null or empty notification name");
			return;
		}
		List<Component> list;
		if (!observers.TryGetValue(name, out list))
		{
			list = new List<Component>();
			observers.Add(name, list);
		}
		list.Add(observer);
	}

	public void RemoveObserver(Component observer, string name)
	{
		List<Component> list;
		if (observers.TryGetValue(name, out list))
		{
			list.RemoveAll(o => o == observer);
		}
	}

	public void PostNotification(object sender, string name)
	{
		PostNotification(new Notification(sender, name));
	}

	public void PostNotification(object sender, string name, Hashtable data)
	{
		PostNotification(new Notification(sender, name, data));
	}

	/// <summary>
	/// Delivers synchronously, in registration order, to a copy of the observer list, so observers
	/// may add or remove observers while handling it. An exception in one observer is logged and
	/// the others still get the post.
	/// </summary>
	public void PostNotification(Notification notification)
	{
		List<Component> list;
		if (notification.name == null || !observers.TryGetValue(notification.name, out list))
		{
			return;
		}
		list.RemoveAll(o => o == null);
		foreach (Component observer in list.ToArray())
		{
			if (observer == null || !observer.gameObject.activeInHierarchy)
			{
				continue;
			}
			Deliver(observer, notification);
		}
	}

	private static void Deliver(Component observer, Notification notification)
	{
		MethodInfo method = FindMethod(observer.GetType(), notification.name);
		if (method == null)
		{
			Debug.LogWarning("NotificationCenter: " + observer.GetType().Name + " has no method " + notification.name);
			return;
		}
		object[] args = method.GetParameters().Length == 0 ? new object[0] : new object[] { notification };
		try
		{
			object result = method.Invoke(observer, args);
			IEnumerator routine = result as IEnumerator;
			MonoBehaviour behaviour = observer as MonoBehaviour;
			if (routine != null && behaviour != null)
			{
				behaviour.StartCoroutine(routine);
			}
		}
		catch (TargetInvocationException e)
		{
			Debug.LogException(e.InnerException != null ? e.InnerException : e);
		}
	}

	/// <summary>
	/// Public or private instance method of the type or its bases, taking a Notification (or a base
	/// of it) or nothing; the Notification overload wins.
	/// </summary>
	private static MethodInfo FindMethod(Type type, string name)
	{
		MethodInfo noArgs = null;
		for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (m.Name != name || m.IsGenericMethodDefinition)
				{
					continue;
				}
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(typeof(Notification)))
				{
					return m;
				}
				if (ps.Length == 0 && noArgs == null)
				{
					noArgs = m;
				}
			}
		}
		return noArgs;
	}
}
