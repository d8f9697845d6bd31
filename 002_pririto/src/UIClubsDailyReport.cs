/*
 * Shows the player's club: its name, score, rank and up to ten ranked members. OnEnable
 * deactivates the object when no ranking exists. Otherwise it needs UIClub.UserIsClubsNoob false
 * and ClubManager.hasRolledOver true, or a company device. It then builds the plates on the first
 * enable, or refreshes them later, hides the loading screen and shows the main one.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UIClubsDailyReport : MonoBehaviour {
    public UIGrid Grid;
    public GameObject clubPlate;
    public UILabel clubName;
    public UILabel clubRank;
    public UILabel clubPoints;
    public UIAtlas avatarAtlas;
    List<UIClubPlate> plateList = new List<UIClubPlate>();

    public GameObject clubsReportPopup;
    public GameObject mainScreen;
    public GameObject spinnyLoadyScreen;

    private void showScreen()
    {
        mainScreen.SetActive(false);
        if (spinnyLoadyScreen != null) NGUITools.SetActive(spinnyLoadyScreen, true);
        clubsReportPopup.SetActive(true);
    }

    void OnEnable () {
        if (ClubManager.rankedClubUsers == null)
        {
            NGUITools.SetActive(gameObject, false);
            return;
        }
        // && binds tighter than ||, so a company device passes whatever the other two flags are.
        if (!UIClub.UserIsClubsNoob && ClubManager.hasRolledOver || AllowedDevices.CompanyDevice())
        {
            if (plateList.Count <= 0)
            {
                // The cap of 10 is fixed at the first build, and later refreshes reuse those
                // plates.
                CreatePlates(ClubManager.rankedClubUsers.Count > 10 ?  10 : ClubManager.rankedClubUsers.Count);
            }
            else
            {
                RefreshDisplay();
            }
            if (spinnyLoadyScreen != null) NGUITools.SetActive(spinnyLoadyScreen, false);
            if (mainScreen != null) mainScreen.SetActive(true);
        }
    }

    public void CreatePlates(int num)
    {
        for (int i = 0; i < num; i++)
        {
            GameObject temp = NGUITools.AddChild(Grid.gameObject, clubPlate);
            UIClubPlate plate = temp.GetComponent<UIClubPlate>();
            plateList.Add(plate);
        }
        RefreshDisplay();
    }

    public void RefreshDisplay()
    {
        clubName.text = ClubManager.clubName;
        // "#,##0" groups thousands, so 1234567 gives 1,234,567 with the current culture's
        // separator.
        clubPoints.text = ClubManager.clubScore.ToString("#,##0");
        SetClubRank();

        for (int i = 0; i < plateList.Count; i++)
        {
            if (ClubManager.rankedClubUsers.Count <= i)
            {
                break;
            }
            Dictionary<string, object> user = ClubManager.rankedClubUsers[i];
            if (Application.isEditor)
            {
                foreach (KeyValuePair<string, object> kvp in user)
                {

                }
            }
            UIClubPlate plate = plateList[i];
            if ((bool)user["me"] != true)
            {
                // The avatar index picks a sprite name by its position in avatarAtlas.spriteList.
                // The player's own row uses profile_avatar_id instead.
                plate.SetParams( avatarAtlas.spriteList[(int)user["avatar"]].name, i + 1, -1, (int)user["contribution"], (string)user["name"], (int)user["vip"], null);
            }
            else
            {
                plate.SetParams(avatarAtlas.spriteList[App.Player.Properties.profile_avatar_id].name, i + 1, -1, (int)user["contribution"], App.Player.Properties.profile_name, (int)user["vip"], null);
            }
        }
        Grid.Reposition();
    }

    public void SetClubRank()
    {
        clubRank.text = ClubManager.clubRank.ToString() + Ordinal.AddOrdinal(ClubManager.clubRank);
    }
}
