/*
 * Shows the ticket count and price of one special package and starts its purchase when pressed.
 */
using pririto;
using UnityEngine;

public class EventsTicketsBuyButton : MonoBehaviour
{
    [SerializeField]
    private UILabel amountLabel;
    [SerializeField]
    private UILabel priceLabel;

    private string packageID;

    public void setupTicketButton(string id)
    {
        packageID = id;
        // Both labels read the package's "tickets" and "regular_price" entries, and the price gets
        // a "$" prefix.
        amountLabel.text = PackagesManager.GetASpecialPackage(id)["tickets"].ToString();
        priceLabel.text = string.Format("${0}", PackagesManager.GetASpecialPackage(id)["regular_price"]);
    }

    public void buyTicket()
    {
        // The purchase point is set before Purchase so the purchase is tracked as coming from this
        // button.
        PurchaseProxy.CurrentPurchasePoint = TrackerPurchasePoints.Event_Tickets_Buy_Button;
        PurchaseProxy.Purchase(packageID);
    }
}
