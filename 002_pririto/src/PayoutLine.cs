/*
 * Fills one payout table row with its ball range and winnings. It falls back to a coin payout when
 * the credit payout is not positive.
 */
using UnityEngine;

public class PayoutLine : MonoBehaviour
{
    public UILabel ballsRangeLabel;
    public UILabel winningsLabel;
    public GameObject ball;
    public UISprite coinSprite;

    public void UpdateTextDisplay(int startRange , int endRange) {

        ballsRangeLabel.text = startRange.ToString() + " - " + endRange.ToString();
        // Only the first row, which starts at 1, gets the " Balls" suffix and hides the ball
        // object.
        if (startRange <= 1){
                	ballsRangeLabel.text += " Balls";
                ball.SetActive(false); 
        }

        int payout = GameRoom.getBingoPayout(startRange ,  BingoApp.Data.GetCurrentGame().CardCost);
		
		if (payout > 0) {
        	winningsLabel.text = payout.ToString();
			chooseCoinImage(false);
		}
		else{
			// For example, with CardCost 10 this shows 10 times PAYOUT_COIN.
			winningsLabel.text = (GameRoom.PAYOUT_COIN * BingoApp.Data.GetCurrentGame().CardCost).ToString();
			chooseCoinImage(true);
		}
    }

    public void chooseCoinImage(bool coin) {
        coinSprite.spriteName = (coin ? "coin" : "creditCrisp");
    }
}
