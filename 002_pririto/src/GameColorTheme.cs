/*
 * Holds one game's UI theme as a ScriptableObject asset: tint colors, sprite names, label styles
 * and overlay borders, chosen by the GameColorThemeSettings enum. A single instance is cached in a
 * static field and loaded from Resources on first use, using the game name from App.Config.
 * ApplyGameColorTheme reads the cached theme. It looks up its own enum value through GetColor or
 * GetTextColorSetting and the sprite-name fields, then scales the result by its multiplier.
 */
using System;
using UnityEngine;

[Serializable]
public class GameColorTheme : ScriptableObject {
	
	/// <summary>
	/// Unity stores enum fields by their integer value, so inserting or reordering members here
	/// changes which entry saved components and assets select. None means no theme is applied.
	/// </summary>
	public enum GameColorThemeSettings
	{
		None,
		Button,
		ButtonBold,
		Trough,
		Window,
		WindowBackground,
		VIP,
		VIPBackground,
		VIPWindow,
		VIPLight,
		BevelOverlay,
		GradientOverlay,
		SpecialOverlay,
		PlayerExprienceBar,
		SpinButton,
	}
	
	/// <summary>
	/// Style that ApplyGameColorTheme copies onto a UILabel: color, effectColor, effectDistance and
	/// effect. By default the effect color is dark gray at quarter alpha and the effect offset is
	/// one unit on each axis.
	/// </summary>
	[Serializable]
	public class TextColorSetting {
		public UILabel.Effect effect = UILabel.Effect.None;
		public Color color = Color.white;
		public Color effectColor = new Color(0.25f, 0.25f, 0.25f, 0.25f);
		public Vector2 effectDistance = new Vector2(1,1);
	}
	
	/// <summary>
	/// Per-edge inset for overlays, in pixels, two on each side by default.
	/// </summary>
	[Serializable]
	public class BorderSettings {
		[Tooltip("Number of pixels to offset from top")]
		public int top = 2;
		[Tooltip("Number of pixels to offset from bottom")]
		public int bottom = 2;
		[Tooltip("Number of pixels to offset from left")]
		public int left = 2;
		[Tooltip("Number of pixels to offset from right")]
		public int right = 2;
	}
	
	
	// CURRENTSCHEME PROPERTY
	// Keep a hang on to the current scheme so we don't have to keep looking for it
	// (this is pretty costly).
	[System.NonSerialized]
	private static GameColorTheme _currentGameColorTheme;
	public static GameColorTheme currentGameColorTheme{
		get{
			// Unity's overloaded == also treats a destroyed asset as null, so a destroyed theme is
			// reloaded. If Resources.Load finds nothing the field stays null, and every later
			// access tries the load again.
			if(_currentGameColorTheme == null){
				// App.Config must already hold the game path name when this first runs.
				_currentGameColorTheme = LoadGameColorTheme(App.Config.gamePathName);
			}
			return _currentGameColorTheme;
		}
	}
	
	
	// COLORS ---------------------------
	
	// Note: Use "None" to specify a sprite that can use any color. If you look at the
	// ApplyGameColorTheme script's edit mode, it's decribed as "Don't apply game theme"
	
	public Color Button = new Color(0.04f, 1.0f, 0.58f);
	/// <summary>
	/// ApplyGameColorTheme uses these names as given when setSprite is on. An empty name leaves the
	/// widget's current sprite unchanged.
	/// </summary>
	public string buttonSpriteName = "box_fill";
	
	public Color ButtonBold = new Color(0.0f, 1.0f, 1.0f);
	public string buttonBoldSpriteName = "button_white01";

	public Color Trough = Color.white;
	public string troughSpriteName = "box_trough";
	
	public Color Window = new Color(0.0f, 0.13f, 0.16f);
	public string windowSpriteName = "box_button";
	
	public Color WindowBackground = new Color(0.0f, 0.0f, 0.0f, 0.5f);
	public string windowBackgroundSpriteName = "box_button";
	
    public Color VIP = new Color(0.46f, 0.149f, 0.717f, 1.0f);
    public Color VIPBackground = new Color(0.46f, 0.149f, 0.717f, 1.0f);
    public Color VIPWindow = new Color(0.46f, 0.149f, 0.717f, 1.0f);
    public Color VIPLight = new Color(0.46f, 0.149f, 0.717f, 1.0f);

	public Color BevelOverlay = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	public string bevelOverlaySprite = "button_white03_overlay";

	public Color PlayerXPFill = new Color(0.0f, 1.0f, 0.56f);
	
