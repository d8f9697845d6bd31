/*
 * Club leaderboard that shows ranked members and a countdown to the next hourly, daily or weekly
 * reset. On the first enable, one plate is created per entry in ClubManager.rankedClubUsers, and
 * RefreshDisplay fills them. RefreshDisplay also sets RefreshDate to the next period boundary in
 * UTC, and that setter redraws the countdown. Update redraws the countdown every 30 frames. When
 * it runs out, it asks LeaderboardLogic to update, and the "OnLeaderboardLogicUpdate" notification
 * that follows redraws the board.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIClubsBoard : MonoBehaviour {

    public enum E_TIME_UNIT{HOURLY, DAILY, WEEKLY};
    public UIGrid Grid;
    public GameObject clubPlate;
    public UILabel timeLeft;
    public GameObject dailyOverlay;
    public GameObject hourlyOverlay;
    public GameObject weeklyOverlay;

    [SerializeField]
    private UILabel  playerRank;

    [SerializeField]
    private UISprite playerAvatarSprite;

    private UILabel dailyLabel;
    private UILabel hourlyLabel;
    private UILabel weeklyLabel;

	private DateTime refreshDate;
	/// <summary>
	/// Setting this redraws timeLeft at once through RefreshTimeLeft.
	/// </summary>
	public DateTime RefreshDate {
        get {
            return this.refreshDate;
        }
        set {
			this.refreshDate = value;
			this.RefreshTimeLeft();
		}	
	}
	
	private int displayAmount = 20;
    /// <summary>
    /// Starts at 1, so the first redraw comes after 29 frames and then one every 30.
    /// </summary>
    private int currentFrame = 1;
    private int frameSkipper = 30;

    List<UIClubPlate> plateList = new List<UIClubPlate>();
    private UIClubsBoard.E_TIME_UNIT currentTimeUnit = E_TIME_UNIT.DAILY;

    public UIClubsBoard.E_TIME_UNIT CurrentTimeUnit {
        get {
            return currentTimeUnit;
        }
        set {
            currentTimeUnit = value;
        }
    }

	void Awake () {
		NotificationCenter.DefaultCenter.AddObserver(this, "OnLeaderboardLogicUpdate");
	}

	void OnEnable () {
		// Plates are built only once and later enables only refresh them, so users added after the
		// first build get no plate.
		if (plateList.Count <= 0)
		{
			this.CreatePlates(ClubManager.rankedClubUsers.Count);
		}
		else
		{
			this.RefreshDisplay(currentTimeUnit);
		}
	}
	
	void OnDisable() {
		App.Tracker.track(Events.LEADERBOARDS_CLOSED, "ClosedLeaderboards", null);	
    }
	void Start () {
		if(dailyLabel == null) {
			dailyLabel = dailyOverlay.transform.parent.GetComponentInChildren<UILabel>();
		}
		if(weeklyLabel == null) {
			weeklyLabel = weeklyOverlay.transform.parent.GetComponentInChildren<UILabel>();
		}
		if(hourlyLabel == null) {
			hourlyLabel = hourlyOverlay.transform.parent.GetComponentInChildren<UILabel>();
		}
	}

    void Update()
    {
        currentFrame++;
        if (currentFrame % frameSkipper == 0)
        {
			RefreshTimeLeft();
			currentFrame = 0;
        }
    }

    public void CreatePlates(int num)
    {
        for (int i = 0; i < num ; i++) {
            GameObject temp = NGUITools.AddChild(Grid.gameObject, clubPlate);
            UIClubPlate plate = temp.GetComponent<UIClubPlate>();
            plateList.Add(plate);
        }
		this.RefreshDisplay(currentTimeUnit);
    }

	private void OnLeaderboardLogicUpdate() {
		RefreshDisplay(currentTimeUnit);
    }
    public void RefreshDisplay(UIClubsBoard.E_TIME_UNIT timeUnit)
    {
        this.CurrentTimeUnit = timeUnit;
        if (timeUnit == E_TIME_UNIT.HOURLY) {
            DateTime newDate = DateTime.UtcNow;
            // Next full hour: at 14:25:40 this gives 15:25:40 and then 15:00:00. Sub-second parts
            // are left unchanged.
            newDate = newDate.AddHours(1).AddMinutes(newDate.Minute * -1).AddSeconds(newDate.Second * -1);
			this.RefreshDate = newDate;	
        }
        else if (timeUnit == E_TIME_UNIT.DAILY)
        {
            DateTime newDate = DateTime.UtcNow;
            // Next midnight: at 14:25:40 on day D this gives D+1 at 00:00:00.
            newDate = newDate.AddDays(1).AddHours(newDate.Hour * -1).AddMinutes(newDate.Minute * -1).AddSeconds(newDate.Second * -1);
			this.RefreshDate = newDate;	
        }
        else if (timeUnit == E_TIME_UNIT.WEEKLY) {
            DateTime newDate = DateTime.UtcNow;
            // The reset is 7 minus LeaderboardLogic.currentDay days ahead. For example, 3 puts it
            // at midnight four days ahead.
            newDate = newDate.AddDays((7 - double.Parse(LeaderboardLogic.currentDay.ToString())));
            newDate = newDate.AddHours(newDate.Hour * -1).AddMinutes(newDate.Minute * -1).AddSeconds(newDate.Second * -1);
			this.RefreshDate = newDate;	
        }

        playerRank.text = string.Format(Localization.Localize("clubs_place"),ClubManager.clubUserRank+UIClub.GetOrdinal(ClubManager.clubUserRank),ClubManager.clubUserContribution);
        playerAvatarSprite.spriteName = AvatarManager.Instance.PlayerAvatar;

        // Fills no more plates than there are users, and any extra plates keep their earlier
        // contents. The rank shown is the list position plus one.
        for (int i = 0; i < plateList.Count; i++)
        {
            if (ClubManager.rankedClubUsers.Count <= i) {
                break;
            }
            Dictionary<string, object> user = ClubManager.rankedClubUsers[i];
            if(Application.isEditor)
            {
                foreach(KeyValuePair<string, object> kvp in user)
                {

                }
            }
            UIClubPlate plate = plateList[i];
            // The values are unboxed with exact casts. Each entry must hold a bool "me", ints
            // "avatar", "contribution" and "vip", and a string "name", or the cast throws.
            if ((bool)user["me"] != true)
            {
                plate.SetParams((int)user["avatar"], i+1, -1, (int)user["contribution"], (string)user["name"], (int)user["vip"], this);
            }
            else
            {
                // The player's own row uses the local avatar and profile name instead of the
                // entry's.
                plate.SetParams(AvatarManager.Instance.GetIndexFromSprite(AvatarManager.Instance.PlayerAvatar), i+1, -1, (int)user["contribution"],App.Player.Properties.profile_name, (int)user["vip"],this );
            }
		}
        Grid.Reposition();
    }

	public void RefreshTimeLeft() {
        TimeSpan result = this.RefreshDate-DateTime.UtcNow ;
        if (result.TotalSeconds > 0)
        {
            // Days are not padded, so 1 day 2 h 3 min 4 s shows as 1:02:03:04.
            this.timeLeft.text = result.Days + ":" + result.Hours.ToString("#00") + ":" + result.Minutes.ToString("00")+ ":" + result.Seconds.ToString("00")+System.String.Empty;
        } else {
			// Nothing here moves RefreshDate forward, so this call repeats on every check until
			// RefreshDisplay sets a later date.
			LeaderboardLogic.Update(true);
		}
    }

    public void PressDaily() {
        this.ControlButtonVisibility(dailyOverlay);
        this.RefreshDisplay(E_TIME_UNIT.DAILY);
    }
    public void PressHourly() {
        this.ControlButtonVisibility(hourlyOverlay);
        this.RefreshDisplay(E_TIME_UNIT.HOURLY);
    }
    public void PressWeekly()
    {
        this.ControlButtonVisibility(weeklyOverlay);
        this.RefreshDisplay(E_TIME_UNIT.WEEKLY);
    }

    void ControlButtonVisibility(GameObject overlay) {
        // The chosen tab's overlay is hidden and the other two are shown. Its label goes to full
        // alpha and the others to half.
        hourlyOverlay.SetActive(overlay == hourlyOverlay ? false : true);
        dailyOverlay.SetActive(overlay == dailyOverlay ? false : true);
        weeklyOverlay.SetActive(overlay == weeklyOverlay ? false : true);

    	hourlyLabel.alpha = overlay == hourlyOverlay ? 1.0f : 0.5f;
    	dailyLabel.alpha = overlay == dailyOverlay ? 1.0f : 0.5f;
    	weeklyLabel.alpha = overlay == weeklyOverlay ? 1.0f : 0.5f;
	}
}
