/*
 * Shows a newly granted award. Each enable refills the title, a description chosen by the award
 * kind, and the amount from currentCoupon. Redeem cashes the award out with the server, refreshes
 * player stats and hides the window. currentCoupon must be set before Show, since enabling reads
 * it at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewAwardWindow : MonoBehaviour {

    public GameObject couponTitleLabel;
    public GameObject descriptionLabel;
    public GameObject expirationLabel;
    public GameObject windowTitleLabel;
    public GameObject totalAmountLabel;
    public GameObject redeemButton;

    public Award currentCoupon;

    public System.DateTime expirationDate;
    private int frameSkipper = 0;
    private bool expired = false;

    void Start() {

    }

    void OnEnable() {
        RefreshContent();
    }

    private void RefreshContent() {
        string couponTitle = Localization.Localize("New Award!");
        couponTitleLabel.GetComponent<UILabel>().text = couponTitle;

        string description = string.Empty;
        // Any kind other than the four listed leaves the description empty.
        switch(currentCoupon.kind){
        case "credits":
            description = Localization.Localize("Credit Award!");
            break;
        case "coins":
            description = Localization.Localize("Coin Award!");
            break;
        case "keys":
            description = Localization.Localize("Key Award!");
            break;
        case "powerups":
            description = Localization.Localize("Powerup Award!");
            break;
        default:
            break;
        }
        descriptionLabel.GetComponent<UILabel>().text = description;

        totalAmountLabel.GetComponent<UILabel>().text = currentCoupon.amount.ToString();
    }

    private void Redeem() {
        // The server is told only the award's id.
        ServerHandler.Instance.CashOutAward(currentCoupon.id);

        Dictionary<string, object> tempDictionary = new Dictionary<string, object>();
        tempDictionary.Add("RedeemedCoinCoupon", currentCoupon.amount);
        StatisticsController.Instance.UpdatePlayerStats();
        NGUITools.SetActive(this.gameObject, false);
    }

    public void Show() {
        // Activating the object triggers OnEnable, which rebuilds the content.
        NGUITools.SetActive(this.gameObject, true);
    }
}
