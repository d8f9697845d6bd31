/*
 * Fills a bingo results panel. initialize stores the bingo total. Each time the object is enabled,
 * all reward rows are hidden and the heading shows the total, with singular wording for one bingo
 * and plural wording above one. Then one row is filled for each winning board, in board order. A
 * row shows the balls that board needed for its bingo and the payout from GameRoom; when that
 * payout is not positive, the row switches to the coin sprite and shows the coin payout times the
 * card cost instead.
 */
using System;
using UnityEngine;

public class BingosRewards : MonoSingleton<GameSummary>
{
    public UILabel totalBingosLabel;

    [Serializable]
    public class BingoRewardStats
    {
        public GameObject parent;
        public UILabel ballsLabel;
        public UILabel winningsLabel;
        public UISprite winningsSprite;
    }

    public BingoRewardStats[] bingosRewardsGroup;
    private int totalBingos;

    void OnEnable()
    {
        showBingosRewards();
    }

    public void initialize(int bingo)
    {
        totalBingos = bingo;
    }

    public void showBingosRewards()
    {
        for (int i = 0; i < bingosRewardsGroup.Length; i++)
        {
            bingosRewardsGroup[i].parent.SetActive(false);
        }

        if (totalBingos > 1)
        {
            totalBingosLabel.text = totalBingos.ToString() + " " + Localization.Localize("bingos_caps") + "!";
        }
        else
        {
            totalBingosLabel.text = totalBingos.ToString() + " " + Localization.Localize("bingo") + "!";
        }

        // index advances only for winning boards, so rows fill contiguously from zero; there must
        // be at least as many rows as winning boards.
        int index = 0;
        for (int i = 0; i < Game.getInstance().getBoardCount(); i++)
        {
            if (Game.getInstance().getBoardAtIndex(i).getGotWin())
            {
                bingosRewardsGroup[index].ballsLabel.text = Game.getInstance().getBoardAtIndex(i).bingoInBallsNumber().ToString() + " " + Localization.Localize("balls_cap");
                int payout = GameRoom.getBingoPayout(Game.getInstance().getBoardAtIndex(i).bingoInBallsNumber(), BingoApp.Data.GetCurrentGame().CardCost);
                if (payout > 0)
                {
                    bingosRewardsGroup[index].winningsSprite.spriteName = "credit_fx";
                }
                else
                {
                    bingosRewardsGroup[index].winningsSprite.spriteName = "coin_fx";
                    payout = (GameRoom.PAYOUT_COIN * BingoApp.Data.GetCurrentGame().CardCost);
                }
                bingosRewardsGroup[index].winningsLabel.text = payout.ToString();
                bingosRewardsGroup[index].parent.SetActive(true);
                index++;

            }
        }
    }
}
