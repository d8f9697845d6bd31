/*
 * Shows one sale at a time. Every window is hidden first, then the bundle window or the matching
 * timed-offer window is filled. The sale is then marked seen and saved, and this object is queued
 * with the window manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class LTOSaleWindowsManager : MonoBehaviour 
{
	[SerializeField]
	private SaleBundleWindow bundleWindow;
	
	[SerializeField]
	private List<LimitedTimeOfferWindow> ltoPerksWindows;

	private Sale currSale;

	public void ShowWindow(Sale currentSale, int priority = 128)
	{
			
		HideAll();
		currSale = currentSale;
		if(currSale.saleType == SaleType.normal_sale)
		{
			bundleWindow.ShowWindow(currentSale);
		}
		else if(currSale.IsTimedSale)
		{
			// The index is the sale type's enum value minus 21, so value 21 selects the first
			// window.
			ltoPerksWindows[(int)(currSale.saleType) - 21].SetCurrentSale(currSale);
		}

		currSale.seen = true;
		SalesController.Instance.SaveCurrentSale();
		AbstractWindowsManager.Instance.AddToQueue(this.gameObject, priority);
	}

	private void HideAll()
	{
		NGUITools.SetActive(bundleWindow.gameObject,false);
		for(int i=0;i < ltoPerksWindows.Count; i++)
		{
			NGUITools.SetActive(ltoPerksWindows[i].gameObject,false);
		}
	}
}
