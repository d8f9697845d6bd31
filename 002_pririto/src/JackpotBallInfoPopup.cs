/*
 * Shows the jackpot ball price and keeps the end-game countdown running while the popup is open.
 */
using UnityEngine;
using pririto;

public class JackpotBallInfoPopup : MonoBehaviour
{
    [SerializeField]
    private UILabel priceLabel;

    private void OnEnable()
    {
        // A free jackpot ball shows "FREE". Otherwise the price comes from the jackpot ball
        // package at the current amount index, with a "$" prefix.
        if (Balls.getInstance().isCurrentBallFreeJackpot())
            priceLabel.text = Localization.Localize("free", "FREE");
        else
            priceLabel.text = string.Format("${0}", PackagesManager.GetJackpotBallPackages()[Game.getInstance().getJackpotBallAmountIndex()]["regular_price"].ToString());

        // The countdown is turned on here and off again in OnDisable, so it runs only while this
        // popup is shown.
        ConnectionlessPopupManager.GetWindow<EndGameCountdown>().toggleCountdown(true);
    }

    private void OnDisable()
    {
        ConnectionlessPopupManager.GetWindow<EndGameCountdown>().toggleCountdown(false);
    }

    private void buyJackpotBall()
    {
        Balls.getInstance().purchaseJackpotBall();
    }
}
