using UnityEngine;

[RequireComponent(typeof(TweenColor))]
public class SetTweenColorToGameColorTheme : MonoBehaviour
{
	public enum FromOrTo
	{
		From,
		To
	};
	
	public FromOrTo fromOrTo = FromOrTo.From;
	public GameColorTheme.GameColorThemeSettings colorToUse;
	[Tooltip("Use the alpha that is already defined in the TweenColor, ignore the alpha defined in the color theme")]
	public bool preserveAlpha = false;

	private TweenColor tween = null;
	[Tooltip("Multiply the color by this value, use this to get a brighter or darker shader of the color")]
	public float colorMultiply = 1.0f;
	
	void Awake()
	{
		tween = gameObject.GetComponent(typeof(TweenColor)) as TweenColor;
		
		//This is the color that is currently referenced by this object
		Color colorToUseResult = GameColorTheme.currentGameColorTheme.GetColor(colorToUse);
		// The theme colour's alpha is kept here, and the multiply below scales only the RGB
		// channels.
		float alpha = colorToUseResult.a;

		// Apply color multiplier
		colorToUseResult = new Color(colorToUseResult.r * colorMultiply, colorToUseResult.g * colorMultiply, colorToUseResult.b * colorMultiply, colorToUseResult.a);
		
		// Only the chosen end of the tween is replaced; the other end keeps its inspector value.
		if (fromOrTo == FromOrTo.To)
		{
			if (preserveAlpha)
			{
				//We need to keep the alpha that is already stored in the tween, at that time this object was created.
				colorToUseResult.a = tween.to.a;
			}

			tween.to = colorToUseResult;
		}
		else
		{
			if (preserveAlpha)
			{
				//We need to keep the alpha that is already stored in the tween, at that time this object was created.
				colorToUseResult.a = tween.from.a;
			}
			
			tween.from = colorToUseResult;
		}
	}
}
