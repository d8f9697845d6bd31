/*
 * Enables the game object in the case the user has no ads. We
 * use this to ask them to donate money =)
 */
using System;
using UnityEngine;

public class EnableOnNoAds : MonoBehaviour 
{
	void Awake ()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");		
		// This is the inverse of DisableOnNoAds, shown only when ads are off.
		NGUITools.SetActive(gameObject, !RemoveAdsPurchasedHandler.PlayerSeesAds);
		RemoveAdsPurchasedHandler.RemoveAdsPurchased += HandleRemoveAdsPurchased;
	}

	private void HandleRemoveAdsPurchased (object sender, EventArgs e)
	{
		// Hides on purchase just like DisableOnNoAds, so it only appears again after OnDataReady
		// re-evaluates.
		NGUITools.SetActive(gameObject, false);
	}
	
	void OnDataReady()
	{
		NGUITools.SetActive(gameObject, !RemoveAdsPurchasedHandler.PlayerSeesAds);		
	}
	
	void OnDestroy()
	{
		RemoveAdsPurchasedHandler.RemoveAdsPurchased -= HandleRemoveAdsPurchased;		
	}
}
