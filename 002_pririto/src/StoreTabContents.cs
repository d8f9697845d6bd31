/*
 * Fills one tab's buttons with the display purchases StoreController returns for one consumable.
 * The last button always shows the last purchase, and with fewer purchases than buttons the
 * buttons from the last purchase's index up to the final one are deactivated.
 */
using UnityEngine;

public class StoreTabContents : MonoBehaviour 
{
	public StoreItemButton[] buttons;
	public Consumable tabType;

	public void Setup(string consumeableString)
	{
		// Enum.Parse throws when the string names no Consumable.
		Setup((Consumable)System.Enum.Parse(typeof(Consumable), consumeableString));
	}

	public void Setup(Consumable consumable)
	{
		tabType = consumable;

		// Some tabs ask for fewer purchases: 4 alternate credits, 3 keys, 5 powerups, otherwise
		// one per button.
		var purchases = MonoSingleton<StoreController>.Instance.GetDisplayPurchases(consumable, GetMaxButtonsByConsumable(consumable, buttons.Length), PackagePreference.LAST_PURCHASE);

		if(consumable == Consumable.credits && true)
		{
			if(StoreController.ShouldShowFreeItem)
			{
				// The free package replaces the last purchase, so it lands on the last button
				// below.
				purchases.RemoveAt(purchases.Count - 1);

				purchases.Add(MonoSingleton<StoreController>.Instance.GetFreeNewUserPackage());
			}
		}
		
		// Requires purchases.Count to be no more than buttons.Length.
		for(int i = 0; i < purchases.Count; ++i)
		{
			var purchaseInI = purchases[i];
			
			buttons[i].Setup(purchases[i]);
		}

		// Example with 6 buttons and 4 purchases: buttons 3 and 4 are deactivated and button 5
		// shows purchase 3, moving the last purchase onto the last button.
		if(purchases.Count < buttons.Length)
		{
			for(int i = 0; i < buttons.Length; ++i)
			{
				if(i >= purchases.Count-1 && i != buttons.Length-1)
				{
					NGUITools.SetActive(buttons[i].gameObject, false);
				}
			}
		}
		
		// Requires at least one purchase.
		buttons[buttons.Length-1].Setup(purchases[purchases.Count-1]);
	}

	private int GetMaxButtonsByConsumable(Consumable consumableType, int maxButtons)
	{
		switch(consumableType) 
		{
		case Consumable.alternate_credits:
			return 4;
		case Consumable.keys:
			return 3;
		case Consumable.powerups:
			return 5;
		default:
			return maxButtons;
		}
	}

	// Workaround to make sure views get changed when this gameObject gets enabled.
	void OnEnable()
	{
		MonoSingleton<BingoStoreAppendage>.Instance.TabContentsChanged(this.tabType);
	}

	public void Refresh()
	{
		// Queries purchases again for the stored tabType.
		Setup(tabType);
	}
}
