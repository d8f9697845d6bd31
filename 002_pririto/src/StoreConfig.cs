using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Store setup asset held by App (App.StoreConfig). Its values ship in Resources/StoreConfig
/// (key=value lines, lists comma separated) and are read on first use.
/// </summary>
public class StoreConfig : ScriptableObject
{
	public const string SETTINGS_FILE = "StoreConfig";

	private Dictionary<string, string> settings;
	private string[] purchasePackages;
	private Consumable[] purchases;
	private GameCurrencyTheme currencyTheme;

	private Dictionary<string, string> Settings
	{
		get
		{
			if (settings == null) settings = ApplicationConfig.ReadSettings(SETTINGS_FILE);
			return settings;
		}
	}

	private string[] List(string key)
	{
		string value;
		if (!Settings.TryGetValue(key, out value)) return new string[0];
		List<string> items = new List<string>();
		foreach (string item in value.Split(','))
		{
			if (item.Trim().Length > 0) items.Add(item.Trim());
		}
		return items.ToArray();
	}

	/// <summary>
	/// Every store SKU the game sells; the billing inventory is queried for these.
	/// </summary>
	public string[] PurchasePackages
	{
		get
		{
			if (purchasePackages == null) purchasePackages = List("purchasePackages");
			return purchasePackages;
		}
	}

	/// <summary>
	/// The consumables the store shows a tab for, in tab order.
	/// </summary>
	public Consumable[] availablePurchases
	{
		get
		{
			if (purchases == null)
			{
				string[] names = List("availablePurchases");
				purchases = new Consumable[names.Length];
				for (int i = 0; i < names.Length; i++)
				{
					purchases[i] = (Consumable)Enum.Parse(typeof(Consumable), names[i]);
				}
			}
			return purchases;
		}
	}

	public bool awardsCoupons
	{
		get
		{
			string value;
			return Settings.TryGetValue("awardsCoupons", out value) && value == "true";
		}
	}

	/// <summary>
	/// The currency theme asset named by the "currencyTheme" setting; a plain theme when that
	/// asset cannot be loaded.
	/// </summary>
	public GameCurrencyTheme CurrencyTheme
	{
		get
		{
			if (currencyTheme == null)
			{
				string path;
				if (Settings.TryGetValue("currencyTheme", out path))
				{
					currencyTheme = Resources.Load(path, typeof(GameCurrencyTheme)) as GameCurrencyTheme;
				}
				if (currencyTheme == null)
				{
					currencyTheme = ScriptableObject.CreateInstance<GameCurrencyTheme>();
				}
				string type;
				if (Settings.TryGetValue("mainCurrencyType", out type))
				{
					currencyTheme.mainCurrencyType = (StoreCurrencySprites)Enum.Parse(typeof(StoreCurrencySprites), type);
				}
			}
			return currencyTheme;
		}
	}

	public StoreCurrencySprites mainCurrencyType
	{
		get { return CurrencyTheme.mainCurrencyType; }
	}
}
