using UnityEngine;

/// <summary>
/// Singleton whose object comes from a prefab: Instance returns the live instance in the scene, or
/// instantiates the Resources prefab named after T, keeps it across scene loads and returns it.
/// </summary>
public class MonoSingletonInstantiateFromResources<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _Instance;
	// Set while the prefab is being instantiated, so that an Awake reading Instance finds the new
	// object (or null) instead of loading a second copy.
	private static bool instantiating;

	public static T Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = FindObjectOfType<T>();
			}
			if (_Instance == null && !instantiating)
			{
				instantiating = true;
				try
				{
					GameObject prefab = Resources.Load(typeof(T).Name, typeof(GameObject)) as GameObject;
					if (prefab == null)
					{
						Debug.LogError("MonoSingletonInstantiateFromResources: no prefab Resources/" + typeof(T).Name);
					}
					else
					{
						GameObject go = (GameObject)Instantiate(prefab);
						go.name = prefab.name;
						if (!go.activeSelf) go.SetActive(true);
						_Instance = go.GetComponent<T>();
						DontDestroyOnLoad(go);
					}
				}
				finally
				{
					instantiating = false;
				}
			}
			return _Instance;
		}
	}
}
