using System;
using UnityEngine;

/// <summary>
/// Instantiates prefabs from one Resources folder under this object. "Strictly type named": the
/// prefab carries the name of a component type and that component on its root.
/// </summary>
public class PrefabsFromFolder : MonoBehaviour
{
	public string folder = "prefabs/MonolithWindows";

	/// <summary>
	/// Adds a copy of the prefab named typeName as a child and returns its typeName component;
	/// null when the prefab or the type is missing. warning is set when the component was only
	/// found below the prefab's root (it is logged, and still returned).
	/// </summary>
	public Component LoadStrictlyTypeNamedPrefab(string typeName, out bool warning)
	{
		warning = false;
		Type type = Type.GetType(typeName);
		GameObject prefab = Resources.Load(folder + "/" + typeName, typeof(GameObject)) as GameObject;
		if (type == null || prefab == null)
		{
			return null;
		}

		GameObject instance = NGUITools.AddChild(gameObject, prefab);
		Component comp = instance.GetComponent(type);
		if (comp == null)
		{
			Component[] found = instance.GetComponentsInChildren(type, true);
			if (found.Length == 0)
			{
				Destroy(instance);
				return null;
			}
			comp = found[0];
			warning = true;
			Debug.LogWarning("PrefabsFromFolder: " + typeName + " is not on the root of its prefab");
		}
		return comp;
	}
}
