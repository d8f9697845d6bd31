/*
 * Builds the end-of-tournament popup for a 1-based rank, queues it with the window manager, and
 * pays out when the player collects. The title depends on the room and on the current location's
 * localized name. The reward comes from GameRoom.getTournamentPayout. Ranks 1–3 use the big award
 * with a medal; ranks 4–6 use the small award and show the reward; any other rank uses the small
 * award with the top-six panel instead of a reward. continueCollect credits whatever rewardAmt the
 * last setTournamentResult stored.
 */
using UnityEngine;

public class TournamentResultPopup : MonoBehaviour 
{
    public GameObject bigAward;
    public UISprite bigResultMedal;
    public UILabel bigResultLabel;
    public UILabel bigRewardLabel;

    public GameObject smallAward;
    public UILabel smallResultLabel;
    public GameObject smallReward;
    public UILabel smallRewardLabel;
    public GameObject smallTop6;

    public UILabel titleLabel;
    public UISprite titleSprite;

    private int rewardAmt;
    
    public void setTournamentResult(int rank)
    {
        if(GameRoom.room == GameRoom.Room.TowerFall)
        {
            titleSprite.spriteName = "towerFall_collection_logo";
        }
        else
            titleSprite.spriteName = "result_trophy";
        // The location id from LocationsManager serves as the localization key, with TOURNAMENT as
        // the fallback.
        titleLabel.text = Localization.Localize((MonoSingletonSelfGenerating<LocationsManager>.Instance).GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex), "TOURNAMENT") + " " + Localization.Localize("results_upper", "RESULTS");

        // Both award groups are hidden first, so only the one enabled by the switch below is
        // visible.
        bigAward.SetActive(false);
        smallAward.SetActive(false);
        // The payout table is read at rank - 1, so rank 1 reads index 0.
        rewardAmt = GameRoom.getTournamentPayout(rank - 1);
        // Lowercase suffixes with a trailing space, so rank 2 shows "2nd " before the localized
        // place text.
        string theSuffix = "th ";
        switch(rank % 10)
	    {
		    case 1:if(rank!=11){theSuffix = "st ";}break;
		    case 2:if(rank!=12){theSuffix = "nd ";}break;
		    case 3:if(rank!=13){theSuffix = "rd ";}break;
	    }
        switch(rank)
        {
            case 1: bigAward.SetActive(true); 
                bigResultMedal.spriteName = "game_medal_gold"; 
                bigResultLabel.text = rank.ToString()+ theSuffix + Localization.Localize("tournament_results_place", "");
                bigRewardLabel.text = rewardAmt.ToString();
                break;
            case 2: bigAward.SetActive(true); 
                bigResultMedal.spriteName = "game_medal_silver"; 
                bigResultLabel.text = rank.ToString()+ theSuffix + Localization.Localize("tournament_results_place", "");
                bigRewardLabel.text = rewardAmt.ToString();
                break;
            case 3: bigAward.SetActive(true); 
                bigResultMedal.spriteName = "game_medal_bronze"; 
                bigResultLabel.text = rank.ToString()+ theSuffix + Localization.Localize("tournament_results_place", "");
                bigRewardLabel.text = rewardAmt.ToString();
                break;
            case 4: 
            case 5: 
            case 6: smallAward.SetActive(true); 
                smallResultLabel.text = rank.ToString()+ theSuffix + Localization.Localize("tournament_results_place", "");
                smallRewardLabel.text = rewardAmt.ToString();
                smallReward.SetActive(true);
                smallTop6.SetActive(false);
                break;
            // Ranks above 6, and zero or negative ranks, get no reward label; rewardAmt still
            // holds the payout read above, and continueCollect adds it.
            default: smallAward.SetActive(true); 
                smallResultLabel.text = rank.ToString()+ theSuffix + Localization.Localize("tournament_results_place", "");
                smallReward.SetActive(false);
                smallTop6.SetActive(true);
                break;
        }
        
        // The popup is added to the window manager's queue rather than activated here.
        AbstractWindowsManager.Instance.AddToQueue(this.gameObject);
    }

    /// <summary>
    /// Adds rewardAmt both to the player's credits and to the summary popup's earnedCredits
    /// counter.
    /// </summary>
    public void continueCollect(){
        App.Player.AddCredits(rewardAmt, true);
        ConnectionlessPopupManager.GetWindow<GameSummaryPopup>().earnedCredits += rewardAmt;
    }

}
