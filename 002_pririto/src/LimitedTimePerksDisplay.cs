/*
 * Drives one perk row in the perks list. The row tracks either a live TimedSale or, when none is
 * set, a sale type to show as inactive. refresh and the periodic UpdateLogic ask TimedSalesHandler
 * whether the perk is active, and on a change they swap the timer, button text, collider, text
 * position and colors. While active, the row shows the remaining time, and its button asks the
 * sales controller to show the matching sale again.
 */
using UnityEngine;
using System;

public class LimitedTimePerksDisplay : FrameSkipper
{
	[HideInInspector]
	public bool isActive = false;
	[HideInInspector]
	public SaleType nonActiveSaleType;
	private TimedSale _currentPerk;
	[SerializeField]
	private GameObject textGroup;
	[SerializeField]
	private GameObject activeTimerGroup;
	[SerializeField]
	private UILabel timeLabel;
	[SerializeField]
	public BoxCollider saleButton;
	[SerializeField]
	private UILabel buttonLabel;
	[SerializeField]
	private UISprite[] displaySprites;
	[SerializeField]
	private UILabel[] displayLabels;
	[SerializeField]
	private Color activeColor;
	[SerializeField]
	private Color inactiveColor;
	
	[SerializeField]
	private float[] yPosText = new float[2];
	[SerializeField]
	private Color[] buttonBgColor = new Color[2];	
	[SerializeField]
	private UISprite buttonBGSprite;
	private bool isTimedSaleActive = false;
	
	
	
	public TimedSale currentPerk
	{
		get {return _currentPerk;}	
		set {_currentPerk = value;}
	}
	
	public SaleType currentPerkType
	{
		// Falls back to nonActiveSaleType when no live perk is assigned, so inactive rows still
		// report a type.
		get {
			if(_currentPerk != null)
				return _currentPerk.saleType;
			else 
				return nonActiveSaleType;
		}
	}
	
	public void refresh()
	{
		// A live perk is checked as an object; otherwise only its type is checked.
		if(currentPerk != null)
			isTimedSaleActive = TimedSalesHandler.Instance.IsTimedSaleActive(currentPerk);
		else
			isTimedSaleActive = TimedSalesHandler.Instance.IsTimedSaleActive(currentPerkType);
		UpdateUITimedSale();
	}
	
	
	private void UpdateUITimedSale()
	{
		NGUITools.SetActive(activeTimerGroup,isTimedSaleActive);
		
		buttonLabel.text = isTimedSaleActive ? Localization.Localize("renew_upper","RENEW") : Localization.Localize("off_cap","OFF");
		
		// The collider is enabled only while active, so an inactive row's button receives no
		// clicks.
		saleButton.enabled = isTimedSaleActive;
		
		// yPosText index 0 is the active height and index 1 the inactive one; x and z keep their
		// current values.
		textGroup.transform.localPosition = new Vector3(textGroup.gameObject.transform.localPosition.x,
		                                                isTimedSaleActive ? yPosText[0] : yPosText[1],
		                                                textGroup.gameObject.transform.localPosition.z);
		setDisplayColor(isTimedSaleActive);
	}
	

	
	
	protected override void UpdateLogic ()
    {
		bool wasTimedSaleActive = false;
		if(currentPerk != null)
			wasTimedSaleActive = TimedSalesHandler.Instance.IsTimedSaleActive(currentPerk);
		else
			wasTimedSaleActive = TimedSalesHandler.Instance.IsTimedSaleActive(currentPerkType);
		// UI work happens only when the state flips, not on every tick.
		if(isTimedSaleActive != wasTimedSaleActive)
		{			
			isTimedSaleActive = wasTimedSaleActive;
			// On the active-to-inactive transition the handler is asked to purge expired sales.
			if(!wasTimedSaleActive)
				TimedSalesHandler.Instance.purgeExpired();
			UpdateUITimedSale();
		}
		
		if(isTimedSaleActive)
		{
			TimeSpan remainingTime = TimedSalesHandler.Instance.GetRemainingTimeForLTO(currentPerk);
			// Total hours are truncated rather than wrapped at 24, so 26 h 3 min 9 s reads
			// 26:03:09.
			timeLabel.text = string.Format("{0}:{1}:{2}", Math.Truncate(remainingTime.TotalHours).ToString("#00"), remainingTime.Minutes.ToString("00"), remainingTime.Seconds.ToString("00"));
		}
	}
	
	public void ExtendTiming()
	{
		// Requests the sale for this row's type at priority 128, the same default the sale windows
		// use.
		SalesController.Instance.SetSaleAndShow(currentPerkType, 128, 0);
	}
	
	
	
	private void setDisplayColor(bool active = true)
	{
		for(int i = 0;i<displaySprites.Length; i++)
		{
			displaySprites[i].color = active? activeColor : inactiveColor;
		}
		for(int j=0;j<displayLabels.Length; j++)
		{
			displayLabels[j].color = active ? activeColor : inactiveColor;
			// Active labels get an outline effect; inactive ones get none.
			displayLabels[j].effectStyle = active ? UILabel.Effect.Outline : UILabel.Effect.None;
		}
		
		if(buttonBGSprite)
		{
			// buttonBgColor index 0 is used while active and index 1 while inactive.
			buttonBGSprite.color = active ? buttonBgColor[0] : buttonBgColor[1];
		}		
	}
	
	public static string getPerkName(SaleType type)
	{
		switch (type)
		{
			case SaleType.TimedSale1_extraBalls:
				return Localization.Localize("lto_5balls_upper", "+5 BALLS EVERY GAME");
			case SaleType.TimedSale2_2xXP:
				return Localization.Localize("lto_2xXP_upper","2X XP");
				
			case SaleType.TimedSale3_UnlockRooms:
				return Localization.Localize("lto_unlockAllRooms_upper", "UNLOCK ALL ROOMS");
				
			case SaleType.TimedSale4_OpenChest:
				return Localization.Localize("lto_openChestsForFree_upper", "OPEN CHESTS FOR FREE");
				
			case SaleType.TimedSale5_3xFreeDaubs:
				return Localization.Localize("lto_3xFreeSpace_upper","3X FREE SPACE EVERY GAME");
				
			case SaleType.TimedSale6_2xCollectionChance:
				return Localization.Localize("lto_2xCollectionChance_upper","2X COLLECTION CHANCE");
				
			case SaleType.TimedSale7_2xCollectionReward:
				return Localization.Localize("lto_2xCollectionReward_upper", "2X COLLECTION REWARD");
				
			default:
				// Unknown types log a warning and return "NA" instead of throwing.
				Debug.LogWarning("Unhandled SaleType <"+type+">");
				return "NA";
				
		}
	}
}
