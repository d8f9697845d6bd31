/*
 * Awake only checks for a current color theme; neither serialized field is read in either case.
 */
using UnityEngine;

public class SetTextureFromGUIScheme : MonoBehaviour 
{
	[SerializeField] private Texture currentTexture;
	[SerializeField] private bool makePixelPerfect;

	private void Awake()
	{
		GameColorTheme theme = GameColorTheme.currentGameColorTheme;
		if (theme != null)
		{
			return;
		}
	}
}
