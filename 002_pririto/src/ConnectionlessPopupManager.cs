/*
 * Finds, loads and shows popup windows identified by the name of their component type. A request
 * turns the type into its name and, if that name is not yet recorded, loads the matching prefab
 * through the PrefabsFromFolder on the same object. It then searches this object's children,
 * inactive ones included, for a component of that type. The found window is either passed to
 * AbstractWindowsManager's queue with a priority or activated directly. Names are recorded only
 * for prefabs that are not destroyed on disable or on level load, so those transient windows are
 * loaded again on every request.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConnectionlessPopupManager : MonoSingleton<ConnectionlessPopupManager> 
{
	// Queue priorities that callers pass to EnableWindow (lower shows first, 128 is the default).
	public static class Modal { public const int FLOATING = 32; public const int WITH_DARKEN = 64; }
	public static class WindowState { public const int Utility = 16; public const int Popup = 64; public const int Focused = 96; public const int Background = 128; }
	public static class EWindowNames { public const int Lto = 128; }
	
	private PrefabsFromFolder _popupsLoader;
	
	// Key = popup prefab name
	private Dictionary<string, string> prefabs = new Dictionary<string, string>();
	
	/// <summary>
	/// Fetched lazily from this object and cached, so a PrefabsFromFolder must sit on the same
	/// GameObject.
	/// </summary>
	private PrefabsFromFolder popupsLoader
	{
		get
		{
			if ( null == _popupsLoader )
			{
				_popupsLoader = GetComponent<PrefabsFromFolder>();
			}
			return _popupsLoader;
		}
	}
	
	public static T GetWindow<T>()where T:Component 
	{
		// A missing Monolith is only logged, and the lookup still continues.
		if (MonoSingletonInstantiateFromResources<Monolith>.Instance == null) 
		{
			D.LogClientError("Monolith is missing");
		}
		
		string popupName = Instance.PrefabName<T> ();
		
		if (!Instance.FindPrefab (popupName))
			Instance.LoadPrefab (popupName);
		
		var popup = Instance.DoGetWindow (popupName);
		var popupT = popup as T;
		
		return popupT;
	}
	
	public static T EnableWindow<T>(int priority = 128, bool doQueue = true ) where T : Component 
	{
		if (MonoSingletonInstantiateFromResources<Monolith>.Instance == null) 
		{
			D.LogClientError("Monolith is missing");
		}
		
		string popupName = Instance.PrefabName<T> ();
		Component popup = EnableWindowPopup (popupName, priority, doQueue);
		var popupT = popup as T;
		
		return popupT;
	}


	/// <summary>
	/// Specifically added to EnableByEvent without knowing the explicitly type of window it is going to load.
	/// </summary>
	public static Component EnableWindow(string prefabType, int priority = 128, bool doQueue = true)
	{
		return EnableWindowPopup(prefabType, priority, doQueue);
	}
	
	
	/// <summary>
	/// Type.ToString gives the namespace-qualified name, which must match both the prefab name and
	/// what Type.GetType can resolve in DoGetWindow.
	/// </summary>
	private string PrefabName<T>()
	{
		System.Type type = typeof(T);
		string prefabName = type.ToString ();
		return prefabName;
	}
	
	private bool FindPrefab(string prefabName)
	{
		bool result = prefabs.ContainsKey(prefabName);
		return result;
	}
	
	private void LoadPrefab(string prefabName)
	{
		bool warning;
		Component comp = popupsLoader.LoadStrictlyTypeNamedPrefab(prefabName, out warning);
		
		if (comp == null)
		{
			D.LogClientError("ConnectionlessPopupManager: It Wasn't possible to load a prefab with the name of " + prefabName + " in path 'MonolithWindows', it also should has a component with the same name");
			return;
		}
		
		GameObject prefab = comp.gameObject;
		
		// Loaded prefabs are expected to be inactive; the error is skipped when the loader reports
		// a warning.
		if (prefab.activeSelf && !warning)
		{
			Debug.LogError("Prefab window "+prefab.name+" is marked active in the project. Active objects in path 'Resources/prefabs/MonolithWindows' will not obey the connectionless popup queue order and mess up the game visually. Please have all objects marked inactive in the project. Sincerely, Alex, Sam, and Robin");
		}
		
		if (!IsTransient (prefab))
			prefabs.Add(prefabName, prefabName);
	}
	
	private static bool IsTransient (GameObject prefab)
	{
		// A prefab counts as transient when it carries DestroyOnDisable or
		// DestroyOnLevelWasLoaded.
		if (prefab.GetComponent<DestroyOnDisable> () != null || prefab.GetComponent<DestroyOnLevelWasLoaded> () != null)
			return true;
		
		return false;
	}
	
	private Component DoGetWindow(string prefabName)
	{
		
		// Type.GetType with a name that is not assembly-qualified searches only the calling
		// assembly and mscorlib, so window types must be found there.
		System.Type reflectedType = System.Type.GetType(prefabName);
		
		if (reflectedType == null)
		{
			D.LogClientError("ConnectionlessPopupManager: Unable to load Component type " + prefabName);
			return null;
		}
		
		// Inactive children are included in the search. With several matches the first one found
		// is returned, and with none the result is null.
		Component[] comp = gameObject.GetComponentsInChildren(reflectedType, true);
		
		Component target = null;
				
		if(comp.Length == 1)
		{
			target = comp[0];
		}
		else if(comp.Length > 1)
		{
			return comp[0];
		}
		
		if(! target )
		{
			return null;
		}
		
		return target;
	}
	
	private static Component EnableWindowPopup(string prefabName, int priority, bool doQueue)
	{
		if (MonoSingletonInstantiateFromResources<Monolith>.Instance == null) 
		{
			D.LogClientError("Monolith is missing");
		}
		
		if (!Instance.FindPrefab (prefabName))
			Instance.LoadPrefab (prefabName);
		
		Component window = Instance.DoGetWindow (prefabName);
		
		if (null == window)
		{
			return null;
		}
		
		
		// Queued windows are passed to AbstractWindowsManager with the given priority; otherwise
		// the window is activated immediately.
		if (doQueue) 
		{
			AbstractWindowsManager.Instance.AddToQueue (window.gameObject, priority);
		}
		else
		{
			NGUITools.SetActive (window.gameObject, true);
		}
		
		return window;
	}
	
}
