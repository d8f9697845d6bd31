/*
 * Window variant of NiceWidget that builds its own background and an inset trough. Start resets
 * the trough borders to 50/10/10/10 and creates any missing trough border and darkener sprites. It
 * then runs the base Start, whose OnSizeChange call reaches this class's override to place both
 * troughs inside the background. Theming applies style to the background and label, and a dimmed
 * WindowBackground tint to the darkener.
 */
using UnityEngine;

/// An attempt to make beautiful blocks.
[ExecuteInEditMode]
[RequireComponent(typeof(BoxCollider))]
public class NiceWindow : NiceWidget
{
	[HeaderTitle("NICE", "WINDOW")]
	[SerializeField]private string header;
	
	UISprite _background = null;
	
	public UISprite troughBorder = null;
	public UISprite troughDarkener = null;
	
	public GameColorTheme.GameColorThemeSettings style = GameColorTheme.GameColorThemeSettings.Window; // Any window style in the new GameColorTheme system
	[Tooltip( "Use an additional sprites to create an inset through area" )]public bool useTrough = true;

	public NiceWidget.BorderSettings troughBorderSettings = new NiceWidget.BorderSettings();

	override public UISprite background{
		get{
			// On first access this creates a new 500×400 child background at depth 3 rather than
			// looking among existing children.
			if (_background == null)
			{
				_background = GetBackground();
			}
			return _background;
		}
	}
	
	private ApplyGameColorTheme troughDarkenerApplyColorTheme
	{
		get
		{
			if(troughDarkener)
			{
				return troughDarkener.transform.GetOrAddComponent<ApplyGameColorTheme>();
			}
			return null;
		}
	}

	// Initialize
	new protected void Start()
	{
		troughBorderSettings.top = 50;
		troughBorderSettings.left = 10;
		troughBorderSettings.right = 10;
		troughBorderSettings.bottom = 10;
		
		CreateTroughs();

		base.Start();
	}
	
	public void CreateTroughs()
	{
		if (troughBorder == null)
		{
			// Depths 4 and 5 put the trough border and darkener above the background, which is
			// created at depth 3.
			GameObject troughBorderGO = MakeDefaultSprite(4);
			
			troughBorderGO.name = "Background trough border";
			troughBorderGO.transform.localScale = new Vector3(490, 380, 1);
			
			troughBorder = troughBorderGO.GetComponent<UISprite>();
			troughBorder.spriteName = "box_trough03";
			troughBorder.fillCenter = false;
			
			if (troughBorder == null)
			{
				return;
			}
		}
		
		if (troughDarkener == null)
		{
			GameObject troughDarkenerGO = MakeDefaultSprite(5);
			
			troughDarkenerGO.name = "Background trough darkener";
			troughDarkenerGO.transform.localScale = new Vector3(490, 380, 1);
			
			troughDarkener = troughDarkenerGO.GetComponent<UISprite>();
			
			if (troughDarkener == null)
			{
				return;
			}
		}
	}
	
	override public void UpdateColorTheme()
	{
		UpdateColorTheme(style);

		if (troughDarkener && troughDarkenerApplyColorTheme)
		{
			// These settings and the 0.54 alpha are in place before ApplyColorScheme runs.
			troughDarkenerApplyColorTheme.setSprite = false;
			troughDarkenerApplyColorTheme.applyColor = GameColorTheme.GameColorThemeSettings.WindowBackground;
			troughDarkenerApplyColorTheme.colorMultiply = 0.6f;
			troughDarkenerApplyColorTheme.preserveAlpha = true;
			troughDarkener.color = new Color(1.0f, 1.0f, 1.0f, 0.54f);
			troughDarkenerApplyColorTheme.ApplyColorScheme();
		}
	}

	override public void OnSizeChange()
	{
		base.OnSizeChange();

		if (background)
		{
			// With the default borders the trough centre is ((-10+10)/2, (-50+10)/2) = (0, -20).
			// On a 500×400 background its size is 480×340.
			Vector3 troughPosition = new Vector3( (-troughBorderSettings.left + troughBorderSettings.right) / 2,  (-troughBorderSettings.top + troughBorderSettings.bottom) / 2  , troughBorder.transform.localPosition.z);
			Vector2 troughSize = new Vector3( background.transform.localScale.x - troughBorderSettings.left - troughBorderSettings.right, background.transform.localScale.y - troughBorderSettings.top - troughBorderSettings.bottom);
			
			// With useTrough off, the troughs keep their last placement and are not hidden.
			if (useTrough)
			{
				if (troughBorder)
				{
					troughBorder.transform.localPosition = troughPosition;
					troughBorder.transform.localScale = troughSize;
				}
				
				if (troughDarkener)
				{
					troughDarkener.transform.localPosition = troughPosition;
					// The darkener is 10 smaller on each axis, so 480×340 gives 470×330.
					troughDarkener.transform.localScale = new Vector3(troughSize.x - 10, troughSize.y - 10, 1);
				}
			}
		}
	}

	new public void SetColor(Color color)
	{
		base.SetColor(color);
	}
	
	private UISprite GetBackground()
	{
		GameObject window = MakeDefaultSprite(3);
		if (window == null)
		{
			return null;
		}
		
		window.transform.localScale = new Vector3(500, 400, 1);
		
		UISprite sprite = window.GetComponent<UISprite>();
		if (sprite == null)
		{
			return null;
		}
		
		return sprite;
	}
}
