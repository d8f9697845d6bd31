/*
 * Backs one store button that trades a currency for a pack. Setup keeps the pack's raw strings for
 * the purchase call and their enum forms for display and feedback. ClickedItem passes the strings
 * to the player's BuyItem and sends the returned code to HandleReturnCode. That method shows a
 * timed feedback popup and, on success, plays the store's conversion animation, asks for a stats
 * refresh and saves. The popup closes through a fade tween when one is wired, otherwise it is
 * hidden directly.
 */
using System;
using System.Linq;
using UnityEngine;
using pririto.storage;

using pririto.plugins;

public class BingoStoreConversionButton : MonoBehaviour {

	[SerializeField]
	private ItemDisplay itemDisplay;
	
	[SerializeField]
	private UILabel costLabel;

	[SerializeField]
	private VariableGameBasedSprite costLabelPrefix;

	private string _type = string.Empty;
	private string _daubId = string.Empty;

    private int _count;
    private int _price;
	private string _currency = string.Empty;
	
	private Consumable _purchaseType;
	private Consumable _costType;

	[SerializeField]
	private GameObject feedbackPopup;
	[SerializeField]
	private UISprite feedbackPopup_bg;
	[SerializeField]
	private UILabel feedbackLabel;
	[SerializeField]
	private UITweener fadeOutFeedbackTween;
	[SerializeField]
	private Color notEnoughCreditsColor = Color.black;
	[SerializeField]
	private Color conversionSuccessColor = Color.green;
	
	/// <summary>
	/// Counts and prices are shown with thousands separators, so a price of 2200 reads 2,200.
	/// </summary>
	public void Setup(string type, string daubId, int count, int price, string currency) {
        _type = type;
        _daubId = daubId;
        _count = count;
        _price = price;
        _currency = currency;

		_purchaseType = TranslateConsumableString(type);
		_costType = TranslateConsumableString(currency);

		//Make sure the item image icon shows up
		itemDisplay.SetSprite(_purchaseType, 1);

		//Show the number by itself in the other item display
		itemDisplay.SetValue(count.ToString("#,##0"));

		itemDisplay.Show();

		costLabel.text = price.ToString("#,##0");
		costLabelPrefix.ChangeSprite (VariableGameBasedSprite.ConvertConsumableToSpriteType(_costType), 1);
	}

	/// <summary>
	/// The string coins stands for alternate_credits. Any other string must match a Consumable
	/// member name exactly, so keys gives Consumable.keys, and an unknown name makes Enum.Parse
	/// throw.
	/// </summary>
	private Consumable TranslateConsumableString(string type) {
		if(type == "coins") return Consumable.alternate_credits;

		return (Consumable) Enum.Parse(typeof(Consumable), type);
	}

	//--------------------------------------
	// EVENTS
	//--------------------------------------

	private void ClickedItem() {
        // BuyItem receives the raw strings, not the enums, so the stored values must stay exactly
        // as Setup received them.
        int returnCode = App.Player.Properties.BuyItem(_type, _daubId, _count, _price, _currency);
        HandleReturnCode(returnCode, _costType, _purchaseType);
	}

	/// <summary>
	/// A code of 0 means failure and shows a shortfall message, but only when the cost currency is
	/// credits or coins. A code of 1 means success. Any other code does nothing.
	/// </summary>
	private void HandleReturnCode(int returnCode, Consumable priceCurrency, Consumable resultCurrency) {
		//unsuccessful
		if (returnCode == 0) {
			//need credits
			if (priceCurrency == Consumable.credits) {
				showFeedbackPopup(Localization.Localize ("not_enough_credits"), notEnoughCreditsColor);
			}
			//need coins
			else if (priceCurrency == Consumable.alternate_credits) {
				showFeedbackPopup(Localization.Localize ("not_enough_coins"), notEnoughCreditsColor);
			}
		}
		//successful
		else if (returnCode == 1) {
			showFeedbackPopup("SUCCESS!", conversionSuccessColor, 1f);

			// The cost currency is the side being subtracted and the bought item is the side being
			// added.
			MonoSingleton<BingoStoreAppendage>.Instance.AnimateConversion(priceCurrency, resultCurrency);
			NotificationCenter.DefaultCenter.PostNotification(this,"UpdatePlayerStats");

			// Silent Save so the server API get called...
			App.Player.SaveState();
		}
	}

	//--------------------------------------------
	// FEEDBACK POPUP
	//--------------------------------------------
	private void showFeedbackPopup(string s, Color bgColor, float duration = 2)
	{
		// Cancelling first lets a new message restart the timer instead of being closed by an
		// earlier one.
		CancelInvoke("closeFeedbackPopup");

		//toggle tween for popup - fade out on close
		fadeOutFeedbackTween.enabled = false;

		//enable feedback popup
		if(feedbackPopup) NGUITools.SetActive(feedbackPopup, true);
		//change feedback popup bg color
		if(feedbackPopup_bg) feedbackPopup_bg.color = bgColor;

		//popuplate feedback popup
		feedbackLabel.text = s;

		// The default is two seconds; the success message passes one second.
		Invoke("closeFeedbackPopup", duration);
	}

	private void closeFeedbackPopup() {
		// When both the popup and the tween are set, hiding is left to the tween's finish
		// callback. Otherwise the popup is switched off at once.
		if(feedbackPopup && fadeOutFeedbackTween)
		{
			//enable tween for popup - fade out on close
			fadeOutFeedbackTween.Play(true);
		}
		else
		{
			NGUITools.SetActive(feedbackPopup, false);
		}
	}

	//callback from the feedbackPopup OnFinished() fade tween in editor
	private void feedbackFadeOutComplete() {
		if(feedbackPopup) NGUITools.SetActive(feedbackPopup, false);
	}

}
