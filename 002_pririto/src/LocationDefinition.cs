using System;
using System.Globalization;
using UnityEngine;

[Serializable]
public class LocationDefinition : ScriptableObject
{
	public GameRoom.Room roomType;
	public bool isClassicBlackoutRoom;
	public bool isSpecialRoom;
	
	[Header("Game Event Settings (= Special Room too)")]
	// if this is a Game Event Room - check if it should be Active and then "Push this room"
	public bool isGameEvent;

	#region Members for PostcardsSystem
	
	[Header("Postcards Settings")]
	public System.Collections.Generic.List<LocationReward> locationRewards;
	
	public bool requiresInternet;
	
	#endregion
	
	#region Important
	
	/// <summary>
	/// Rooms are looked up by roomId, so each definition needs a unique one.
	/// </summary>
	public string roomId = "florida";
	
	#endregion

	#region Room Def

	[Header("Room Settings")]
	// at which level the room should show
	public int unlockLevel = 1;
	// how should it order in the carousel groups (classic vs special)
	public int carouselPos = 1;
	// Cost per Card
	public int cardCost = 1;
	// To Show deffered Special rooms with Countdown - Format is in MM/DD/YYYY
	[Tooltip("Format is in MM/DD/YYYY")]
	public string unlockDate = string.Empty;
	public GameEvent.Type gameEventType = GameEvent.Type.MultiBingo;
	#endregion	
	
	#region Game Def
	[Header("Game Settings")]
	// coin square low
	public int coinsSquareLow = 25;
	public int coinsSquareHigh = 35;
	public int creditsChest = 1;

	#endregion
	
	

	#region Collections Def

	[Header("Collections Settings")]
	// all the collections items
	public int collectionItemPrice = 500;
	public int collectionMaxTier = 1;
	[Tooltip("String must be the same as the sprite names")]
	public System.Collections.Generic.List<string> collectionItems = new System.Collections.Generic.List<string>();

	#endregion

	#region Mega Cards Collection Def
	
	[Header("Mega Cards Collections Settings")]
	public int megaCardsMaxTier = 1;
	[Tooltip("String must be the same as the sprite names")]
	public System.Collections.Generic.List<string> megaCardsCollection = new System.Collections.Generic.List<string>();
	
	#endregion
	
	// Check if the current time is withing the Date given - with a window condition
	public bool IsDateAvailableToShow
	{
		get
		{
			// Look if I even have a unlockDate - if so, proceed
			if (unlockDate != string.Empty) 
			{
				// Get the unlock date for this room
				DateTime unlockWindow = DateTime.Parse (unlockDate, CultureInfo.InvariantCulture);
				// Check the unlock date for the window time allowed to access the room
				if (DateTimeCheat.Now < unlockWindow.AddDays (-21)) 
				{
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// Playable only once the player reaches unlockLevel and, if a date is set, the unlock date has
	/// passed.
	/// </summary>
	public bool IsAvailable
	{
		get
		{
			// Check if level is OK - return false if it's not
			if (App.Player.level < unlockLevel)
			{
				return false;
			}
			
			// Look if I even have a unlockDate - if so, proceed
			if (unlockDate != string.Empty) 
			{
				// Get the unlock date for this room
				DateTime unlockWindow = DateTime.Parse (unlockDate, CultureInfo.InvariantCulture);
				// Check the unlock date for the window time allowed to access the room
				if (DateTimeCheat.Now < unlockWindow) 
				{
					return false;
				}
			}
			return true;
		}
	}
}
