/*
 * Drives the club screen. Enabling it starts a club sync, shows a loading screen and starts an
 * eight-second timeout. The sync result, or the timeout reported as a failure, arrives in
 * onSyncCallback. On success it waits one second, shows the club group, and fills the labels, XP
 * bar, MVP avatars and a single reward panel from static ClubManager data; on failure it shows the
 * network error. SetBonus picks the reward panel by a fixed priority, HandleClubBonusCollect pays
 * out and re-runs SetBonus, and Update refreshes the day countdown while the next-reward panel is
 * showing. A first-visit welcome bonus and an editable club name are kept in PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIClub : MonoBehaviour
{
	public const string meKey = "me";
	public const string avatarKey = "avatar";
	public const string contributionKey = "contribution";
	public const string nameKey = "name";
	public const string vipKey = "vip";

	/// <summary>
	/// True until welcomeBonusCollect stores 1 under firstTimeInClubsKey. The value persists in
	/// PlayerPrefs, so the welcome plate shows only before the first collection, across sessions.
	/// </summary>
	public static bool UserIsClubsNoob
	{
		get { return PlayerPrefs.GetInt(firstTimeInClubsKey, 0) < 1; }
	}

	public static bool UserMeetsClubRequirements
	{
		get
		{
			// Default unlock level, used when FeatureLocker is absent or has no CLUBS entry. With
			// that default, a level 10 player fails and a level 11 player passes.
			int clubsUnlockLevel = 11;

			if (null != FeatureLocker.Instance)
			{
                var featureLocked = FeatureLocker.Instance.GetFeatureFromName("CLUBS");
					if (featureLocked != null) { clubsUnlockLevel = featureLocked.unlockLevel; }
			}

			return (App.Player.level >= clubsUnlockLevel);
		}
	}
    /// <summary>
    /// Avatar slots for the top club users; SetMVPs fills them in index order from
    /// ClubManager.rankedClubUsers.
    /// </summary>
    public UISprite[] MVPs = new UISprite[3];
	
	public GameObject clubGroup;
	public UILabel clubNameLabel;
	public UILabel idLabel;
	public UILabel rankLabel;
	public GameObject profileWindw;
	public GameObject clubCommendable;
	public GameObject clubCommendation;
	public ClubBonusPlate clubReward;
	public GameObject nextReward;
	public UILabel nextRewardPoints;
	public UILabel nextRewardTime;
	public UILabel nextRewardCredits;
	public ClubsCountUpLabel xpLabel;
	public UILabel xpStartRangeLabel;
	public UILabel xpEndRangeLabel;
	public TweenSlider xpSlider;
	public UILabel levelLabel;
	public UILabel membersLabel;

	[SerializeField] private GameObject spinnyLoadyScreen;
	[SerializeField] private GameObject couldNotReachNetwork;
	[SerializeField] private GameObject backButton;
    [SerializeField] private GameObject welcomeBonusPlate;
    [SerializeField] private UILabel welcomeBonusAmountLabel;
    [SerializeField] private GameObject earnClubPointsWelcomeTip;
    [SerializeField] private UILabel clubRankNumber;

    public UIInput editButton;

    private const string clubNameKey = "MyClubName";
	private int id = 11632;
    private const int welcomeBonusAmount = 10;
	private Camera windowCamera;

    private int rank;
    /// <summary>
    /// Score the XP counter reached on the previous refresh. UpdateInfo starts the next count-up
    /// from it, so the first refresh on a new instance counts up from 0.
    /// </summary>
    private int oldXp;
    private int level;
    private int members;
    private List<ClubBonusPlate> plateList = new List<ClubBonusPlate>();
	
    /// <summary>
    /// Stops the welcome bonus from being paid twice by this instance; the PlayerPrefs flag covers
    /// later visits.
    /// </summary>
    private bool welcomeBonusCollected = false;
    private static string firstTimeInClubsKey = "first_time_in_clubs";

	private void Awake()
	{
	    windowCamera = CameraManager.Instance.GetCameraInTransform(transform.root);
		UISavedLayoutsManager.Instance.allowTabletMode = false;
		
	}
	
	private void OnEnable()
	{
        // The result arrives in onSyncCallback, and the loading screen stays up until then or
        // until the timeout fires.
        ClubManager.sync(onSyncCallback, null, true);
		
		NGUITools.SetActive(spinnyLoadyScreen, true);
	    // Shows the back button after one second even while still loading. If the sync result
	    // comes first, StopAllCoroutines in onSyncCallback cancels this, and the success or
	    // failure path shows the button itself.
	    StartCoroutine(ShowBackButton());
        StartCoroutine(TimeOutAfterSeconds(8));
	}

    /// <summary>
    /// Reports a failed sync if no result has arrived after the given seconds. A real result that
    /// arrives first stops this coroutine through StopAllCoroutines.
    /// </summary>
    private System.Collections.IEnumerator TimeOutAfterSeconds(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        onSyncCallback(false);
    }

	public void onSyncCallback(bool success)
	{
		// Ignores the callback once the active scene's name no longer contains "clubs"
		// (case-insensitive), such as a result arriving after another scene has loaded.
		if (UnityEngine.Application.loadedLevelName.ToLower().IndexOf("clubs") < 0) return;
		
		// Stops the timeout and back-button coroutines so a later timeout cannot overwrite this
		// result. It must run before ShowClubWindow starts, or that coroutine would be stopped as
		// well.
		StopAllCoroutines();
		
		if(spinnyLoadyScreen != null)
		{
			NGUITools.SetActive(spinnyLoadyScreen, false);
		}
		
		if (success)
		{  
            SetMVPs();
			StartCoroutine(ShowClubWindow());
            // The welcome plate shows only for users who have never collected the bonus; the
            // points tip stays hidden until HideWelcome.
            welcomeBonusAmountLabel.text = "+" + welcomeBonusAmount;
            NGUITools.SetActive(welcomeBonusPlate, UserIsClubsNoob);
            NGUITools.SetActive(earnClubPointsWelcomeTip, false);

            // Shows the locally stored club name as a placeholder; UpdateInfo replaces it with
            // ClubManager.clubName one second later.
            clubNameLabel.text = PlayerPrefs.GetString(clubNameKey, "Club Not Found!");
            // A changeProfile key opens the profile window once. Deleting the key keeps later
            // visits from reopening it.
            if (PlayerPrefs.HasKey("changeProfile"))
            {
                NGUITools.SetActive(profileWindw, true);
                PlayerPrefs.DeleteKey("changeProfile");
            }
		}
		else
		{
			ShowFailure();
		}
	}

    /// <summary>
    /// Pays the fixed welcome credits and animates the gain from the balance before the payout to
    /// the balance after. It then persists the first-time flag so UserIsClubsNoob becomes false,
    /// and one second later swaps the plate for the points tip.
    /// </summary>
    public void welcomeBonusCollect()
    {
        if (!welcomeBonusCollected)
        {
            App.Player.AddCredits(new decimal(welcomeBonusAmount), true);
            ConnectionlessPopupManager.GetWindow<CreditsGainedAngelDisplay>().Show((App.Player.credits - welcomeBonusAmount), App.Player.credits, 2);
            PlayerPrefs.SetInt(firstTimeInClubsKey, 1);
            Invoke("HideWelcome", 1.0f);
            welcomeBonusCollected = true;
        }
    }

    private void HideWelcome()
    {
        NGUITools.SetActive(welcomeBonusPlate, false);
        NGUITools.SetActive(earnClubPointsWelcomeTip, true);
    }

    /// <summary>
    /// Hides the club points tip after help closes, but only once the welcome bonus has been
    /// collected.
    /// </summary>
    public void helpClosed()
    {
        if (!UserIsClubsNoob)
        {
            NGUITools.SetActive(earnClubPointsWelcomeTip, false);
        }
            
    }

	/// <summary>
	/// Hides the club group, error and back button so the next OnEnable starts from the loading
	/// state, and posts UpdatePlayerStats to the notification center.
	/// </summary>
	private void OnDisable()
	{
		NGUITools.SetActive(couldNotReachNetwork, false);
		NGUITools.SetActive(clubGroup, false);
		NGUITools.SetActive(backButton, false);
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}

	/// <summary>
	/// Shows the club group one second after a successful sync, then fills it from ClubManager
	/// data.
	/// </summary>
	public System.Collections.IEnumerator ShowClubWindow()
	{
		yield return new WaitForSeconds(1.0f);
		ShowSuccess();
	    UpdateInfo();
	}
	
	private void ShowSuccess()
	{
		NGUITools.SetActive(clubGroup, true);
		NGUITools.SetActive(backButton, true);
		NGUITools.SetActive(couldNotReachNetwork, false);
	}	
	
	private System.Collections.IEnumerator WaitAndShowFailure()
	{
		yield return new WaitForSeconds(1.0f);
		ShowFailure();
	}
	
	private void ShowFailure()
	{
		NGUITools.SetActive(backButton, true);
		NGUITools.SetActive(couldNotReachNetwork, true);
		NGUITools.SetActive(clubGroup, false);
	}
	
	private System.Collections.IEnumerator ShowBackButton()
	{
		yield return new WaitForSeconds(1.0f);
		NGUITools.SetActive(backButton, true);
	}
	
	/// <summary>
	/// Returns only the suffix, not the number: 1 gives "st", 22 gives "nd" and 103 gives "rd",
	/// while 11, 12, 13, 111 and 112 give "th" through the first switch. C# remainders of negative
	/// numbers are negative, so any negative input falls to "th".
	/// </summary>
	public static string GetOrdinal(int num)
	{
		string suf = string.Empty;	
		switch(num%100)
		{
			case 11:
			case 12:
			case 13:
				return "th";
		}
		switch(num%10)
		{
			case 1:
				suf = "st";
				break;
			case 2:
				suf = "nd";
				break;
			case 3:
				suf = "rd";
				break;
			default:
				suf = "th";
				break;
		}
		return suf;	
	}

    #region ClubRewardStuff
    private readonly string[] bonusNames = { "Rank Bonus!", "MVP Bonus!", "Tuesday Bonus!", "Yesterday's Bonus!", "GG Bonus!" };
    private readonly string[] mvpNames = { "Beast-m", "Blue20s", "Anubis-m" };

    private void UpdateInfo()
    {
        // For example, rank 3 gives "3rd", which is placed with the user's contribution into the
        // localized clubs_place text.
        string rankString = ClubManager.clubUserRank + GetOrdinal(ClubManager.clubUserRank);
        rankLabel.text = string.Format(Localization.Localize("clubs_place"), rankString, ClubManager.clubUserContribution);

        clubNameLabel.text = ClubManager.clubName;

        //Set up the Club XP
        xpLabel.startValue = oldXp;
        xpLabel.targetValue = ClubManager.clubScore;
        xpLabel.StartCoroutine(xpLabel.SetText(ClubManager.clubScore));
        oldXp = ClubManager.clubScore;

        // Progress within the current level band. A score of 1500 with thresholds 1000 and 2000
        // gives (1500-1000)/(2000-1000) = 0.5, and the slider tweens from 0 to that value over one
        // second.
        float clubBarCompletion = ((float)(ClubManager.clubScore - ClubManager.lastThreshold) / (float)(ClubManager.nextThreshold - ClubManager.lastThreshold));
        xpSlider.DoTweenSlider(0f, clubBarCompletion, 1f);

        // Thresholds of 10000 or more are shown in thousands using integer division, so 12500
        // becomes "12K", while 9999 stays "9999".
        if (ClubManager.lastThreshold >= 10000)
        {
            xpStartRangeLabel.text = ((ClubManager.lastThreshold)/1000).ToString() + "K";
        }
        else
        {
            xpStartRangeLabel.text = ClubManager.lastThreshold.ToString();
        }

        if(ClubManager.nextThreshold >= 10000)
        {
            xpEndRangeLabel.text = (ClubManager.nextThreshold/1000).ToString() + "K";
        }
        else
        {
            xpEndRangeLabel.text = ClubManager.nextThreshold.ToString();
        }
        
        membersLabel.text = string.Format(Localization.Localize("club_members"), ClubManager.clubUserCount);
        // Applies the same thousands rule as the range labels to the next reward target.
        if (ClubManager.nextThreshold >= 10000)
        {
            nextRewardPoints.text = string.Format(Localization.Localize("next_club_reward"), ((ClubManager.nextThreshold/1000).ToString() + "K"));
        }
        else
        {
            nextRewardPoints.text = string.Format(Localization.Localize("next_club_reward"), ClubManager.nextThreshold.ToString());
        }
        
        nextRewardCredits.text = string.Format("+{0}", ClubManager.nextReward);

        // Second SetMVPs call for this sync; the first ran in onSyncCallback one second earlier.
        SetMVPs();

        SetBonus();
        clubRankNumber.text = ClubManager.clubRank.ToString();
    }

    /// <summary>
    /// Fills at most MVPs.Length slots from the ranked users in order. If there are fewer users,
    /// the loop breaks and the remaining slots keep their previous sprite and visibility. The
    /// player's own entry, flagged by meKey, uses the local profile avatar instead of the stored
    /// avatarKey value.
    /// </summary>
    public void SetMVPs()
    {
        for (int i = 0; i < MVPs.Length; i++)
        {
            int index = 0;
            if (ClubManager.rankedClubUsers.Count <= i)
            {
                break;
            }
            var dict = ClubManager.rankedClubUsers[i];
            // A null entry hides its slot instead of ending the loop.
            if (null != dict)
            {
                if ((bool)dict[meKey])
                {
                    index = App.Player.Properties.profile_avatar_id;
                }
                else
                {
                    index = (int)dict[avatarKey];
                }
                MVPs[i].spriteName = AvatarManager.Instance.GetSpriteFromIndex(index);

                NGUITools.SetActive(MVPs[i].gameObject, true);
            }
            else
            {
                NGUITools.SetActive(MVPs[i].gameObject, false);
            }
        }
    }

    /// <summary>
    /// Shows exactly one reward panel, chosen by the first true condition in this order:
    /// commendables, commendations, yesterday's milestone bonus, club rank bonus, milestone bonus,
    /// MVP bonus, and otherwise the next-reward countdown. Each Activate method hides the other
    /// three panels and sets isWaiting.
    /// </summary>
    public void SetBonus()
    {
        if (ClubManager.commendables.Count > 0)
        {// we need to decide if we are showing commendable or not
            ActivateClubCommendable();
            List<string> names = new List<string>();
            List<string> ids = new List<string>();
            // Sums every commendable's contribution, lists each player name once and keeps one id
            // per entry. Entries (A,5), (A,3), (B,2) give 10 points, names [A, B] and three ids.
            // The avatar comes from the first entry.
            int points = 0;
            for (int i = 0; i < ClubManager.commendables.Count; i++)
            {
                points += ClubManager.commendables[i].contribution;
                if (!names.Contains(ClubManager.commendables[i].playerName))
                {
                    names.Add(ClubManager.commendables[i].playerName);
                }
                ids.Add(ClubManager.commendables[i].id);
            }
            clubCommendable.GetComponent<ClubBonusPlate>().SetInfo(
                ids,
                names,
                points,
                AvatarManager.Instance.GetSpriteFromIndex(ClubManager.commendables[0].avatarID),
                this,
                ClubRewardType.COMMENDABLE);
        }
        else if (ClubManager.commendations.Count > 0)
        {// we need to decide if we are showing commendation or not
            ActivateClubCommendation();
            List<int> nums = new List<int>();
            List<string> names = new List<string>();
            // Contribution is counted once per groupNum, taken from the first entry of that group.
            // Entries (group 1, 5), (group 1, 5), (group 2, 3) give 8 points; names are
            // deduplicated as for commendables.
            int points = 0;
            for (int i = 0; i < ClubManager.commendations.Count; i++)
            {
                if (!nums.Contains(ClubManager.commendations[i].groupNum))
                {
                    points += ClubManager.commendations[i].contribution;
                    nums.Add(ClubManager.commendations[i].groupNum);
                }

                if (!names.Contains(ClubManager.commendations[i].playerName))
                {
                    names.Add(ClubManager.commendations[i].playerName);
                }
            }
            clubCommendation.GetComponent<ClubBonusPlate>().SetInfo(
                names,
                points,
                ClubManager.clubName,
                this,
                ClubRewardType.COMMENDATION);
        }
        else if (ClubManager.availableYesterdayClubMilestoneBonus > 0)
        {// we need to decide if we are showing yesterday's bonus or not
            ActivateClubReward();
            clubReward.SetInfo(Localization.Localize("clubs_yesterdays_bonus"),
                ClubManager.availableYesterdayClubMilestoneBonus,
                this,ClubRewardType.YESTERDAY);
        }
        else if (ClubManager.availableClubRankBonus > 0)
        {// we need to decide if we are showing whether to show top 10 yet
            ActivateClubReward();
            clubReward.SetInfo(
                Localization.Localize("club_top_ten"),
                ClubManager.availableClubRankBonus,
                this,
                ClubRewardType.TOP_CLUB_RANK);
        }
        else if (ClubManager.availableClubMilestoneBonus > 0)
        {// we need to decide if we are showing whether to show the milestone bonus yet
            ActivateClubReward();
            clubReward.SetInfo(
                Localization.Localize("clubs_milestone_bonus"),
                ClubManager.availableClubMilestoneBonus,
                this,
                ClubRewardType.MILESTONE);
        }
        else if (ClubManager.availableClubMvpBonus > 0)
        {// we need to decide if we are showing whether to show the MVP bonus yet
            ActivateClubReward();
            clubReward.SetInfo(
                Localization.Localize("clubs_MVP_bonus"),
                ClubManager.availableClubMvpBonus,
                this,
                ClubRewardType.MVP);
        }
        else
        {
            ActivateNextReward();
        }
    }

    /// <summary>
    /// Called with the type of the panel collected. Credit rewards read the available amount before
    /// paying and before the matching ClubManager collect call, and that amount drives the gain
    /// animation. Commendable and commendation types only clear their list, leaving credits at 0 so
    /// no animation plays. SetBonus then shows the next pending reward or the countdown.
    /// </summary>
    public void HandleClubBonusCollect(ClubRewardType rewardType)
    {
        decimal credits = new decimal(0);
        switch (rewardType)
        {
            case ClubRewardType.YESTERDAY:
                credits = ClubManager.availableYesterdayClubMilestoneBonus;
                App.Player.AddCredits(ClubManager.availableYesterdayClubMilestoneBonus, true);
                ClubManager.collectedYesterdayClubMilestoneBonus();
                break;
            case ClubRewardType.TOP_CLUB_RANK:
                credits = ClubManager.availableClubRankBonus;
                App.Player.AddCredits(ClubManager.availableClubRankBonus, true);
                ClubManager.collectedClubRankBonus();
                break;
            case ClubRewardType.MILESTONE:
                credits = ClubManager.availableClubMilestoneBonus;
                App.Player.AddCredits(ClubManager.availableClubMilestoneBonus, true);
                ClubManager.collectedClubMilestoneBonus();
                break;
            case ClubRewardType.MVP:
                credits = ClubManager.availableClubMvpBonus;
                App.Player.AddCredits(ClubManager.availableClubMvpBonus, true);
                ClubManager.collectedClubMvpBonus();
                break;
            case ClubRewardType.COMMENDABLE:
                ClubManager.commendables.Clear();
                break;
            case ClubRewardType.COMMENDATION:
                ClubManager.commendations.Clear();
                break;
        }

        if (credits > 0)
        {
            ConnectionlessPopupManager.GetWindow<CreditsGainedAngelDisplay>().Show((App.Player.credits - credits), App.Player.credits, 2);
        }

        SetBonus();
    }

    private void ActivateClubReward()
    {
        NGUITools.SetActive(clubReward.gameObject, true);
        NGUITools.SetActive(clubCommendable, false);
        NGUITools.SetActive(clubCommendation, false);
        NGUITools.SetActive(nextReward, false);
        isWaiting = false;
    }

    private void ActivateClubCommendable()
    {
        NGUITools.SetActive(clubReward.gameObject, false);
        NGUITools.SetActive(clubCommendable, true);
        NGUITools.SetActive(clubCommendation, false);
        NGUITools.SetActive(nextReward, false);
        isWaiting = false;
    }

    private void ActivateClubCommendation()
    {
        NGUITools.SetActive(clubReward.gameObject, false);
        NGUITools.SetActive(clubCommendable, false);
        NGUITools.SetActive(clubCommendation, true);
        NGUITools.SetActive(nextReward, false);
        isWaiting = false;
    }

    private void ActivateNextReward()
    {
        NGUITools.SetActive(clubReward.gameObject, false);
        NGUITools.SetActive(clubCommendable, false);
        NGUITools.SetActive(clubCommendation, false);
        NGUITools.SetActive(nextReward, true);
        isWaiting = true;
    }

    private int currentFrame = 0;
    /// <summary>
    /// Frames between countdown refreshes.
    /// </summary>
    private int frameSkipper = 30;
    /// <summary>
    /// True only while the next-reward countdown panel is active; UpdateDisplay does nothing
    /// otherwise.
    /// </summary>
    private bool isWaiting = false;

    /// <summary>
    /// Refreshes the countdown every 30 frames, about half a second at 60 frames per second. The
    /// counter is reset after each refresh, so it stays below 30.
    /// </summary>
    private void Update()
    {
        currentFrame++;
        if (currentFrame % frameSkipper == 0)
        {//so run every half second
            UpdateDisplay();
            currentFrame = 0;
        }
    }

    private void UpdateDisplay()
    {
        if (!isWaiting)
        {
            return;
        }
        // Hours is the TimeSpan hours component (0–23) and is not padded; minutes and seconds use
        // two digits. For example, 1 h 5 m 7 s gives "1", "05", "07".
        nextRewardTime.text = string.Format(Localization.Localize("time_left"),
                    ClubManager.clubDayCountdown.Hours.ToString(),
                    ClubManager.clubDayCountdown.Minutes.ToString("00"),
                    ClubManager.clubDayCountdown.Seconds.ToString("00"));
    	
    }
    #endregion
    #region commend
    /// <summary>
    /// Starts a sync with no callback, but only when commended ids are waiting to be sent.
    /// </summary>
    private void syncCommend()
    {
        if (ClubManager.commendedIdsToSync != null && ClubManager.commendedIdsToSync.Count > 0)
        {
            ClubManager.sync(null, null, false);
        }
    }
    #endregion
    #region editButton
    /// <summary>
    /// The edit button toggles between two states by swapping the method its UIButtonMessage calls.
    /// Edit turns it green with the save label and points it at OnSaveButton; save turns it red and
    /// points it back at OnEditButton.
    /// </summary>
    public void OnEditButton()
    {
        changeEditButton(Color.green, Localization.Localize("save_profile"), "OnSaveButton");
    }

    public void OnSaveButton()
    {
        changeEditButton(Color.red, Localization.Localize("edit_profile"), "OnEditButton");
        // Deselecting the input ends text editing when saving.
        editButton.selected = false;
    }

    /// <summary>
    /// Stores the submitted club name under clubNameKey; onSyncCallback shows it as a placeholder
    /// on later visits.
    /// </summary>
    public void OnSubmit(string name)
    {
        PlayerPrefs.SetString(clubNameKey, name);
    }

    private void changeEditButton(Color color, string text, string functionName)
    {
        // Changes the first sliced sprite and the first label found under the button.
        editButton.gameObject.GetComponentInChildren<UISlicedSprite>().color = color;
        editButton.gameObject.GetComponentInChildren<UILabel>().text = text;
        editButton.gameObject.GetComponent<UIButtonMessage>().functionName = functionName;
    }
    #endregion
}
