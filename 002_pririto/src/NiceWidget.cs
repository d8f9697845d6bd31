/*
 * Base component for framed NGUI blocks sized by the size vector, and it also runs in edit mode. A
 * subclass supplies the background sprite. Start copies the background's scale into size, then
 * OnSizeChange centres and scales the background, stretches an optional bevel overlay over it, and
 * sizes the box collider. Theming goes through ApplyGameColorTheme components that are added on
 * demand, and the overlay and label are created as children when they are not found.
 */
using UnityEngine;

/// An attempt to make beautiful blocks.
[ExecuteInEditMode]
public class NiceWidget : MonoBehaviour
{
	[HeaderTitle("NICE", "WIDGET")]
	[SerializeField]private string header2;
	
	BoxCollider _boxCollider = null;
	UISprite _overlay = null;
	UIStretch overlayStretch = null;
	public UILabel label = null;
	UILabel _label = null;

	[SerializeField][HideInInspector] public bool initializedInEditor = false;
	
	[SerializeField]public Vector2 size = Vector2.zero; // size the widget should be, overriding the existing scale in NGUI
	[Tooltip( "Use an additional sprite to create an uncolorized beveled look" )]public bool useBevelOverlay = true;
	
	/// <summary>
	/// Returns null here; subclasses override it to supply the sprite that the widget sizes and
	/// themes.
	/// </summary>
	[HideInInspector]virtual public UISprite background{
		get{
			return null;
		}
	}

	public ApplyGameColorTheme backgroundApplyColorTheme
	{
		get
		{
			if(background)
			{
				// Reading this property adds an ApplyGameColorTheme to the background if it has
				// none.
				return background.transform.GetOrAddComponent<ApplyGameColorTheme>();
			}
			return null;
		}
	}
	
	public BoxCollider boxCollider
	{
		get
		{
			if(!_boxCollider)
			{
				_boxCollider = this.GetComponent<BoxCollider>();
			}
			return _boxCollider;
		}
	}
	
	[SerializeField][HideInInspector]public UISprite overlay
	{
		get
		{
			// Built lazily by GetOverlay, which may create a child object. It stays null, and is
			// retried on the next access, while useBevelOverlay is off or there is no background.
			if (_overlay == null)
			{
				_overlay = GetOverlay();
			}
			return _overlay;
		}
	}
	public ApplyGameColorTheme labelApplyColorTheme
	{
		get
		{
			if(label)
			{
				return label.transform.GetOrAddComponent<ApplyGameColorTheme>();
			}
			return null;
		}
	}

	protected void Start()
	{
		// The inspector value is replaced by the background's current scale, so the scale in the
		// scene wins at startup.
		if (size != new Vector2(background.transform.localScale.x, background.transform.localScale.y))
		{
			size = background.transform.localScale;
		}
		
		OnSizeChange();

		// Theming is skipped when a bevel overlay is wanted but could not be made.
		if (useBevelOverlay && overlay == null)
			return;

		UpdateColorTheme();
	}
	
	virtual public void OnSizeChange()
	{
		UpdateBackground();
		UpdateOverlay();

		UpdateCollider();
	}
	
	protected void UpdateColorTheme(GameColorTheme.GameColorThemeSettings theme)
	{
		if (backgroundApplyColorTheme)
		{
			backgroundApplyColorTheme.applyColor = theme;
			backgroundApplyColorTheme.ApplyColorScheme();
		}
		if (labelApplyColorTheme)
		{
			labelApplyColorTheme.applyColor = theme;
			labelApplyColorTheme.ApplyColorScheme();
		}
	}
	
	public void UpdateBackground()
	{
		if (background)
		{
			background.transform.localPosition = new Vector3(0, 0, background.transform.localPosition.z);
			// Size is applied as localScale, so a size of (500, 400) becomes the background's x
			// and y scale.
			background.transform.localScale = size;
		}
	}
	
	public void UpdateOverlay()
	{
		if (overlay)
		{
			NGUITools.SetActive(overlay.gameObject, useBevelOverlay);

			if (!useBevelOverlay)
				return;

			// The stretch is set up once, bound to the background on both axes; later calls only
			// refresh its offsets.
			if (overlayStretch == null)
			{
				overlayStretch = overlay.transform.GetOrAddComponent<UIStretch>();
				overlayStretch.widgetContainer = background;
				overlayStretch.style = UIStretch.Style.Both;
			}

			// Each offset is the negated theme border, so a top border of 4 gives -4.
			overlayStretch.pixelOffsets.top = -GameColorTheme.currentGameColorTheme.overlayBorder.top;
			overlayStretch.pixelOffsets.bottom = -GameColorTheme.currentGameColorTheme.overlayBorder.bottom;
			overlayStretch.pixelOffsets.left = -GameColorTheme.currentGameColorTheme.overlayBorder.left;
			overlayStretch.pixelOffsets.right = -GameColorTheme.currentGameColorTheme.overlayBorder.right;
			
		}
	}
	
