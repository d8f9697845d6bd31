/*
 * Shows a gift credit amount, the VIP bonus added to it and their sum, and credits that sum when
 * collected. SetAllData must run before CollectVIPGift because it stores totalAmount. Collecting
 * adds that amount to the player, saves, posts UpdatePlayerStats and then hides the popup.
 */
using UnityEngine;

public class VIPGiftPopup : ConnectionlessPopupSingleton<VIPGiftPopup> {
    [SerializeField]
    private UILabel giftAmountLabel;
    [SerializeField]
    private UILabel vipAmountLabel;
    [SerializeField]
    private UILabel totalAmountLabel;
    [SerializeField]
    private UILabel vipDescLabel;
    private int totalAmount;

    public void SetAllData(int giftCredits)
    { 
        // The #,##0 format groups thousands with no decimals, so 12500 shows as 12,500.
        giftAmountLabel.text = giftCredits.ToString("#,##0");
        int vipAdditionalAmount = VipHandler.Instance.GetAdditionalAmountByAmount(giftCredits);
        vipAmountLabel.text = vipAdditionalAmount.ToString("#,##0");
        totalAmount = giftCredits + vipAdditionalAmount;
        totalAmountLabel.text = totalAmount.ToString("#,##0");
        // The level's percentage is multiplied by 100 for display, so 0.25 appears as 25 in the
        // localized text.
        vipDescLabel.text = string.Format(Localization.Localize("vip_bonus_with_variable_upper", "(VIP {0} BONUS +{1}%)"), VipHandler.Instance.GetVIPLevel().ToString(), (VipHandler.Instance.GetAdditionalPercentageByLevel()*100).ToString("#,##0"));
    }

    private void CollectVIPGift()
    {
        App.Player.AddCredits(totalAmount, true);
        App.Player.SaveState();
        NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
        NGUITools.SetActive(this.gameObject, false);
    }
}
