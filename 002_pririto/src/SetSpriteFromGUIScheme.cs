/*
 * On Awake, when no current color theme exists, it clears the attached UISprite's sprite name and
 * optionally makes it pixel-perfect.
 */
using UnityEngine;

public class SetSpriteFromGUIScheme : MonoBehaviour 
{
	[SerializeField] private bool makePixelPerfect;

	private void Awake()
	{
		GameColorTheme theme = GameColorTheme.currentGameColorTheme;
		if (theme != null)
		{
			return;
		}

		UISprite sprite = gameObject.GetComponent<UISprite>();
		if (sprite)
		{
			sprite.spriteName = string.Empty;
			if (makePixelPerfect)
			{
				sprite.MakePixelPerfect();
			}
		}
	}
}
