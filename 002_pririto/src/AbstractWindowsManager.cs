/*
 * Base class for a scene window manager reached through a static Instance. The queueing methods
 * are empty virtuals for subclasses to override, and subclasses must implement the debug queries
 * on current, active and queued windows.
 */
using UnityEngine;

public abstract class AbstractWindowsManager : MonoBehaviour 
{
    public static AbstractWindowsManager mInstance;
    
    public static AbstractWindowsManager Instance
    {
        get
        {
            if( mInstance == null )
            {
                // The scene is searched only while the cached reference reads as null, such as
                // before first use or after that object is destroyed.
                mInstance = (AbstractWindowsManager)GameObject.FindObjectOfType(typeof(AbstractWindowsManager));
            }
            return mInstance;
        }
    }
    
	public virtual void AddToQueue(GameObject window){}
    public virtual void AddToQueue(GameObject window, int priority){}
    public virtual void RemoveFromQueue(GameObject window){}
	public virtual void RemoveWindowFromQueue(GameObject window){}
    public virtual void ClearQueueAndDisableCurrentWindow(){}

    public abstract string DebugGetCurrentWindowName();
    public abstract int DebugGetActiveWindowsCount();
    public abstract string DebugGetActiveWindowNames();
    public abstract int DebugGetQueuedWindowsCount();
    public abstract string DebugGetQueuedWindowsList();
}
