/*
 * Fills one leaderboard row from a ClubStat and highlights the player's own club.
 */
using UnityEngine;

public class UIClubRankPlate : MonoBehaviour
{
	[SerializeField]
	private UILabel rankLabel;
	
	[SerializeField]
	private UILabel nameLabel;
	
	[SerializeField]
	private UILabel pointsLabel;

    [SerializeField]
    private UILabel prizePointsLabel;
	
	[SerializeField]
	private UISprite bgSprite;
	
	[SerializeField]
	private Color NormalColor;
	
	[SerializeField]
	private Color HighlightedColor;
	
	public void Init(ClubStat club, string bgSpriteName)
    {
        rankLabel.text = club.rank.ToString() + ".";
        nameLabel.text = club.name;
        pointsLabel.text = club.points.ToString();
        // A prize of zero shows "-".
        prizePointsLabel.text = club.prizePoints > 0 ? club.prizePoints.ToString() : "-";
		bgSprite.color = (club.myClub) ? HighlightedColor : NormalColor;
        // The player's club always gets tile_color_03 and the highlight color, whatever sprite was
        // passed in.
        bgSprite.spriteName = (club.myClub) ? "tile_color_03" : bgSpriteName;
    }
}