	[Header("Scratch card:")]
	public Texture ScratchCardTexture;
	public Texture ScratchLayerTexture;
	
	public TextColorSetting ButtonText;
	public TextColorSetting ButtonBoldText;
	public TextColorSetting TroughText;
	public TextColorSetting WindowText;
	
	
	public BorderSettings overlayBorder;
	
	
	/// <summary>
	/// Retrieve a color setting from the color theme
	/// </summary>
	public Color GetColor(GameColorThemeSettings colorSetting)
	{
		// Members with no case here (None, GradientOverlay, SpecialOverlay, PlayerExprienceBar,
		// SpinButton) fall to the default and give opaque white. PlayerXPFill is not returned by
		// any case.
		switch (colorSetting){
			case GameColorThemeSettings.Button:
				return Button;
			case GameColorThemeSettings.ButtonBold:
				return ButtonBold;
			case GameColorThemeSettings.Trough:
				return Trough;
			case GameColorThemeSettings.Window:
				return Window;
			case GameColorThemeSettings.WindowBackground:
				return WindowBackground;
			case GameColorThemeSettings.VIP:
				return VIP;
			case GameColorThemeSettings.VIPBackground:
				return VIPBackground;
			case GameColorThemeSettings.VIPWindow:
				return VIPWindow;
			case GameColorThemeSettings.VIPLight:
				return VIPLight;
			case GameColorThemeSettings.BevelOverlay:
				return BevelOverlay;
			default:
				return Color.white;
		}
	}
	
	public Color GetTextEffectColor(GameColorThemeSettings colorSetting, bool getEffectColor = false)
	{	
		// The flag picks effectColor over color. Window, WindowBackground, VIP and VIPBackground
		// all share WindowText; any other member gives white.
		switch (colorSetting){
			case GameColorThemeSettings.Button:
				return getEffectColor ? ButtonText.effectColor : ButtonText.color;
			case GameColorThemeSettings.ButtonBold:
				return getEffectColor ? ButtonBoldText.effectColor : ButtonBoldText.color;
			case GameColorThemeSettings.Trough:
				return getEffectColor ? TroughText.effectColor : TroughText.color;
			case GameColorThemeSettings.Window:
				return getEffectColor ? WindowText.effectColor : WindowText.color;
			case GameColorThemeSettings.WindowBackground:
				return getEffectColor ? WindowText.effectColor : WindowText.color;
			case GameColorThemeSettings.VIP:
				return getEffectColor ? WindowText.effectColor : WindowText.color;
			case GameColorThemeSettings.VIPBackground:
				return getEffectColor ? WindowText.effectColor : WindowText.color;
			default:
				return Color.white;
		}
	}
	
	public TextColorSetting GetTextColorSetting(GameColorThemeSettings colorSetting)
	{	
		// Every member without its own text style, including None, resolves to WindowText, so this
		// returns whatever the WindowText field holds.
		switch (colorSetting){
			case GameColorThemeSettings.Button:
				return ButtonText;
			case GameColorThemeSettings.ButtonBold:
				return ButtonBoldText;
			case GameColorThemeSettings.Trough:
				return TroughText;
			case GameColorThemeSettings.Window:
				return WindowText;
			case GameColorThemeSettings.WindowBackground:
				return WindowText;
			case GameColorThemeSettings.VIP:
				return WindowText;
			case GameColorThemeSettings.VIPBackground:
				return WindowText;
			default:
				return WindowText;
		}
	}
	
	/// <summary>
	/// Loads the game color theme for the specified game name.
	/// </summary>
	/// <returns>The game color theme.</returns>
	/// <param name="gameName">Game name.</param>
	public static GameColorTheme LoadGameColorTheme(string gameName)
	{
		// For a game name "demo" this loads "game/demo/ColorScheme_demo" from a Resources folder.
		// It also overwrites the static cache, so a direct call replaces the current theme.
		_currentGameColorTheme = (GameColorTheme)Resources.Load("game/" + gameName + "/ColorScheme_"+ gameName, typeof(GameColorTheme));
		
		return _currentGameColorTheme;
	}
	
	/// <summary>
	/// Retrieves the name of the sprite that should be used for the main currency. Must be called after GameConfig loads
	/// </summary>
	/// <returns>The text name.</returns>
	public static string GetCurrencySpriteSuffix()
	{
        // The returned suffix is appended to sprite names: Coins gives "_gold". Credits and any
        // unlisted type give an empty suffix, which leaves the base name unchanged.
        switch (App.StoreConfig.mainCurrencyType)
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
