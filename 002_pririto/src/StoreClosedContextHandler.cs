/*
 * A singleton holding the context the store was opened in. Each time the OnStoreClose notification
 * posted by StoreViewUI.CloseStore arrives, it resets that context to NONE.
 */
using UnityEngine;

public class StoreClosedContextHandler : MonoSingleton<StoreClosedContextHandler>
{
	public StoreOpenedContext Context;
	
	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnStoreClose");	
	}

	void OnLevelWasLoaded()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnStoreClose");	
	}

	private void OnStoreClose()
	{
		if(StoreController.LogDebug)
		{
			Debug.Log(string.Format("StoreContext - {0}", Context));
		}
		
		Context = StoreOpenedContext.NONE;
	}
}