	protected void UpdateCollider()
	{
		boxCollider.center = new Vector3(0, 0, boxCollider.center.z);
		// The collider is 4 units larger than size on each axis, so 500×400 gives 504×404, and its
		// z size is kept.
		boxCollider.size = new Vector3(size.x + 4, size.y + 4, boxCollider.size.z);
	}
	
	protected void SetupColorTheme()
	{
	}

	virtual public void UpdateColorTheme()
	{
	}
	
	/// <summary>
	/// Reuses a direct child named Overlay or creates one, themed as BevelOverlay. Either way the
	/// sprite ends up sliced, hollow, on the background's atlas, and two depths above the
	/// background.
	/// </summary>
	protected UISprite GetOverlay()
	{
		if (!useBevelOverlay)
			return null;
		
		if (!background)
			return null;

		UISprite sprite = null;

		Transform trans = transform.FindChild("Overlay");

		if (trans != null)
		{
			sprite = trans.GetComponent<UISprite>();
			
			ApplyGameColorTheme applyColor = trans.GetOrAddComponent<ApplyGameColorTheme>();
			
			applyColor.applyColor = GameColorTheme.GameColorThemeSettings.BevelOverlay;
			applyColor.setSprite = true;
			applyColor.ApplyColorScheme();
		}
		
		// If the widget didn't have an overlay setup, add one
		if (sprite == null)
		{
			// An Overlay child without a UISprite also reaches this point, so a second child named
			// Overlay is added.
			GameObject go = NGUITools.AddChild(this.gameObject);
			go.name = "Overlay";
			trans = go.transform;
			sprite = go.AddComponent<UISprite>();
	
			ApplyGameColorTheme applyTheme = trans.GetOrAddComponent<ApplyGameColorTheme>();

			applyTheme.setSprite = true;
			applyTheme.applyColor = GameColorTheme.GameColorThemeSettings.BevelOverlay;
			applyTheme.ApplyColorScheme();
		}

		// If we still didn't make it, bail
		if (sprite == null)
		{
			return null;
		}

		sprite.type = UISprite.Type.Sliced;
		sprite.fillCenter = false;
		sprite.atlas = background.atlas;
		sprite.depth = background.depth + 2;

		return sprite;
	}

	#region Utilities

	/// <summary>
	/// Instantiates the DefaultBackgroundSprite prefab from Resources as a child and keeps the
	/// prefab's scale.
	/// </summary>
	protected GameObject MakeDefaultSprite(int defaultDepth = 10)
	{
		GameObject go = Resources.Load("prefabs/DefaultBackgroundSprite") as GameObject;
		GameObject window = NGUITools.AddChild(this.gameObject, go, false);
		
		window.GetComponent<UISprite>().depth = defaultDepth;
		
		window.transform.localScale = go.transform.localScale;
		
		window.name = "Background";
		
		return window;
	}
	
	protected void SetColor(Color color)
	{
		// The theme is set to None and applied before the colour is assigned, so the explicit
		// colour is written last.
		backgroundApplyColorTheme.applyColor = GameColorTheme.GameColorThemeSettings.None;
		backgroundApplyColorTheme.ApplyColorScheme();
		background.color = color;
	}
	
	private UILabel FindLabel()
	{
		UILabel foundLabel = this.GetComponentInChildren<UILabel>();
		
		return foundLabel;
	}

	public UILabel CreateLabel(string labelText = "Button")
	{
		UILabel newLabel = FindLabel();
		if (newLabel == null)
		{
			GameObject go = Resources.Load("prefabs/DefaultLabel") as GameObject;
			GameObject labelGO = NGUITools.AddChild(this.gameObject, go, false);
			labelGO.transform.localScale = go.transform.localScale;
			
			newLabel = labelGO.GetComponent<UILabel>();
		}
		newLabel.name = "Label";
		newLabel.text = labelText;
		// Shifts z by -10 on every call, so calling this again on the same label moves it further.
		newLabel.transform.localPosition = new Vector3(newLabel.transform.localPosition.x, newLabel.transform.localPosition.y, newLabel.transform.localPosition.z - 10);
		
		return newLabel;
	}

	#endregion

	/// <summary>
	/// Pixel insets for each side; NiceWindow uses them to place its trough inside the background.
	/// </summary>
	[System.Serializable]
	public class BorderSettings : UnityEngine.Object
	{
		[Tooltip( "Number of pixels to offset from top" )]public int top = 50;
		[Tooltip( "Number of pixels to offset from bottom" )]public int bottom = 10;
		[Tooltip( "Number of pixels to offset from left" )]public int left = 10;
		[Tooltip( "Number of pixels to offset from right" )]public int right = 10;
	}
}
