/*
 * Represents one purchasable store entry. setup copies the id, count and price from an item
 * definition, looks up the sprite through BingoData, fills the labels and scales the image to a
 * fixed height. For daubers it also shows whether the item is already owned or in use. A click
 * calls Player.Properties.BuyItem with the stored fields, shows a two-second feedback popup chosen
 * from the integer result, and posts "UpdatePlayerStats".
 */
using UnityEngine;
using pririto.storage;
using System;

public class BingoStoreItemButton : MonoBehaviour
{
	private const string COINS	= "coins";
	private const string CREDITS = "credits";

    string type;
    string id;
    string currency;
    string itemSprite;
    int count;
    int price;

    public UISprite currencySprite;
    public UILabel costLabel;
    public UISprite itemImage;
    public UILabel quantityLabel;
    public UILabel currentDauberLabel;
    public GameObject feedbackPopup;
    public UILabel feedbackLabel;

    /// <summary>
    /// Target height, in local scale units, for the item image after setup.
    /// </summary>
    private int yMaximum = 70;

    public GameObject buttonPrefab;

    Color targetColor;

    public void setup(string type, JsonDictionary itemDefinition, string currency)
    {
        id = itemDefinition.getString("id", string.Empty);
        this.type = type;
        count = itemDefinition.getInt("count", 0);
        price = itemDefinition.getInt("price", 0);
        this.currency = currency;
        itemSprite = BingoData.GetImageforItem(this.type, id);

        // A price of 0 leaves the cost label blank rather than showing "0".
        costLabel.text = this.price != 0 ? price.ToString() : string.Empty;
        // The coin currency uses the sprite "coin"; any other currency uses the sprite named by
        // the COINS constant.
        currencySprite.spriteName = this.currency == COINS ? "coin" : COINS;
        itemImage.spriteName = itemSprite;
        // MakePixelPerfect sets the sprite's native size first, so the ratio read next is the
        // image's own shape. For a 100×50 image the ratio is 2, giving a scale of (140, 70, 1).
        itemImage.MakePixelPerfect();
        var currentScale = itemImage.gameObject.transform.localScale;
        var aspectRatio = currentScale.x / currentScale.y;
        itemImage.gameObject.transform.localScale = new Vector3(yMaximum * aspectRatio, yMaximum, 1);

        quantityLabel.text = count.ToString();

        processType();
    }

    public void updateButton() {
        updateWithType();
    }
    
    /// <summary>
    /// Runs once from setup. An owned dauber gets price 0 and loses its cost and currency display,
    /// and its label shows whether it is the player's current dauber or just purchased.
    /// </summary>
    private void processType()
    {
        if (type == "daubers")
        {
            quantityLabel.text = string.Empty;
            if (App.Player.Properties.HasDauber(id))
            {
                // The zeroed price is what buyItem later passes to BuyItem for an owned dauber,
                // where a result of 2 is reported as a dauber switch.
                price = 0;
                NGUITools.SetActive(costLabel.gameObject, false);
                NGUITools.SetActive(currencySprite.gameObject, false);
                string currentDauberString = (App.Player.Properties.dauber == id) ? Localization.Localize("In use") : Localization.Localize("purchased");
                NGUITools.SetActive(currentDauberLabel.gameObject, true);
                currentDauberLabel.text = currentDauberString;
            }
        }
    }

    /// <summary>
    /// Reached through updateButton when the controller refreshes the dauber pages. It repeats the
    /// ownership check so a dauber that stopped being in use changes back to "purchased". Unlike
    /// setup's version, it also hides the quantity label object.
    /// </summary>
    private void updateWithType()
    {
        if (type == "daubers")
        {
            quantityLabel.text = string.Empty;
            if (App.Player.Properties.HasDauber(id))
            {
                price = 0;
                NGUITools.SetActive(costLabel.gameObject, false);
                NGUITools.SetActive(quantityLabel.gameObject, false);
                NGUITools.SetActive(currencySprite.gameObject, false);
                if (App.Player.Properties.dauber == id)
                {
                    NGUITools.SetActive(currentDauberLabel.gameObject, true);
                    currentDauberLabel.text = Localization.Localize("in_use");
                }
                else
                {
                    NGUITools.SetActive(currentDauberLabel.gameObject, true);
                    currentDauberLabel.text = Localization.Localize("purchased");
                }
            }
        }
    }

    public void buyItem()
    {
        // The result code drives the feedback popup. The stats notification is posted whatever the
        // result.
        int result = App.Player.Properties.BuyItem(type, id, count, price, currency);
        showBuyFeedBack(result, currency);

        NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
    }

    private void showBuyFeedBack(int returnCode, string currency)
    {
        // Result 0 is reported as a shortfall in the item's currency, result 1 as a purchase and
        // result 2 as a dauber switch. Any other value shows no popup.
        switch (returnCode)
        {
            case 0:
                // The currency is compared upper-cased, so "credits" and "Credits" both pick the
                // credits message.
                if (currency.ToUpper() == "CREDITS")
                {
                    showFeedbackPopup(Localization.Localize("not_enough_credits"));
                }
                else
                {
                    showFeedbackPopup(Localization.Localize("not_enough_coins"));
                }
                break;

            case 1:
                showFeedbackPopup(Localization.Localize("item_purchased"));
                if (StatisticsController.Instance)
                {
                    StatisticsController.Instance.refreshGUI();
                }
                break;

            case 2:
                showFeedbackPopup(Localization.Localize("dauber_switched"));
                if (costLabel)
                {
                    NGUITools.SetActive(costLabel.gameObject, false);
                }

                if (BingoStoreController.Instance)
                {
                    // Refreshes every dauber button, not only this one, so the dauber that was
                    // previously in use changes back to "purchased".
                    BingoStoreController.Instance.updateDaubersPanel();
                }

                if (StatisticsController.Instance)
                {
                    StatisticsController.Instance.refreshGUI();
                }
                break;

            default:
                break;
        }
    }

    private void showFeedbackPopup(string s)
    {
        // Cancelling the pending close gives each new message its full two seconds even when
        // purchases follow each other quickly.
        CancelInvoke("closeFeedbackPopup");
        if (feedbackPopup)
        {
            NGUITools.SetActive(feedbackPopup, true);
        }

        feedbackLabel.text = s;
        Invoke("closeFeedbackPopup", 2);
    }

    private void closeFeedbackPopup()
    {
        if (feedbackPopup)
        {
            NGUITools.SetActive(feedbackPopup, false);
        }
    }
    
    void OnClick()
    {        
        buyItem();
    }
}
