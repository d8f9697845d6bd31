/*
 * Upsell strip that fills a UIGrid with a fixed number of store buttons for one consumable and
 * refills them from StoreController each time it is enabled. Buttons are instantiated once from
 * the prefab, and their clicks raise PurchaseClicked; a window marked independent also hides
 * itself afterwards.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class ScaledUpsell : MonoBehaviour
{
	#region Public Serialized Fields

	[SerializeField]
	private StoreItemButton buttonPrefab;

	[SerializeField]
	private UIGrid displayNode;

	[SerializeField]
	private Consumable consumableType;

	[SerializeField]
	private int numberOfButtonsToDisplay = 3;

	[SerializeField]
	private PackagePreference upsellTargetPreference;

	[SerializeField]
	private bool isIndependentWindow;

	[SerializeField]
	List<StoreItemButton> actualButtons = new List<StoreItemButton>();

	[SerializeField]
	PackageOrder OrderButtonsBy = PackageOrder.PRICE;
	#endregion

	#region Events
	public event EventHandler PurchaseClicked;
	#endregion

	#region MonoBehaviour Implementation
	void OnEnable()
	{
		// Buttons are created only on an enable that finds the list empty; later enables reuse
		// them, so raising numberOfButtonsToDisplay afterwards adds no buttons.
		if(actualButtons.Count <= 0)
		{
			CreateButtons();
		}

		PopulateButtons();
	}
	#endregion

	#region Private Impl
	private void CreateButtons()
	{
		for(int i = 0; i < numberOfButtonsToDisplay; ++i)
		{
			GameObject instantiate = NGUITools.AddChild(displayNode.gameObject, buttonPrefab.gameObject, false);
			actualButtons.Add(instantiate.GetComponent<StoreItemButton>());
			UIEventListener.Get (instantiate).onClick += new UIEventListener.VoidDelegate (StoreItemButtonClicked);
		}

		displayNode.Reposition(false);
	}

	private void PopulateButtons()
	{
		var purchases = MonoSingleton<StoreController>.Instance.GetDisplayPurchases(consumableType, numberOfButtonsToDisplay, upsellTargetPreference);

		if(OrderButtonsBy == PackageOrder.PRICE)
		{
			// Sorts cheapest first by SalePrice; any other order keeps the controller's order.
			purchases = purchases.OrderBy(p => p.SalePrice).ToList();
		}

		// Both lists are indexed up to numberOfButtonsToDisplay, so the controller must return at
		// least that many purchases and the button list must hold that many entries.
		for(int i = 0; i < numberOfButtonsToDisplay; ++i)
		{
			actualButtons[i].Setup(purchases[i]);
		}
	}

	private void StoreItemButtonClicked(GameObject sender)
	{
		RaisePurchaseClicked();

		// An independent window closes itself when a package is picked.
		if(isIndependentWindow)
		{
			NGUITools.SetActive(this.gameObject, false);
		}
	}

	private void RaisePurchaseClicked()
	{
		// Copying the delegate to a local before the null check keeps a handler removed in between
		// from causing a call on null.
		EventHandler handler = this.PurchaseClicked;

		if(handler != null)
			handler(this, EventArgs.Empty);
	}
	#endregion
}
