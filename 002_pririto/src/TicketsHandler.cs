/*
 * Handles ticket package purchases, accepting ids found in the "tickets" package entries. For a
 * non-empty id it reads the ticket count from the matching special package entry. It shows a
 * receipt tagged with the current event type, applies the club bonus and shows the club points
 * gained, then adds the tickets to the event popup.
 */
using System.Collections.Generic;

public class TicketsHandler : SpecialPurchaseHandler 
{
	public override string PackageId
	{
		get { return "bingo_tickets"; }
	}

	public override bool CanHandlePurchase(string id)
	{
		foreach (Dictionary<string, object> package in PackagesManager.GetSpecificPackages("tickets"))
		{
			if (package.ContainsValue(id))
			{
				return true;
			}
		}
		return false;
	}

	public override void HandlePurchase(ref PurchaseModel currentPurchase)
	{
		string id = currentPurchase.Id;

		if (string.IsNullOrEmpty(id))
		{
			return;
		}

		int tickets = 0;
		
		foreach (Dictionary<string, object> package in PackagesManager.GetSpecialPackages())
		{
			if (package.ContainsValue(id) && package.ContainsKey("tickets"))
			{
				// When several entries match, the last one wins. With no match the count stays 0,
				// and a receipt for 0 tickets is still shown. The cast requires the value to be a
				// boxed int.
				tickets = (int)package["tickets"];
			}
		}

		 //=================================== START RECEIPT CODE ====================================================
		int eventNumber = (int)EventsTicketsPopup.Instance.currentEvent.type;
		ConsumableAmountPair resourceAndTickets = new ConsumableAmountPair(Consumable.tickets, tickets, eventNumber, ReceiptType.PURCHASE);
		StoreViewUI.Instance.ShowReceipts(new List<ConsumableAmountPair>(){resourceAndTickets}, true);
		
		ClubsBonusHandler.Instance.ProcessPurchase(ref currentPurchase);
		StoreViewUI.Instance.ShowClubPointsGained(currentPurchase.ClubsContribution);
		
		//==================================== END RECEIPT CODE =====================================================
		
		EventsTicketsPopup.Instance.addTickets(tickets);
	}

	public override void HandlePurchaseFailed()
	{
		StoreViewUI.Instance.ShowPurchaseFailed();
	}
}
