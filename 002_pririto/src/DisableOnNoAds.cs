/*
 * Disables the game object unless the player sees ads.
 * This is used on the RemoveAds button that otherwise would 
 * give the player a duplicate purchase option. 
 */
using System;
using UnityEngine;

public class DisableOnNoAds : MonoBehaviour 
{
	void Awake ()
	{
		// Re-evaluates visibility once player data arrives, since the value read in Awake may be
		// stale.
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");		
		NGUITools.SetActive(gameObject, RemoveAdsPurchasedHandler.PlayerSeesAds);
		// Purchase always hides the button; unsubscribed in OnDestroy so the static event does not
		// keep the destroyed object alive.
		RemoveAdsPurchasedHandler.RemoveAdsPurchased += HandleRemoveAdsPurchased;
	}
	
	private void HandleRemoveAdsPurchased (object sender, EventArgs e)
	{
		NGUITools.SetActive(gameObject, false);
	}
	
	void OnDataReady()
	{
		NGUITools.SetActive(gameObject, RemoveAdsPurchasedHandler.PlayerSeesAds);		
	}
	
	void OnDestroy()
	{
		RemoveAdsPurchasedHandler.RemoveAdsPurchased -= HandleRemoveAdsPurchased;		
	}
}
