/*
 * Button widget that takes its colours from a style-based theme or from an explicit colour. The
 * background sprite is the UIButton's tween target, created on first access if missing. SetColor
 * overrides the theme by switching the style to None and setting the button's normal, disabled and
 * hover colours.
 */
using UnityEngine;

[RequireComponent (typeof (UIButton))]
[ExecuteInEditMode]

[RequireComponent (typeof (UIButtonScale))]
[RequireComponent (typeof (UIButtonSound))]
[RequireComponent (typeof (BoxCollider))]

public class NiceButton : NiceWidget
{
    public enum ButtonStyle
    {
        None,
        Normal,
        Bold,
        Subtle
    }
    
	[HeaderTitle("NICE", "BUTTON")] // Adds a header in the inspector
	[SerializeField] private string header;
		
	
	public ButtonStyle buttonStyle = ButtonStyle.Normal;
	
	private UISprite _background;
	private UIButton _button;
	
	public override UISprite background
	{
		get
		{
			// The background is looked up lazily and cached. The first access may create the
			// sprite through GetBackground.
			if (_background == null)
			{
				_background = GetBackground();
			}
			return _background;
		}
	}
	
	public UIButton button
	{
		get
		{ 
			if (!_button)
			{
				_button = GetComponent<UIButton>();
			}
			return _button;
		}
	}
	
	protected void Start()
	{
		base.Start();
	}
	
	public override void UpdateColorTheme()
	{
		GameColorTheme.GameColorThemeSettings settings = GameColorTheme.GameColorThemeSettings.None;
		
		// Subtle maps to the Window theme setting. None and any unlisted style stay at
		// GameColorThemeSettings.None.
		switch (buttonStyle)
		{
			case ButtonStyle.Normal:
				settings = GameColorTheme.GameColorThemeSettings.Button;
				break;
			case ButtonStyle.Bold:
				settings = GameColorTheme.GameColorThemeSettings.ButtonBold;
				break;
			case ButtonStyle.Subtle:
				settings = GameColorTheme.GameColorThemeSettings.Window;
				break;
		}
		
		UpdateColorTheme(settings);
	}

	public override void OnSizeChange()
	{ 
		base.OnSizeChange();
	}
	
	public void SetColor(float multValue)
	{
		// Scales only RGB and keeps alpha. For example, 0.5 applied to (0.8, 0.6, 0.4, 1) gives
		// (0.4, 0.3, 0.2, 1).
		SetColor(new Color(background.color.r * multValue, background.color.g * multValue, background.color.b * multValue, background.color.a));
	}
	
	public void SetColor(Color color)
    {
		// Setting the style to None keeps later UpdateColorTheme calls from mapping this button to
		// a theme setting.
		buttonStyle = ButtonStyle.None;
		
        button.defaultColor = color;
        // Unity's Color times a float scales alpha as well, so the disabled colour is 80% opaque
        // when the input is fully opaque.
        button.disabledColor = color * 0.8f;
        button.hover = color * 1.2f;
        
        base.SetColor(color);
    }
	
	private UISprite GetBackground()
	{
		if(button != null && button.tweenTarget == null)
		{
		}
		
		if (button.tweenTarget == null)
		{
			// With no tween target, a default sprite is made and becomes the target, so the lookup
			// below has an object to read.
			button.tweenTarget = MakeDefaultSprite(10);
			
			if (button.tweenTarget == null)
			{
			}
		}
		
		return button.tweenTarget.GetComponent<UISprite>();
	}
}
