/*
 * Runs the store's popup queue. Add appends windows, and Update shows the head of the list,
 * notices when that window has deactivated itself, then removes it and moves on. While anything is
 * queued, the main store window stays hidden. When no StoreWindow child is active and nothing is
 * queued, Update asks StoreViewUI to close the store.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreWindowManager : MonoBehaviour 
{
	[SerializeField] private GameObject currentWindow;
	[Tooltip("The background UIPanel, serves to dim the background and a collider to prevent clicking through")]
	[SerializeField] private UIPanel background;
	[SerializeField] private List<GameObject> queuedWindows = new List<GameObject>();
	[SerializeField] private List<GameObject> StoreWindowChildren = new List<GameObject>();
	
	private static StoreWindowManager mInstance = null;
	public static StoreWindowManager Instance
	{
		get
		{
			if( mInstance == null )
			{
				mInstance = (StoreWindowManager)GameObject.FindObjectOfType(typeof(StoreWindowManager));
			}
			return mInstance;
		}
	}
	
	public int GetQueuedWindowCount()
	{
		int count = queuedWindows.Count;
		if(currentWindow != null)
		{
			count ++;
		}
		return count;
	}

	void Awake()
	{
		// The true argument includes inactive children, so windows that start hidden are still
		// checked in Update.
		StoreWindow[] windows = this.GetComponentsInChildren<StoreWindow>(true);
		foreach(StoreWindow go in windows)
		{
			StoreWindowChildren.Add(go.gameObject);
		}
	}

	void Update()
	{
		if( queuedWindows.Count > 0 )
		{
			StoreViewUI.Instance.ShowStoreWindowUI(false);
            // This is true when CloseCurrentWindow has cleared currentWindow or the head has
            // changed, and the new head is then activated.
            if(currentWindow != GetCurrentWindow)
            {
			    currentWindow = queuedWindows[0];
			    ShowWindow(currentWindow);
                // NOTE if we want the backgound to fade in it is just a call to FadeInBackground()
            }
		}
		
		// A window closes itself by deactivating, and that is the signal to pop it from the queue.
		if(currentWindow != null && !currentWindow.activeSelf)
		{
            if(StoreController.LogDebug)
            {
                Debug.Log("StoreWindow.Update(): currentWindow.activeSelf == false; calling HideWindow()");
            }

			CloseCurrentWindow();
		}

		foreach(GameObject go in StoreWindowChildren)
		{
			if(go.activeInHierarchy)
			{
				//if at least one store window is active, dont close
				return;
			}
		}
		
	
		if(queuedWindows.Count > 0)
		{
			//if there are queued windows, dont close
			return;
		}
		
		StoreViewUI.Instance.CloseStore();
	}
	
	public void Add(GameObject window)
	{
		queuedWindows.Add(window);
	}

	public void ShowWindow(GameObject window)
	{
		NGUITools.SetActiveSelf(window.gameObject, true);
	}
	
	public void CloseCurrentWindow()
	{
        GetCurrentWindow.SetActive(false);
		queuedWindows.RemoveAt(0);
		currentWindow = null;

		if(queuedWindows.Count == 0)
		{
			// After the last window, the flag set by StoreViewUI decides whether the store window
			// returns. The flag then resets to true.
			StoreViewUI.Instance.ShowStoreWindowUI(StoreViewUI.ShowStoreWindowAfterReceipts);
			StoreViewUI.ShowStoreWindowAfterReceipts = true;
		}
	}
	
	public GameObject GetCurrentWindow
	{
		get
		{
			GameObject current = null;
			if( queuedWindows.Count > 0 )
			{
				current = queuedWindows[0];
			}
			return current;
		}
	}
	
	public void FadeOutBackground()
	{
		if(this.background == null)
			return;
		
		TweenAlpha.Begin(this.background.gameObject, 0.4f, 0.0f);
		// Disabling the background collider lets clicks reach what lies behind it again.
		this.background.gameObject.collider.enabled = false;
	}
	
	public void FadeInBackground()
	{
		if(this.background == null)
			return;
		
		TweenAlpha.Begin(this.background.gameObject, 0.15f, 1.0f);
		this.background.gameObject.collider.enabled = true;
	}
}
