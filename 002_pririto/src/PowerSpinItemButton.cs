/*
 * A single power-up button. Setup uses the quantity to decide whether the button sells a package
 * or is used for free, and PowerSpinActivateChoice reads purchaseNeeded and packageID when it is
 * clicked.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(UIButton))]
public class PowerSpinItemButton : MonoBehaviour
{
	[HideInInspector]
	public string powerUpString;
	[HideInInspector]
	public string packageID;
	
	public UILabel titleLabel;
	
	public UISprite icon;
	public UILabel priceLabel;
	
	public ParticleSystem particleEffect;

	public Transform priceRoot;

	[HideInInspector]
	public bool purchaseNeeded;

    [NonSerialized]
	public UIButtonLog button;
	
	public void Awake()
	{
		button = gameObject.GetComponent(typeof(UIButtonLog)) as UIButtonLog;
	}
	
	public void Update()
	{}
	
	public void SetButtonTitle(string title)
	{
		titleLabel.text = title;
	}
	
	/// <summary>
	/// A quantity of 0 or less means a purchase, and a price of 1.5 shows as $1.50. Otherwise the
	/// label shows the localized free text, plus the quantity in brackets unless the price is
	/// exactly 0.
	/// </summary>
	public void Setup(int quantity, float price)
	{
		if (quantity <= 0)
		{
			if (priceRoot != null)
			{
				NGUITools.SetActive(priceRoot.gameObject, true);
			}
			
			purchaseNeeded = true;

			priceLabel.text = "$" + price.ToString("0.00");
			
		}
		else
		{
			if (priceRoot != null)
			{
				NGUITools.SetActive(priceRoot.gameObject, true);
			}
			purchaseNeeded = false;
			
			if (price == 0f)
			{
				priceLabel.text = Localization.Localize("free!");
			}
			else
			{
				// free (#)
				priceLabel.text = Localization.Localize("free!") + " (" + quantity + ")";
			}
		}
	}
	
	public void OnClick()
	{
		// Particles play only on free use, never on a button that opens a purchase.
		if (particleEffect && !purchaseNeeded)
		{
			particleEffect.Play();
		}
	}
}
