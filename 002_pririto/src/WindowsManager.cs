/*
 * Runs a queue of window objects and shows one window at a time. AddToQueue adds entries. Each
 * Update drops destroyed entries, shows the head when it differs from the shown window (after
 * sorting by ascending priority index), and treats a shown window that was deactivated elsewhere
 * as closed. displayedWindow must stay in step with queuedWindows along every show and close path.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowsManager : AbstractWindowsManager 
{		
	private List<WindowAttributes> queuedWindows = new List<WindowAttributes>();
	
	GameObject displayedWindow;

	GameObject topWindow
	{
		get
		{
			// Index 0 holds the lowest priority index only after ShowTopWindow sorts the list;
			// until then it is the earliest added entry.
			return (queuedWindows.Count > 0) ? queuedWindows[0].windowObject : null ;
		}
	}
	
	void Start ()
	{	
		LoadingDialogPlugin.hide();
	}
	
	void Update() 
	{
		// Under Unity equality a destroyed object equals null, so RemoveFromQueue(null) finds and
		// drops the first entry whose object is gone.
		if (queuedWindows.Count > 0 && topWindow==null)
		{
			RemoveFromQueue(null);
		}

		// ShowTopWindow closes the old window, sorts the list, and shows the new head.
		if (queuedWindows.Count > 0 && displayedWindow != topWindow)
		{
			ShowTopWindow();
		}
		
		// A window deactivated by other code counts as closed; its entry is removed so the next
		// head can show.
		if (displayedWindow != null && displayedWindow.activeSelf == false)
		{
			CloseDisplayedWindow();
		}
	}	
	
	/// <summary>
	/// Empties the queue without deactivating queued windows, deactivates only the first active
	/// child, and clears displayedWindow.
	/// </summary>
	public override void ClearQueueAndDisableCurrentWindow()
	{		
		if (queuedWindows.Count > 0) 
		{
			string str = string.Empty;
			
			if (CurrentActiveWindow != null)
			{
				str += CurrentActiveWindow.name + "(CurrentActiveWindow)\n";	
			}
			
			foreach (WindowAttributes stats in queuedWindows) 
			{
				str += stats.windowObject.name + "\n";
			}

			queuedWindows.Clear();
		}
		if (CurrentActiveWindow != null)
		{
			NGUITools.SetActive(CurrentActiveWindow, false);
		}
		
		displayedWindow = null;
	}

	public override void AddToQueue(GameObject window)
	{
		// Re-adding the window already on screen does nothing, and the base call is skipped as
		// well.
		if (displayedWindow != null && window.GetInstanceID() == displayedWindow.GetInstanceID())
		{
			return;
		}
		
		// A duplicate means the same object at the same priority; the same window at another
		// priority gets a second entry.
		if (!isDuplicate(window, WindowAttributes.DefaultPriorityIndex))
		{
			queuedWindows.Add(new WindowAttributes(window, WindowAttributes.DefaultPriorityIndex));			
		}		
		base.AddToQueue(window);
	}
	
	public override void AddToQueue(GameObject window, int priority)
	{
		if (displayedWindow != null && window.GetInstanceID() == displayedWindow.GetInstanceID())
		{
			return;
		}
		
		if (!isDuplicate(window, priority))
		{
			queuedWindows.Add(new WindowAttributes(window, priority));
		}
		
		base.AddToQueue(window, priority);		
	}
	
	public override void RemoveFromQueue(GameObject window) 
	{		
		// Removing the shown window deactivates it. Any other window is only dropped from the
		// queue and keeps its active state. A window that is not queued makes Remove(null) a
		// no-op.
		if (window != null && displayedWindow != null && window.GetInstanceID() == displayedWindow.GetInstanceID())
		{
			CloseDisplayedWindow();	
		}
		else
		{			
			WindowAttributes attrib = FindWindowAttributeFromObject(window);
			queuedWindows.Remove(attrib);	
		}
		
		base.RemoveFromQueue(window);
	}
	
	/// <summary>
	/// Clears displayedWindow whichever window was passed, so the next Update shows the head again.
	/// </summary>
	public override void RemoveWindowFromQueue(GameObject window)
	{
		WindowAttributes attrib = FindWindowAttributeFromObject(window);
		queuedWindows.Remove(attrib);	
		displayedWindow = null;
	}
	
	public GameObject CurrentActiveWindow
	{
		get
		{
			return (GetActiveWindows().Count > 0) ? GetActiveWindows()[0] : null;
		}
	}
	
	public List<GameObject> GetActiveWindows()
	{		
		List<GameObject> toReturn = new List<GameObject>();

		for (int i = 0; i < transform.childCount; i++) 
		{
			if (transform.GetChild(i) == null)
			{
				continue;
			}
			
			
			if (transform.GetChild(i).gameObject.activeSelf)
			{	
				toReturn.Add(transform.GetChild(i).gameObject);		
			}
		}
		
		return toReturn;
	}

	public override int DebugGetActiveWindowsCount()
	{
		int count = 0;
		foreach (WindowAttributes stats in queuedWindows)
		{	
			if (stats.windowObject.activeSelf)
			{
				count++;
			}
		}
		
		return count;	
	}
	
	public override int DebugGetQueuedWindowsCount()
	{
		return queuedWindows.Count;	
	}

	public override string DebugGetCurrentWindowName()
	{
		return displayedWindow == null ? "None" : displayedWindow.name ;	
	}
	
	public override string DebugGetActiveWindowNames()
	{
		return string.Empty;
	}
	
	public override string DebugGetQueuedWindowsList()
	{
		string m_list = string.Empty;
		foreach (WindowAttributes stats in queuedWindows)
		{	
			m_list += stats.windowObject.name + "\n";
		}
		
		return m_list;
	}
	
	private bool isDuplicate(GameObject window, int priority)
	{
		bool dupe = false;
		if (queuedWindows.Count > 0)
		{
			for (int i = 0; i < queuedWindows.Count; i++) 
			{
				if (queuedWindows[i].windowObject == window && queuedWindows[i].priorityIndex == priority)
				{
					dupe = true;
					break;
				}
			}
		}
		
		return dupe;
	}
	
	/// <summary>
	///Sorting based on priority index value. Lowest priority index is searchable at the top. 
	/// </summary>
	private void SortListByPriority()
	{
		// Sorts by ascending priority index, so 10 comes before 128. List.Sort is not stable, so
		// entries with equal priority may swap.
		queuedWindows.Sort((x, y) => x.priorityIndex.CompareTo(y.priorityIndex));
	}	
	
	public WindowAttributes FindWindowAttributeFromObject(GameObject window)
	{
		WindowAttributes attrib = null;
		
		for (int i = 0; i < queuedWindows.Count; i++) 
		{
			if (queuedWindows[i].windowObject == window)
			{
				attrib = queuedWindows[i];
				break;
			}
		}
		return attrib;
	}	
			
	void ShowTopWindow()
	{
		CloseDisplayedWindow();
	    SortListByPriority();
		// The close above has already removed the old window's entry, so this reads the next
		// window to show.
		displayedWindow = topWindow;
		
		if (displayedWindow != null)
		{			
			NGUITools.SetActive(displayedWindow, true);	
		}
	}
	
	void CloseDisplayedWindow()
	{
		if (displayedWindow == null)	{ return; }
		
		// Only the first matching entry is removed, even if the window is queued at several
		// priorities.
		WindowAttributes attrib = FindWindowAttributeFromObject(displayedWindow);
		NGUITools.SetActive(displayedWindow, false);
		queuedWindows.Remove(attrib);
		displayedWindow = null;
	}
	

	public class WindowAttributes
	{		
		public GameObject windowObject;
		
		public int priorityIndex = DefaultPriorityIndex;
	
		public static int DefaultPriorityIndex { get { return 128; } }
		
		public WindowAttributes(GameObject window)
		{
			windowObject = window;
		}
		
		public WindowAttributes(GameObject window, int priority)
		{
			windowObject = window;
			// Negative priorities clamp to 0, so -5 becomes 0.
			priorityIndex = (priority < 0) ? 0 : priority;
		}
	}
}
