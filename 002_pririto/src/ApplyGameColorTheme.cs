using UnityEngine;

/// <summary>
/// Runs in edit mode too, so themed colors show in the editor without entering play mode.
/// </summary>
[ExecuteInEditMode]
public class ApplyGameColorTheme : MonoBehaviour
{
	// DATA PROPERTIES	-------------------------------------------------------------------
	[Tooltip("Apply this color to widgets and text on this GameObject")]
	public GameColorTheme.GameColorThemeSettings applyColor;
	
	[Tooltip("Use the alpha that is already defined on the sprite or widget, ignore the alpha defined in the color theme")]
	public bool preserveAlpha;
	
	[Tooltip("Sets the sprite to the appropriate sprite (button, window) when possible")]
	public bool setSprite;
	
	private GameColorTheme currentScheme;
	
	[Tooltip("Multiply the color by this value, use this to get a brighter or darker shader of the color")]
	public float colorMultiply = 1f;
	
	/// <summary>
	/// Remembers the last sprite name set, so a repeated apply with the same name does not reassign
	/// the sprite.
	/// </summary>
	private string lastSpriteUsed = string.Empty;	// We don't save this to the actual asset, this is only for temporary internal use.
	
	public GameColorTheme CurrentScheme{
		get{
			// The getter always re-reads the static theme, overwriting any value given through the
			// setter.
			currentScheme = GameColorTheme.currentGameColorTheme;
			return currentScheme;
		}
		set{
			currentScheme = value;
		}
	}
	
	
	// ===============================================================================
	// METHODS
	// ===============================================================================

	void Awake()
	{
		// Apply the theme once during awake
		ApplyColorScheme();
	}
	
	public void ApplyColorScheme()
	{
		if (!this.enabled)
			return;
		
		if (CurrentScheme == null)
		{
			return;
		}
		
		// Skip if set to none
		if (applyColor == GameColorTheme.GameColorThemeSettings.None)
			return;
		
		// Let's make sure that we can apply a best guess for what type of widget we're looking at.
		// Start by checking for a UILabel
		UILabel label = gameObject.GetComponent<UILabel>();
		// A label takes text settings only and returns, so widget and button coloring is skipped
		// for it.
		if (label)
		{
			// Ok, found a UILabel, let's check the settings to see how we should apply this setting.
			GameColorTheme.TextColorSetting setting = currentScheme.GetTextColorSetting(applyColor);
			// Make sure we get a valid setting back
			if (setting != null)
			{
				// Apply various settings from the theme (if it was properly set)
				Color tempColor = setting.color;
				
				// Should we overwrite the alpha or use the one already defined in the label?
				if (preserveAlpha)
					tempColor = (new Color(tempColor.r * colorMultiply, tempColor.g * colorMultiply, tempColor.b * colorMultiply, label.alpha));
				else
					tempColor = new Color(tempColor.r * colorMultiply, tempColor.g * colorMultiply, tempColor.b * colorMultiply, tempColor.a);
				
				// The RGB was already multiplied above, so the color is applied as is.
				label.color = tempColor;
				label.effectColor = setting.effectColor * colorMultiply;
				label.effectDistance = setting.effectDistance;
				label.effectStyle = setting.effect;
			}
			return;
		}
		
		
		// We didn't find a UILabel, let's see if this is a UISprite we're working with
		UIWidget widget = gameObject.GetComponent<UIWidget>();
		if (widget)
		{
			// Found a UIWidget, apply whatever settings...
			Color c = currentScheme.GetColor(applyColor);
			
			// Do we want to use a custom alpha?
			if (preserveAlpha)
				c = new Color(c.r * colorMultiply, c.g * colorMultiply, c.b * colorMultiply, widget.alpha);
			else
				c = new Color(c.r * colorMultiply, c.g * colorMultiply, c.b * colorMultiply, c.a);
			
			widget.color = c;
			
			if (setSprite)
			{
				string spriteName = string.Empty;
				
				switch (applyColor){
					case GameColorTheme.GameColorThemeSettings.Button:
						spriteName = currentScheme.buttonSpriteName;
						break;
					case GameColorTheme.GameColorThemeSettings.ButtonBold:
						spriteName = currentScheme.buttonBoldSpriteName;
						break;
					case GameColorTheme.GameColorThemeSettings.Trough:
						spriteName = currentScheme.troughSpriteName;
						break;
					case GameColorTheme.GameColorThemeSettings.Window:
						spriteName = currentScheme.windowSpriteName;
						break;
					case GameColorTheme.GameColorThemeSettings.WindowBackground:
						spriteName = currentScheme.windowSpriteName;
						break;
					case GameColorTheme.GameColorThemeSettings.VIP:
						spriteName = currentScheme.buttonSpriteName;
						break;
					case GameColorTheme.GameColorThemeSettings.VIPBackground:
						spriteName = currentScheme.windowSpriteName;
						break;
					case GameColorTheme.GameColorThemeSettings.BevelOverlay:
						spriteName = currentScheme.bevelOverlaySprite;
						break;
				}

				// faster not to refetch the sprite ref if it's the same name
				if (spriteName != string.Empty && spriteName != lastSpriteUsed){
					// Exact type comparison, so subclasses of these sprite types do not get the
					// sprite swapped.
					if (widget.GetType() == typeof(UISprite)){
						UISprite ss = widget as UISprite;
						this.lastSpriteUsed = spriteName;
						ss.spriteName = spriteName;
		
					} else if (widget.GetType() == typeof(UISlicedSprite)){
						UISlicedSprite ss = widget as UISlicedSprite;
						this.lastSpriteUsed = spriteName;
						ss.spriteName = spriteName;
					} 
				}
			}
		}
		
		
		// Runs after the widget step, so an object with both a widget and a button gets both
		// colored.
		UIButton button = gameObject.GetComponent<UIButton>();

		if (button)
		{
			// Found a UIButton, apply whatever settings...
			Color c = currentScheme.GetColor(applyColor);
			
			// Do we want to use a custom alpha?
			if (preserveAlpha)
				c = new Color(c.r * colorMultiply, c.g * colorMultiply, c.b * colorMultiply, 1);
			else
				c = new Color(c.r * colorMultiply, c.g * colorMultiply, c.b * colorMultiply, c.a);
			
			// Disabled color is half the default and then multiplied again by colorMultiply; hover
			// and pressed are 1.25 and 1.5 times the default.
			Color disabledC = c * 0.5f;
			
			// Do we want to use a custom alpha?
			if (preserveAlpha)
				disabledC = new Color(disabledC.r * colorMultiply, disabledC.g * colorMultiply, disabledC.b * colorMultiply, 1);
			else
				disabledC = new Color(disabledC.r * colorMultiply, disabledC.g * colorMultiply, disabledC.b * colorMultiply, disabledC.a);
			
			button.defaultColor = c;
			button.disabledColor = disabledC;
			button.hover = (c * 1.25f);
			button.pressed = (c * 1.5f);
		}



	}
	
	public Color MultiplyColor(Color color, float multiplier){
		return new Color(color.r * multiplier, color.g * multiplier, color.b * multiplier, color.a);
	}
	
}
