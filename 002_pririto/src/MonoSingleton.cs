using UnityEngine;

/// <summary>
/// Inherit from this base class to create a singleton.
/// e.g. public class MyClassName : MonoSingleton<MyClassName> {}
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _Instance;

    /// <summary>
    /// This will look for an instance of the given class
    /// Warning, it is quite CPU intensive.
    /// </summary>
	public static T Instance
	{
		get
		{
            if( null == MonoSingleton<T>._Instance ) 
			{
                MonoSingleton<T>._Instance = GameObject.FindObjectOfType<T>();
            }
            return MonoSingleton<T>._Instance;
		}
	}
}
