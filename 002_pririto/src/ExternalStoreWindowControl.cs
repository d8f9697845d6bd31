/*
 * Keeps one copy of each window GameObject, keyed by the window's name. Each copy is created as a
 * child of externalWindowsParent on this object's layer, and later requests return the cached
 * copy.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExternalStoreWindowControl : MonoBehaviour
{
    [SerializeField]
    private GameObject externalWindowsParent;
    
    private Dictionary<string, GameObject> windowDuplicates = new Dictionary<string, GameObject>();
    
    public GameObject GetDuplicateWindow(GameObject window)
    {
        string windowName = window.name;
        
        // The name lookup comes first, so two different windows with the same name share one copy.
        // A window that is already a cached copy is returned as it is.
        if ( windowDuplicates.ContainsKey(windowName) )
        {
            return windowDuplicates[windowName];
        }
        else if ( windowDuplicates.ContainsValue(window) )
        {
            return window;
        }
        
        GameObject windowCopy = NGUITools.AddChild(externalWindowsParent, window, false);
        
        NGUITools.SetLayer(windowCopy, this.gameObject.layer);
        
        windowDuplicates.Add(windowName, windowCopy);
        
        return windowCopy;
    }
}
