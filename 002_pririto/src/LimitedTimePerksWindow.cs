using UnityEngine;
using System.Collections.Generic;

public class LimitedTimePerksWindow : MonoBehaviour
{
	[SerializeField]
	private List<LimitedTimePerksDisplay> limitedTimePerks;
	[SerializeField]
	private UIGrid gridContainer;
	// Use this for initialization
	void OnEnable () 
	{
		// Rows are renamed Perk1, Perk2 and so on, first the active perks in server order, then
		// the inactive ones, so the grid sorts them that way.
		int perkCount = 1;
		//Activating perks in the order received from server
		TimedSale[] perks = TimedSalesHandler.Instance.GetAllTimedSales();
		for(int i = 0; i< perks.Length; i++)
		{
			LimitedTimePerksDisplay display = enableLimitedTimePerk(perks[i].saleType);
			display.isActive = true;
			display.currentPerk = perks[i];
			display.gameObject.name = string.Format("Perk{0}",perkCount);
			perkCount++;
		}
		
		//Activating all non active perks in order with SaleTypes
		SaleType[] nonActivePerks = TimedSalesHandler.Instance.GetAllNonActiveAvailableSales(SalesController.GameTimeSales);
		for(int j = 0; j < nonActivePerks.Length;j++)
		{
			LimitedTimePerksDisplay display = enableLimitedTimePerk(nonActivePerks[j]);
			display.currentPerk = null;
			display.isActive = false;
			display.nonActiveSaleType = nonActivePerks[j];
			display.gameObject.name = string.Format("Perk{0}",perkCount);
			perkCount++;
		}
		foreach(var perk in limitedTimePerks)
		{
			// Every row is refreshed, including rows left hidden from an earlier opening.
			perk.refresh();
		}
		gridContainer.Reposition(false);
	}
	
	private LimitedTimePerksDisplay enableLimitedTimePerk(SaleType type)
	{
		NGUITools.SetActive(limitedTimePerks[(int)(type) - 21].gameObject,true);
		// The click handler is removed before being added, so each row holds it only once
		// however many times the window is enabled.
		UIEventListener.Get(limitedTimePerks[(int)type - 21].saleButton.gameObject).onClick -= OnExtendLTOClick;
		UIEventListener.Get(limitedTimePerks[(int)type - 21].saleButton.gameObject).onClick += OnExtendLTOClick;
		
		return limitedTimePerks[(int)(type) - 21];
	}
	
	private void OnExtendLTOClick(GameObject sender)
	{
		// The click comes from the button collider, so its parent row tells which perk to renew.
		LimitedTimePerksDisplay parent = sender.GetComponentInParent<LimitedTimePerksDisplay>();
		if(parent == null)
			return;
		parent.ExtendTiming();
		// The perks window closes after the renew request so the sale window can show.
		NGUITools.SetActive(this.gameObject,false);
	}
}
