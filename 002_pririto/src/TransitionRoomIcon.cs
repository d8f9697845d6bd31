/*
 * Fills in a room icon each time it is enabled, using the current game's location: the flag sprite
 * and its atlas, the localized room name, and which of two backgrounds is shown. SetupRoomIcon is
 * public, so other code can also call it to refresh the icon while it is enabled.
 */
using UnityEngine;

public class TransitionRoomIcon : MonoBehaviour 
{

	[SerializeField]
	private UISprite flagSprite;

	[SerializeField]
	private UIAtlas[] roomsAtlases;

	[SerializeField] 
	private UILabel 
    locationNameLabel;

    [SerializeField]
    private GameObject ClassicBG;

    [SerializeField]
    private GameObject SpecialBG;

	private void OnEnable()
	{
		SetupRoomIcon();
	}

	public void SetupRoomIcon()
	{
		int locationID = BingoApp.Data.GetCurrentGame().LocationIndex;

		LocationDefinition locationDef = MonoSingletonSelfGenerating<LocationsManager>.Instance.GetLocationByIndex(locationID);
		string spriteName = string.Format("flag_{0}", locationDef.roomId);

		UIAtlas atlas = null;
		// Stops at the first atlas that holds the sprite; if no atlas does, the last one stays
		// assigned, and an empty array leaves it null.
		for (int i=0; i < roomsAtlases.Length; i++)
		{
			atlas = roomsAtlases[i];
			if (atlas.GetSprite(spriteName) != null) break;
		}

		flagSprite.atlas = atlas;
		flagSprite.spriteName = spriteName;
		locationNameLabel.text = Localization.Localize(locationDef.roomId, string.Empty);

		if(SceneTransitionManager.isSpecialRooms)
        {
            NGUITools.SetActive(ClassicBG, false);
            NGUITools.SetActive(SpecialBG, true);
        }
        else
        {
            NGUITools.SetActive(ClassicBG, true);
            NGUITools.SetActive(SpecialBG, false);
        }
	}

}
