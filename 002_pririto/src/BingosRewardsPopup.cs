/*
 * Fills a results popup with one reward row per winning board each time it is enabled. OnEnable
 * redraws at once from the stored count, so initialize must run before activation. The headline
 * uses the plural key above one bingo: 3 gives "3 " plus the bingos_caps text plus "!". Each
 * winning board shows its ball count and its payout for the current card cost. When that payout is
 * 0, the row shows a coin sprite and PAYOUT_COIN times the card cost instead.
 */
using UnityEngine;

/// <summary>
/// Bingos rewards popup.  Determines and displays reward values for each bingo
/// </summary>

public class BingosRewardsPopup : MonoSingleton<GameSummaryPopup> {
	
	public UILabel totalBingosLabel;
	public BingoRewardStats[] bingosRewardsGroup;
	private int totalBingos;
	
	[System.Serializable]
	public class BingoRewardStats
	{
		//this is just to group the labels together for one Bingo reward instance
		public GameObject parent;
		public UILabel ballsLabel;
		public UILabel winningsLabel;
		public UISprite winningsSprite;
	}	

	private void OnEnable ()
	{
		showBingosRewards();
	}
	
	public void initialize(int bingo)
	{
		totalBingos = bingo;
	}

	public void showBingosRewards()
	{
		//hide the rewards container
		for (int i = 0; i < bingosRewardsGroup.Length; i++) {
			bingosRewardsGroup[i].parent.SetActive(false);		
		}

		if (totalBingos > 1) {
			totalBingosLabel.text = totalBingos.ToString() + " " + Localization.Localize("bingos_caps") + "!";	
		}
		else {
			totalBingosLabel.text = totalBingos.ToString() + " " + Localization.Localize("bingo") + "!";	
		}
		
		// Rows fill in order of winning boards: if boards 0 and 2 won, they use rows 0 and 1, so
		// there must be at least as many rows as winners.
		int boardCounter = 0;
		for (int i = 0; i < Game.getInstance().getBoardCount(); i++) {
			if (Game.getInstance().getBoardAtIndex(i).getGotWin()) {

				bingosRewardsGroup[boardCounter].ballsLabel.text = Game.getInstance().getBoardAtIndex(i).bingoInBallsNumber().ToString() + " " + Localization.Localize("balls_cap");
				int winnings = GameRoom.getBingoPayout(Game.getInstance().getBoardAtIndex(i).bingoInBallsNumber(), BingoApp.Data.GetCurrentGame().CardCost);

				if (winnings > 0)
				{
					bingosRewardsGroup[boardCounter].winningsSprite.spriteName = "credit_fx";
				}
				else
				{
					bingosRewardsGroup[boardCounter].winningsSprite.spriteName = "coin_fx";
					winnings = GameRoom.PAYOUT_COIN * BingoApp.Data.GetCurrentGame().CardCost;
				}
				bingosRewardsGroup[boardCounter].winningsLabel.text = winnings.ToString();
				//reveal each reward instance
				bingosRewardsGroup[boardCounter].parent.SetActive(true);
				boardCounter++;
			}
		}
	}
}
