using System;
using UnityEngine;

[Serializable]
public class GameCurrencyTheme : ScriptableObject
{
	/// <summary>
	/// Holds the currency artwork and number format used for the main currency.
	/// </summary>
	[Tooltip ("Plug the prefab you would like to see used by GeneralCoinStacks (coinFlat/creditFlat/etc)")]
	[SerializeField]										private UISprite currencyFlatPrefab;
	
	[SerializeField]										private Material currencyParticleMaterial2D;
	[SerializeField]										private Material currencyParticleMaterial3D;
	[SerializeField]										private Mesh currencyParticleMesh;
	
	[SerializeField]										private Texture2D[]	currencyTextures;

	[Header ("Currency:")]
	[SerializeField]										private string NumberFormat = "#,##0.00";
	public StoreCurrencySprites mainCurrencyType = StoreCurrencySprites.Coins;
			/// <summary>
			/// An empty pretty name is filled in from the enum name the first time it is read, so
			/// Coins shows as "Coins".
			/// </summary>
			public			string	MainCurrencyPrettyName
															{ get { if (string.IsNullOrEmpty(mainCurrencyPrettyName)) mainCurrencyPrettyName = mainCurrencyType.ToString(); return mainCurrencyPrettyName; } }

	[SerializeField]										private string mainCurrencyPrettyName = string.Empty;
	[SerializeField]										private Color currencyColor = Color.white;
	
	/// <summary>
	/// {0} is replaced with the scale; with the default and a scale of 2 this gives
	/// "sprite_store_credits_2_something".
	/// </summary>
	[SerializeField]										private string atlasSpriteNameFormat = "sprite_store_credits_{0}_something";

	
	public string GetNumberFormat()
	{
		return NumberFormat;
	}
	
	public UISprite GetCurrencyStackPrefab()
	{
		return currencyFlatPrefab;
	}
	
	public Material GetParticleMaterial2D()
	{
		return currencyParticleMaterial2D;
	}
	
	public Material GetParticleMaterial3D()
	{
		return currencyParticleMaterial3D;
	}
	
	public Mesh GetParticleMesh()
	{
		return currencyParticleMesh;
	}
	
	
	public Color GetCurrencyColor()
	{
		return currencyColor;
	}
	
	public Texture2D GetCurrencyTexture(int scale)
	{
		// An unassigned (null) array throws here instead of returning null.
		if (currencyTextures.Length < 1){
			return null;
		}
		
		// Scales outside the array are clamped: with three textures, scale 5 returns the third and
		// scale 0 returns the first.
		int scaleIndex = scale - 1; // Get the 1-3 based current scale to base index 0-2
		
		// If the evaluated scale is > than the length of the array, return the last element
		if (scaleIndex >= currencyTextures.Length)
			return currencyTextures[currencyTextures.Length - 1];
		
		// If the evaluated scale is < 0, return the first element
		else if (scaleIndex < 0)
			return currencyTextures[0];
		
		// The current scale is in range.
		else
			return currencyTextures[scaleIndex];
	}
	
	public string GetCurrencySpriteName(int scale)
	{
		return string.Format(atlasSpriteNameFormat, scale.ToString());	
	}

	/// <summary>
	/// Retrieves the name of the sprite that should be used for the main currency. Must be called after GameConfig loads
	/// </summary>
	/// <returns>The text name.</returns>
	public string GetCurrencySpriteSuffix()
	{
		// Reads the type from App.StoreConfig.CurrencyTheme, not from this instance's
		// mainCurrencyType.
		switch (App.StoreConfig.CurrencyTheme.mainCurrencyType)
        {
			case StoreCurrencySprites.Credits:
				return string.Empty;
			case StoreCurrencySprites.Coins:
				return "_gold";
			case StoreCurrencySprites.Chips:
				return "_chips";
			case StoreCurrencySprites.Cash:
				return "_cash";
			default:
				return string.Empty;
		}
	}
}
