/*
 * Single receipt popup: Show activates it, fills an ItemDisplay with the consumable art and
 * amount, titles it by receipt type and forces the currency stat view visible. The collect button
 * hides it, releases the stat view's held value and posts UpdatePlayerStats; StoreReceiptQueue
 * watches that hidden state to show the next receipt.
 */
using UnityEngine;

public class StoreReceiptDisplay : MonoBehaviour
{
	#region Public Serialized Fields
	[SerializeField]
	private ItemDisplay itemDisplay;

	[SerializeField]
	private UIButton collectButton;
	
	[SerializeField]
	private UILabel receiptTitle;
	#endregion

	#region MonoBehaviour
	void Awake()
	{
		UIEventListener.Get(collectButton.gameObject).onClick += onCollectButtonClicked;
	}
	#endregion

	#region Actions
	public void Show(Consumable consumable, decimal amount, int scale, ReceiptType receiptType)
	{
		NGUITools.SetActive(this.gameObject, true);

		// The scale picks the art size, which ItemDisplay caps at 6.
		itemDisplay.SetSprite(consumable, scale);
		itemDisplay.SetValue(amount.ToString(App.StoreConfig.CurrencyTheme.GetNumberFormat()));

		this.receiptTitle.text = TranslateReceiptTypeToTitle(receiptType);

		// Ensure the coin counter is showing while the receipts are.
		MonoSingleton<StatViewDisplay>.Instance.UpdateCurrency(consumable);
		MonoSingleton<StatViewDisplay>.Instance.ShowStatView(true);
	}
	#endregion

	#region Private Impl

	/// <summary>
	/// PURCHASE and any unlisted type get the "Great Purchase!" title; AWARD and GIFT get the game
	/// name followed by the localized "has given you" text, whose fallback begins with a line
	/// break.
	/// </summary>
	string TranslateReceiptTypeToTitle(ReceiptType type)
	{
		switch(type)
		{
		case ReceiptType.PURCHASE:
			return Localization.Localize("Great Purchase!", string.Empty);
		case ReceiptType.AWARD:
		case ReceiptType.GIFT:
			return App.Config.gameName + Localization.Localize("has_given_you_lower", "\nHas Given You");
		}
		
		return Localization.Localize("Great Purchase!", string.Empty);
	}

	private void onCollectButtonClicked(GameObject sender)
	{
		NGUITools.SetActive(this.gameObject, false);
		// Releases the held stat value before the notification below refreshes player stats.
		MonoSingleton<StatViewDisplay>.Instance.HoldDisplayValue(false);

		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}
	#endregion
}
