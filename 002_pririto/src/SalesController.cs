using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using pririto.storage;

/// <summary>
/// Picks the sale offered to the player (a bundle or a timed perk), keeps it for its duration
/// in PlayerPrefs and shows it in the LTO windows. When it runs out a new one is chosen. The
/// hacked* fields are debug-panel switches: one-minute sales and stepping through every type.
/// </summary>
public class SalesController : MonoSingleton<SalesController>
{
	const string PREFS_KEY = "current_sale";
	const string LTO_WINDOWS_PREFAB = "MonolithWindows/LTOSaleWindowsManager";
	const int SALE_MINUTES = 24 * 60;

	// Bundle price points, lowest first.
	public static float[] EPIC_SALE_pricePoints = { 4.99f, 9.99f, 19.99f, 49.99f, 99.99f };

	// The timed perks (SaleType values) this game offers.
	public static int[] GameTimeSales = {
		(int)SaleType.TimedSale1_extraBalls,
		(int)SaleType.TimedSale2_2xXP,
		(int)SaleType.TimedSale3_UnlockRooms,
		(int)SaleType.TimedSale4_OpenChest,
		(int)SaleType.TimedSale5_3xFreeDaubs,
		(int)SaleType.TimedSale6_2xCollectionChance,
		(int)SaleType.TimedSale7_2xCollectionReward
	};

	public bool hackedTime;
	public bool hackedProgression;
	public int hackedSale;

	Sale currentSale;
	Sale purchaseIntentSale;

	/// <summary>The sale last shown to the player, which a purchase is made for.</summary>
	public Sale PurchaseIntentSale
	{
		get { return purchaseIntentSale; }
	}

	/// <summary>The highest price point the player has paid (or fallback for non-payers).</summary>
	public static float ChoosePriceForTimedSale(float fallback)
	{
		float max = App.Player != null ? App.Player.MaxPurchasePrice : 0f;
		if (max <= 0f)
			return fallback;
		float price = EPIC_SALE_pricePoints[0];
		foreach (float p in EPIC_SALE_pricePoints)
		{
			if (p <= max)
				price = p;
		}
		return price;
	}

	// The credits package sold at this price (packageIndex indexes the credits packages).
	static int creditsPackageIndex(float price)
	{
		List<JsonDictionary> packages = PackagesManager.GetPackagesByType(PackagesManager.CREDITS);
		for (int i = 0; i < packages.Count; i++)
		{
			if (Mathf.Approximately(packages[i].getFloat(PackagesManager.PRICE, 0f), price))
				return i;
		}
		return 0;
	}

	/// <summary>Store id of the credits package a sale is sold as.</summary>
	public static string GetPurchaseIdBySale(Sale sale)
	{
		return PackagesManager.GetPackageByIndex(PackagesManager.CREDITS, sale.packageIndex).getString("id", string.Empty);
	}

	public bool checkLTOAssetsDownloaded()
	{
		return Resources.Load(LTO_WINDOWS_PREFAB) != null;
	}

	public Sale GetCurrentSale()
	{
		if (currentSale == null)
			currentSale = loadSale();
		if (currentSale == null || !currentSale.Valid)
			currentSale = createSale(chooseSaleType(), 0);
		return currentSale;
	}

	public void SaveCurrentSale()
	{
		if (currentSale == null)
			PlayerPrefs.DeleteKey(PREFS_KEY);
		else
			PlayerPrefs.SetString(PREFS_KEY, currentSale.Encode());
		PlayerPrefs.Save();
	}

	/// <summary>Drops the current sale; the next one is chosen when it is asked for.</summary>
	public void Reset()
	{
		currentSale = null;
		PlayerPrefs.DeleteKey(PREFS_KEY);
	}

	/// <summary>Ends the current sale and starts the next one.</summary>
	public void SaleExpired()
	{
		Reset();
		GetCurrentSale();
		NotificationCenter.DefaultCenter.PostNotification(this, "OnNewSale");
	}

	/// <summary>Makes a sale of this type the current one (minutes 0: the usual length) and shows it.</summary>
	public void SetSaleAndShow(SaleType type, int priority, int minutes)
	{
		currentSale = createSale(type, minutes);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnNewSale");
		ShowCurrentSale(priority);
	}

	public void ShowCurrentSale(int priority)
	{
		Sale sale = GetCurrentSale();
		purchaseIntentSale = sale;
		LTOSaleWindowsManager windows = ConnectionlessPopupManager.GetWindow<LTOSaleWindowsManager>();
		if (windows != null)
			windows.ShowWindow(sale, priority);
	}

	Sale loadSale()
	{
		string json = PlayerPrefs.GetString(PREFS_KEY, string.Empty);
		if (string.IsNullOrEmpty(json))
			return null;
		Sale sale = new Sale();
		sale.Decode(Json.Deserialize(json) as Dictionary<string, object>);
		return sale;
	}

	// In progression mode each new sale is the next type in turn; otherwise a bundle or one of
	// the perks the player does not have running.
	SaleType chooseSaleType()
	{
		List<SaleType> types = new List<SaleType>();
		types.Add(SaleType.normal_sale);
		if (hackedProgression)
		{
			foreach (int t in GameTimeSales)
				types.Add((SaleType)t);
			return types[hackedSale++ % types.Count];
		}
		if (TimedSalesHandler.Instance != null)
			types.AddRange(TimedSalesHandler.Instance.GetAllNonActiveAvailableSales(GameTimeSales));
		return types[RandomSet.singleInRange(0, types.Count - 1)];
	}

	Sale createSale(SaleType type, int minutes)
	{
		Sale sale = new Sale();
		sale.saleType = type;
		sale.startDate = DateTime.UtcNow;
		sale.durationInMinutes = hackedTime ? 1 : (minutes > 0 ? minutes : SALE_MINUTES);
		sale.pricePoint = ChoosePriceForTimedSale(EPIC_SALE_pricePoints[1]);
		sale.packageIndex = creditsPackageIndex(sale.pricePoint);
		currentSale = sale;
		SaveCurrentSale();
		return sale;
	}
}
