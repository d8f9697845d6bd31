/*
 * Fills a club reward plate's labels and, on a button action, reports the plate's reward type back
 * to the owning UIClub. One of the three SetInfo overloads must run first, since they set the
 * club, the reward type and the text; the two list-based overloads build a highlighted phrase from
 * contributor names. CollectBonus, ThankYou and DismissOK each wait 0.8 seconds before reporting,
 * while CloseOnly reports at once.
 */
using System.Collections.Generic;
using UnityEngine;


public class ClubBonusPlate : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel amountLabel;
	public UISprite avatarSprite;

	private string name = string.Empty;
	private int amount;
	private UIClub club;
	private string id = string.Empty;
	private List<string> ids = new List<string>();

	/// <summary>
	/// Set by the first delayed action so later presses are ignored; every SetInfo clears it so a
	/// reused plate responds again.
	/// </summary>
	private bool isClicked = false;
	private ClubRewardType rewardType;

	public void SetInfo(string Name, int Amount, UIClub Club, ClubRewardType rewardType)
	{
		name = Name;
		amount = Amount;
		club = Club;

		nameLabel.text = name;
		amountLabel.text = "+" + amount.ToString("#,##0");
		this.rewardType = rewardType;
		isClicked = false;
	}

	/// <summary>
	/// Also keeps the contributor ids so ThankYou can commend each one.
	/// </summary>
	public void SetInfo(List<string> Ids, List<string> Names, int Amount, string SpriteName, UIClub Club, ClubRewardType rewardType)
	{
		// With no names, name keeps what it held before: the empty default or the text of an
		// earlier call.
		if (Names.Count > 0) 
		{
			switch (Names.Count)
			{
			case 1:
				name = "[003399]" + Names[0] + "[FFFFFF]";
				break;
			case 2:
				name = "[003399]" + Names[0] + " [FFFFFF]" + Localization.Localize("thank_and") + " [003399]" + Names[1] + "[FFFFFF]";
				break;
			case 3:
				name = "[003399]" + Names[0] + "[FFFFFF], [003399]" + Names[1] + " [FFFFFF]" + Localization.Localize("thank_and") + " [003399]" + Names[2] + "[FFFFFF]";
				break;
			// Four or more names show only the first two plus a count, so five names read as the
			// first two and 3 others.
			default:
				name = "[003399]" + Names[0] + "[FFFFFF], [003399] " + Names[1] + " [FFFFFF]" + Localization.Localize("thank_and") + " [003399]" + (Names.Count-2).ToString() + " [FFFFFF]" + Localization.Localize("thank_others");
				break;
			}
		}	
		
		amount = Amount;
		club = Club;

		nameLabel.text = name + " " + Localization.Localize("thank_contribute") + "\n" + "+" + amount.ToString("#,##0") + " " + Localization.Localize("thank_club");

		// Copies element by element, so later changes to the caller's list don't alter which ids
		// are commended.
		ids.Clear();
		for (int i = 0; i < Ids.Count; ++i) 
		{
			ids.Add (Ids[i]);
		}

		avatarSprite.spriteName = SpriteName;
		this.rewardType = rewardType;
		isClicked = false;
	}

	public void SetInfo(List<string> Names, int Amount, string ClubName, UIClub Club, ClubRewardType rewardType)
	{
		if (Names.Count > 0) 
		{
			switch (Names.Count)
			{
			case 1:
				name = "[003399]" + Names[0] + "[FFFFFF]";
				break;
			case 2:
				name = "[003399]" + Names[0] + " [FFFFFF]" + Localization.Localize("thank_and") + " [003399]" + Names[1] + "[FFFFFF]";
				break;
			case 3:
				name = "[003399]" + Names[0] + "[FFFFFF], [003399]" + Names[1] + " [FFFFFF]" + Localization.Localize("thank_and") + " [003399]" + Names[2] + "[FFFFFF]";
				break;
			default:
				name = "[003399]" + Names[0] + "[FFFFFF], [003399] " + Names[1] + " [FFFFFF]" + Localization.Localize("thank_and") + " [003399]" + (Names.Count-2).ToString() + " [FFFFFF]" + Localization.Localize("thank_others");
				break;
			}
		}	
		
		amount = Amount;
		club = Club;

		nameLabel.text = name + ":\n" + Localization.Localize("thank_for_1") + "\n" + Localization.Localize("thank_for_2") + " " + "+" + amount.ToString("#,##0") + " " + Localization.Localize("thank_to") + "\n" + Localization.Localize("thank_go") + " " + ClubName + "!";
		this.rewardType = rewardType;
		isClicked = false;
	}

	public void CollectBonus()
	{
		if (!isClicked) 
		{
			isClicked = true;
			// Invoke finds the method by name, so this string must match DoClubBonusCollect.
			Invoke("DoClubBonusCollect", 0.8f);
		}
	}

	void DoClubBonusCollect()
	{
		club.HandleClubBonusCollect(rewardType);
	}

	public void ThankYou()
	{
		if (!isClicked) 
		{
			isClicked = true;
			Invoke("DoThankYou", 0.8f);
		}
	}

	void DoThankYou()
	{
		// Sends one commendation per stored id before reporting; with no ids only the reward is
		// reported.
		for (int i = 0; i < ids.Count; ++i)
		{
			ClubManager.commend(ids[i]);
		}

		club.HandleClubBonusCollect(rewardType);
	}

	public void DismissOK()
	{
		if (!isClicked) 
		{
			isClicked = true;
			Invoke("DoDismissOK", 0.8f);
		}
	}

	void DoDismissOK()
	{
		club.HandleClubBonusCollect(rewardType);
	}


	/// <summary>
	/// Skips both the click guard and the delay.
	/// </summary>
	public void CloseOnly()
	{
		club.HandleClubBonusCollect(rewardType);
	}
}
