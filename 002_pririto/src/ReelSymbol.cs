using UnityEngine;

/// <summary>
/// One symbol on a reel (or raised above it by a win box): its sprite is named after the symbol, an
/// optional label shows a value on it, and it can blink while its win is shown.
/// </summary>
public class ReelSymbol : MonoBehaviour
{
	[SerializeField] private UISprite symbolSprite;
	public UILabel valueLabel;
	private TweenAlpha blinkTween;

	public UISprite sprite
	{
		get
		{
			if (symbolSprite == null)
			{
				symbolSprite = GetComponentInChildren<UISprite>();
			}
			if (symbolSprite == null)
			{
				symbolSprite = gameObject.AddComponent<UISprite>();
			}
			return symbolSprite;
		}
	}

	public void SetSprite(string symbol)
	{
		sprite.spriteName = symbol;
		if (valueLabel)
		{
			NGUITools.SetActive(valueLabel.gameObject, false);
		}
	}

	public void ShowValue(decimal value)
	{
		if (valueLabel == null)
		{
			valueLabel = NGUITools.AddChild(gameObject).AddComponent<UILabel>();
		}
		valueLabel.text = value.ToString(SlotsLiteGame.numberFormat);
		NGUITools.SetActive(valueLabel.gameObject, true);
	}

	public void Blink()
	{
		blinkTween = TweenAlpha.Begin(sprite.gameObject, 0.3f, 0.4f);
		blinkTween.style = UITweener.Style.PingPong;
	}

	public void StopBlink()
	{
		if (blinkTween)
		{
			blinkTween.enabled = false;
			blinkTween = null;
		}
		sprite.alpha = 1f;
	}
}
