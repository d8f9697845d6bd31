/*
 * Fills one club leaderboard row from either an id or a sprite name. It sets the rank label and a
 * zero-padded object name for sorting, plus the name, optional VIP and level labels, the
 * contribution with thousands separators, the avatar sprite, and MVP markers for ranks 1 to 10.
 */
using UnityEngine;

public class UIClubPlate : MonoBehaviour
{
	public UILabel clubRank;
	public UILabel clubName;
	public UILabel clubLevel;
	public UILabel clubContribution;
	public int clubID;
	public UISprite avatarSprite;
	public GameObject mvpThing;
	public GameObject mvpSprite;
    public UILabel vipLevel;

    /// <summary>
    /// ID is stored as clubID and also used as the avatar index. A rank of 7 gives the label "7."
    /// and the object name "007_ClubPlate". A level of 0 or below hides the level label.
    /// </summary>
    public void SetParams(int ID, int rankNum, int level, int contribution, string Name, int vipLvl, UIClubsBoard cb = null)
    {
        clubID = ID;
        clubRank.text = rankNum.ToString() + ".";
        gameObject.name = rankNum.ToString("000") + "_ClubPlate";

        clubName.text = Name;
        
        if( null != vipLevel)
        {
            vipLevel.text = "VIP: " + vipLvl.ToString();
        }


        if (null != clubLevel)
        {
            clubLevel.text = level.ToString();
            if (level <= 0)
            {
                NGUITools.SetActive(clubLevel.gameObject, false);
            }
        }

        // For example, 1234567 becomes "1,234,567", using the current culture's group separator.
        clubContribution.text = contribution.ToString("#,##0");
        avatarSprite.spriteName = AvatarManager.Instance.GetSpriteFromIndex(ID);


        if (mvpThing != null && mvpSprite != null)
        {
            // MVP markers show only for ranks 1 to 10, so rank 0 hides them.
            NGUITools.SetActive(mvpThing, rankNum <= 10 && rankNum > 0);
            NGUITools.SetActive(mvpSprite, rankNum <= 10 && rankNum > 0);
        }
    }

    /// <summary>
    /// Same layout as the id overload, except the sprite name is given directly and clubID is left
    /// unchanged.
    /// </summary>
    public void SetParams(string spriteName, int rankNum, int level, int contribution, string Name, int vipLvl, UIClubsBoard cb = null)
    {
        clubRank.text = rankNum.ToString() + ".";
        gameObject.name = rankNum.ToString("000") + "_ClubPlate";

        clubName.text = Name;

        if (null != vipLevel)
        {
            vipLevel.text = "VIP: " + vipLvl.ToString();
        }


        if (null != clubLevel)
        {
            clubLevel.text = level.ToString();
            if (level <= 0)
            {
                NGUITools.SetActive(clubLevel.gameObject, false);
            }
        }

        clubContribution.text = contribution.ToString("#,##0");
        avatarSprite.spriteName = spriteName;


        if (mvpThing != null && mvpSprite != null)
        {
            NGUITools.SetActive(mvpThing, rankNum <= 10 && rankNum > 0);
            NGUITools.SetActive(mvpSprite, rankNum <= 10 && rankNum > 0);
        }
    }
    public void OpenProfile()
    {
            OpenProfileFromLeaderboard(clubID);
    }

    private void OpenProfileFromLeaderboard(int ID)
    {
    }
}
