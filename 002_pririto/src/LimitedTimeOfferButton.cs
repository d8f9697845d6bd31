/*
 * Keeps the sale entry button in step with the current sale. On data-ready or new-sale
 * notifications it shows the group only when allowed, and it switches on either the bundles button
 * or the one perk button that matches the sale type. Clicking the open button shows the current
 * sale.
 */
using UnityEngine;
using System.Collections.Generic;

public class LimitedTimeOfferButton : MonoBehaviour 
{
	[SerializeField]
	GameObject buttonGroup;

	[SerializeField]
	GameObject openButton;

	[SerializeField]
	GameObject bundlesButton;

	[SerializeField]
	List<GameObject> ltoPerkButtons;

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady"); 
		NotificationCenter.DefaultCenter.AddObserver(this, "OnNewSale"); 
		if(openButton)
		{
			this.AddEventListener("ShowLTO",openButton,showLTO, 1);
		}
	}

	void OnDataReady()
	{
		OnNewSale();
	}

	void OnNewSale()
	{
		// The group appears only at player level 2 or higher, with a sales controller present and
		// timed-offer assets downloaded; otherwise it is hidden.
		if(App.Player.level >= 2 && SalesController.Instance && SalesController.Instance.checkLTOAssetsDownloaded())
		{
			showTheButton();
			NGUITools.SetActive(buttonGroup, true);
		}
		else
		{
			NGUITools.SetActive(buttonGroup, false);
		}
	}

	private void showTheButton()
	{
		if(SalesController.Instance)
		{
			Sale currentSale = SalesController.Instance.GetCurrentSale();
			if(currentSale.saleType == SaleType.normal_sale)
			{
				NGUITools.SetActive(bundlesButton,true);
				for(int i=0; i< ltoPerkButtons.Count; i++)
				{
					NGUITools.SetActive(ltoPerkButtons[i],false);
				}
			}
			else if(currentSale.IsTimedSale)
			{
				NGUITools.SetActive(bundlesButton,false);
				for(int i=0; i< ltoPerkButtons.Count; i++)
				{
					// Only the entry at the sale type's value minus 21 is switched on; every other
					// perk button is switched off.
					if(i == (int)(currentSale.saleType) - 21)
					{
						NGUITools.SetActive(ltoPerkButtons[i],true);
					}
					else
					{
						NGUITools.SetActive(ltoPerkButtons[i],false);
					}
				}
			}
		}
	}



	void showLTO(IEventObject obj)
	{
		SalesController.Instance.ShowCurrentSale(128);
	}
}
