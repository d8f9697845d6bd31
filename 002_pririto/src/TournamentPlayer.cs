/*
 * Shows one row of a tournament leaderboard: the rank with an ordinal suffix, the points with a
 * localized unit, and a gold, silver or bronze medal for the top three. setPlayerRank is the entry
 * point. It toggles the highlight objects and text colour for the local user. It also records the
 * rank and user flag so getRank and getIsUser can report them.
 */
using UnityEngine;

public class TournamentPlayer : MonoBehaviour {
    public UILabel rankLabel;
    public UILabel pointsLabel;
    public UISprite medal;
    public GameObject playerGlow;
    public GameObject backgroundHighlight;
    public GameObject youIndicator;
    public Color playerTextColor;

    private bool isUser;
    private int currRank;

    public void setPlayerRank(int rank, int points, bool theUser=false){
        currRank = rank;
        isUser = theUser;
        if(theUser){
            playerGlow.SetActive(true); 
            backgroundHighlight.SetActive(true);
            youIndicator.SetActive(true);
            rankLabel.color = playerTextColor;
            pointsLabel.color = playerTextColor;
        }
        else{
            playerGlow.SetActive(false);
            backgroundHighlight.SetActive(false);
            youIndicator.SetActive(false);
            // Non-user rows get plain white text, which undoes any user colouring from an earlier
            // call on the same row.
            rankLabel.color = new Color(1,1,1);
            pointsLabel.color = new Color(1,1,1);
        }
        setRank(rank);
        setPoints(points);
    }

    void setRank(int rank)
    {
	    // The suffix comes from the last digit, so 1 gives ST, 22 gives ND and 103 gives RD, while
	    // 11, 12 and 13 keep TH.
	    string theSuffix = "TH";

	    switch(rank % 10)
	    {
		    case 1:if(rank!=11){theSuffix = "ST";}break;
		    case 2:if(rank!=12){theSuffix = "ND";}break;
		    case 3:if(rank!=13){theSuffix = "RD";}break;
	    }
  
        // Every branch writes the same label text; they differ only in the medal sprite, and ranks
        // other than 1–3 hide the medal.
        if(rank == 1){
            rankLabel.text = rank.ToString() + theSuffix;
            medal.gameObject.SetActive(true);
            medal.spriteName = "game_medal_gold";
        }
        else if(rank == 2){
            rankLabel.text = rank.ToString() + theSuffix;
            medal.gameObject.SetActive(true);
            medal.spriteName = "game_medal_silver";
        }
        else if(rank == 3){
            rankLabel.text = rank.ToString() + theSuffix;
            medal.gameObject.SetActive(true);
            medal.spriteName = "game_medal_bronze";
        }
        else{
            rankLabel.text = rank.ToString() + theSuffix;
            medal.gameObject.SetActive(false);
        }
    }

    void setPoints(int points){             
        // For 1500 points the label is "1500 " followed by the localized tournament_points string.
        pointsLabel.text = points.ToString() + " " + Localization.Localize("tournament_points", "");
    }

    public bool getIsUser(){
        return isUser;
    }

    public int getRank(){
        return currRank;
    }
}
