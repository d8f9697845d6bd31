/*
 * Announces a location that the player's level has just unlocked, and can send the player into it.
 * Callers set the earlier level through SetPlayerLevel, then InitialCheck builds the cached unlock
 * levels and shows the first newly reached location, and CheckForNewLocation shows the next one or
 * hides the window. After each hit, oldPlayerLevel holds that location's unlock level, which
 * goToLocation matches to choose the location to load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewLocationUnlockedWindow : MonoBehaviour
{
	private static NewLocationUnlockedWindow instance;
	
	public UILabel locationName;
	
	[SerializeField]
	private UISprite flagSprite;
	
	[SerializeField]
	private UIAtlas[] roomsAtlases;
	
	[SerializeField]
	private GameObject buttonsNormalGroup;
	
	[SerializeField]
	private GameObject buttonsDateLockedGroup;
	
	[SerializeField]
	private GameObject dateLockedGroup;
	
	[SerializeField]
	private UILabel dateLockedLabel;

	/// <summary>
	/// Holds the unlock level of each location, in LocationsManager index order. It is static and
	/// built only once, so every window shares it.
	/// </summary>
	private static List<int> locationLevels;
	
	private int oldPlayerLevel;
	
	public static NewLocationUnlockedWindow Instance
	{
		get
		{
			return instance;
		}
	}
	
	public int SetPlayerLevel 
	{
		set
		{
			oldPlayerLevel = value;
		}
	}	
	
	private void UpdateLocationLevels() {
		if (locationLevels == null) {
			locationLevels = new List<int>();
			for(int i = 0; i < LocationsManager.Instance.GetLocationsCount(); i++) {
				locationLevels.Add(LocationsManager.Instance.GetLocationByIndex(i).unlockLevel);
			}
		}
	}
	
	/// <summary>
	/// Needs locationLevels already filled by InitialCheck. Example: with old level 4, unlock
	/// levels 1, 5 and 10, and player level 12, location 1 is shown and the old level becomes 5;
	/// the next call shows location 2.
	/// </summary>
	public void CheckForNewLocation()
	{
		for(int i = 0; i < locationLevels.Count; i++)
		{
			// A location counts when its unlock level is above the old level and at or below the
			// current level, and its date makes it available.
			if((oldPlayerLevel < locationLevels[i]) 
					&& (App.Player.level >= locationLevels[i])
					&& LocationsManager.Instance.IsLocationDateAvailable(i))
			{
				showNewLocation(i);
				
				oldPlayerLevel = locationLevels[i];
				return;
			}
		}

		NGUITools.SetActive(gameObject, false);
	}
	
	public bool InitialCheck()
	{
		UpdateLocationLevels();
		
		for(int i = 0; i < locationLevels.Count; i++)
		{
			if((oldPlayerLevel < locationLevels[i]) 
					&& (App.Player.level >= locationLevels[i])
					&& LocationsManager.Instance.IsLocationDateAvailable(i))
			{
				showNewLocation(i);
				
				oldPlayerLevel = locationLevels[i];
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Picks the first location whose unlock level equals oldPlayerLevel, which is the one last
	/// shown; if none match, it does nothing.
	/// </summary>
	public void goToLocation()
	{
		for(int i = 0; i < locationLevels.Count; i++)
		{
			if(oldPlayerLevel == locationLevels[i])
			{
				newLocationSetup(i);
				break;
			}
		}
	}		
	
	/// <summary>
	/// Copies the location's settings into the current game before loading the game scene, then
	/// hides this window.
	/// </summary>
	public void newLocationSetup(int loc=0)
	{
		MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.ENTER_ROOM);
		
		BingoApp.Data.GetCurrentGame().LocationIndex = loc;
		
		LocationDefinition locationDefinition = LocationsManager.Instance.GetLocationByIndex(loc);

		BingoApp.Data.GetCurrentGame().CardCost = locationDefinition.cardCost;
		BingoApp.Data.GetCurrentGame().CoinSquareLow = locationDefinition.coinsSquareLow;
		BingoApp.Data.GetCurrentGame().CoinSquareHigh = locationDefinition.coinsSquareHigh;
		BingoApp.Data.GetCurrentGame().CreditChest = locationDefinition.creditsChest;
		BingoApp.Data.GetCurrentGame().CollectionItemPrice = locationDefinition.collectionItemPrice;
		BingoApp.Data.GetCurrentGame().CollectionMaxTier = locationDefinition.collectionMaxTier;
		BingoApp.Data.GetCurrentGame().MegaCardsMaxTier = locationDefinition.megaCardsMaxTier;
		BingoApp.Data.GetCurrentGame().GameEventType = locationDefinition.gameEventType;

		GameRoom.SetCurrentGame(locationDefinition);

		SceneTransitionManager.isPlayFromGameScene = true;
		SceneTransitionManager.LoadLevel("Game_Scene");

		Game.getInstance().updateBackground();

		NGUITools.SetActive(gameObject, false);
	}
	
	public void showNewLocation(int loc)
	{
		string locationId = LocationsManager.Instance.GetLocationIdByIndex(loc);
		
		locationName.text = Localization.Localize(locationId, string.Empty);

		string spriteName = string.Format("flag_{0}", locationId);
		UIAtlas atlas = null;
		
		// Uses the first atlas that holds the flag sprite; if no atlas has it, the last atlas
		// stays assigned.
		for (int roomsAtlasIndex = 0; roomsAtlasIndex < roomsAtlases.Length; roomsAtlasIndex++)
		{
			atlas = roomsAtlases[roomsAtlasIndex];
			
			if (atlas.GetSprite(spriteName) != null)
			{
				break;
			}
		}		

		flagSprite.atlas = atlas;
		flagSprite.spriteName = spriteName;
		
		LocationDefinition locationDef = LocationsManager.Instance.GetLocationByIndex(loc);

		// A date-locked location shows the locked buttons; only an available location is recorded
		// as a new room for the player.
		if (!locationDef.IsAvailable)
		{
			NGUITools.SetActive(buttonsNormalGroup, false);
			NGUITools.SetActive(buttonsDateLockedGroup, true);
			
			// The coming-soon date is parsed with the invariant culture and shown in the device's
			// short date format.
			if (locationDef.unlockDate != string.Empty)
			{
				NGUITools.SetActive(dateLockedGroup, true);
				dateLockedLabel.text = string.Format(Localization.Localize("location_coming_soon", string.Empty), System.DateTime.Parse(locationDef.unlockDate, System.Globalization.CultureInfo.InvariantCulture).ToShortDateString());
			}
		}
		else
		{
			NGUITools.SetActive(buttonsNormalGroup, true);
			NGUITools.SetActive(buttonsDateLockedGroup, false);
			NGUITools.SetActive(dateLockedGroup, false);
			
			App.Player.Properties.SetNewRoom(locationId, 1);
		}
	}
}
