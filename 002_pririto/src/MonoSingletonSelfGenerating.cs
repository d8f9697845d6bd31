using System;
using UnityEngine;

/// <summary>
/// Creating Singleton With no Instance in Scene
/// The self generating singleton in action! The design of this aspect of the Singleton pattern is kind of wonky, shouldn't do: 
/// this self generation memory create memory leak, but it can prevent bug while loading seen
/// since this generated singleton doesn't have any serialized/saved data contain
/// So it doesn't matter since the new generating Object will carry the same value as the last one.
/// Also, with this approach, the relationship with the base class isn't as clear as it could be
/// </summary>
public class MonoSingletonSelfGenerating<T>
: MonoBehaviour where T : MonoBehaviour
{
    public MonoSingletonSelfGenerating()
    {
    }

    /// <summary>
    /// Each closed generic type has its own static slot, so every T keeps one cached instance and
    /// one quit flag.
    /// </summary>
    protected static T _Instance;
    /// <summary>
    /// Once set, Instance neither searches nor creates again, so a call during shutdown returns the
    /// cached value, which may be null.
    /// </summary>
    private static bool isQuitting = false;

    public static T Instance
    {
        get
        {
            // Instance is required for the first time, we look for it
            if (null == _Instance && !isQuitting)
            {
                // Find all the possible instances of MonoSingleton of the same Type
                T[] _InstanceList = FindObjectsOfType<T>();

                // When there are at least 2 instances
                if (_InstanceList.Length > 1)
                {
                    // Assign the last non-null instance
                    for (int i = 0; i < _InstanceList.Length; i++)
                    {
                        // Unity's overloaded == treats destroyed objects as null, so they are
                        // skipped and the last live one in the list wins.
                        if (_InstanceList[i] == null)
                        {
                            continue;
                        }
                        _Instance = _InstanceList[i];
                    }
                }

                // When there is only 1 instance
                if (_InstanceList.Length == 1)
                {
                    // Assign the only instance
                    if (_InstanceList[0] == null)
                    {
                        // coming back to a scene with non-null but destroyed instances
                    }
                    else
                    {
                        _Instance = _InstanceList[0];
                    }
                }

                // When there is 0 instance
                // check null, because FindObectsOfType reveals also Unity inerstances which are announced in
                // inspector as "Missing" but don't really exist.
                if (null == _Instance && Application.isPlaying)
                {
                    // Only in play mode; in edit mode a missing instance stays null. The name is
                    // the full type name plus "_(self-generated)".
                    GameObject go = new GameObject(typeof(T).ToString() + "_(self-generated)");
                    _Instance = (T)go.AddComponent(typeof(T));
                }
            }

            // Return the present MonoSingleton instance
            return _Instance;
        }
    }

    /// <summary>
    /// Any T instance quitting sets the flag shared by all instances of that T.
    /// </summary>
    public void OnApplicationQuit()
    {
        isQuitting = true;
    }
}
