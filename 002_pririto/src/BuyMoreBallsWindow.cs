/*
 * Shows the price and ball count of the extra-balls purchase when enabled, and handles the buy
 * action during a game. When a timed extra-balls sale is running in a standard room that is not a
 * classic blackout room, the price reads FREE. In that case buying plays the VFX purchase effect
 * directly instead of calling BuyBalls on the EndGameCountdown window.
 */
using System;
using UnityEngine;

public class BuyMoreBallsWindow : MonoBehaviour {
    [SerializeField]
    private UILabel addBallsLabel;
    [SerializeField]
    private UILabel priceLabel;

    private void OnClick() {
    }

    private void OnEnable() {
        // A package size of 3 selects the "bingo_moreballs3" special package, and any other size
        // uses "bingo_moreballs1". The localized format receives that package's "balls" entry as
        // {0}.
        if (GameRoom.BALLS_PACKAGE_SIZE == 3) {
            this.priceLabel.text = String.Format("${0}", PackagesManager.GetPriceForSpecialPurchase("bingo_moreballs3"));
            this.addBallsLabel.text = String.Format(Localization.Localize("add_{0}_balls", "+{0}\nBALLS"), PackagesManager.GetASpecialPackage("bingo_moreballs3")["balls"]);
        } else {
            this.priceLabel.text = String.Format("${0}", PackagesManager.GetPriceForSpecialPurchase("bingo_moreballs1"));
            this.addBallsLabel.text = String.Format(Localization.Localize("add_{0}_balls", "+{0}\nBALLS"), PackagesManager.GetASpecialPackage("bingo_moreballs1")["balls"]);
        }
        if ((TimedSalesHandler.Instance != null) && TimedSalesHandler.Instance.IsTimedSaleActive(SaleType.TimedSale1_extraBalls)) {
            if (GameRoom.room == GameRoom.Room.Standard) {
                LocationDefinition locationDef = MonoSingletonSelfGenerating<LocationsManager>.Instance.getLocationDef(BingoApp.Data.GetCurrentGame().LocationIndex);
                if (locationDef.isClassicBlackoutRoom) {
                    // Classic blackout rooms keep the paid price set above.
                    return;
                }
                this.priceLabel.text = Localization.Localize("free", "FREE");
            }
        }
    }

    /// <summary>
    /// Does nothing unless a game is playing. pauseAniOnce is set before either purchase path runs.
    /// </summary>
    public void add5Balls() {
        if (Game.getInstance().isPlaying()) {
            Balls.getInstance().pauseAniOnce = true;
            if ((TimedSalesHandler.Instance != null) && TimedSalesHandler.Instance.IsTimedSaleActive(SaleType.TimedSale1_extraBalls)) {
                if (GameRoom.room == GameRoom.Room.Standard) {
                    LocationDefinition locationDef = MonoSingletonSelfGenerating<LocationsManager>.Instance.getLocationDef(BingoApp.Data.GetCurrentGame().LocationIndex);
                    if (!locationDef.isClassicBlackoutRoom) {
                        if (null != VFX_Manager.Instance) {
                            VFX_Manager.Instance.MoreBallsPurchased();
                        }
                        return;
                    }
                }
            }
            EndGameCountdown window = ConnectionlessPopupManager.GetWindow<EndGameCountdown>();
            window.BuyBalls();
        }
    }
}
