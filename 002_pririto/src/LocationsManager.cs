/*
 * Self-creating singleton holding the LocationDefinition assets and the room-id lists derived from
 * them. Every id, index or name lookup first calls initLocationIDs, which builds four lists once:
 * every id ordered by unlock level, unique ids, standard rooms and special rooms, the last two
 * filtered by unlock date and active game events. Location indices used elsewhere, such as
 * BingoGame.LocationIndex, refer to the level-ordered list. The lists stay cached until
 * resetAndReinitIDs rebuilds them, so it must be called after anything affecting those filters
 * changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocationsManager : MonoSingletonSelfGenerating<LocationsManager>
{
	[SerializeField]
	private List<LocationDefinition> locations;
	[SerializeField]
	private bool showAllDeferredRooms = false;

	/// <summary>
	/// Besides holding the ordered ids, its being non-empty is what marks the lists as built.
	/// </summary>
	List<string> LocationOrderedIDs = new List<string> ();
	List<string> StandardLocationOrderIDs = new List<string> ();
	List<string> AllLocationIDs = new List<string>();
	List<string> SpecialLocationOrderIDs = new List<string>();

	// Methods

	public string GetLocationIdByIndex (int index)
	{
		initLocationIDs ();
		// An out-of-range index returns null instead of throwing.
		if ((index < 0) || (index >= LocationOrderedIDs.Count))
		{
			return null;
		}

		return LocationOrderedIDs [index];
	}
	
	public LocationDefinition GetLocationByIndex (int index)
	{
		initLocationIDs ();
		if ((index < 0) || (index >= LocationOrderedIDs.Count))
		{
			return null;
		}
		return getLocationDef (LocationOrderedIDs [index]);
	}

	public LocationDefinition GetLocationByName (string name)
	{
		initLocationIDs ();
		for (int i = 0; i < LocationOrderedIDs.Count; i++)
		{
			if (name == LocationOrderedIDs[i])
			{
				return getLocationDef (LocationOrderedIDs [i]);
			}
		}
		return null;
	}

	public int GetIndexByLocation (string location)
	{
		initLocationIDs();
		// Returns -1 when the id is not in the ordered list.
		return (LocationOrderedIDs.IndexOf(location));
	}

	public int GetStandardRoomIndexByLocation (string location)
	{
		initLocationIDs ();
		int index = StandardLocationOrderIDs.IndexOf (location);
		// An unknown location falls back to 0, so callers cannot tell a miss from the first
		// standard room.
		return (index >= 0) ? index : 0;
	}

	public int GetSpecialRoomIndexByLocation (string location)
	{
		initLocationIDs ();
		int index = SpecialLocationOrderIDs.IndexOf (location);
		return (index >= 0) ? index : 0;
	}
	
	// Get the position relative to the room list
	// 0 means, located at the Standard Rooms
	// 1 menas, located at the Specail Rooms
	// -1 is reutrned in error
	public int GetLocationType(int locationIndex)
	{
		// The id lookup also builds the lists before they are searched. An id in neither filtered
		// list, including a null id, gives -1.
		string location = GetLocationIdByIndex (locationIndex);

		if(StandardLocationOrderIDs.IndexOf(location) >= 0)
		{
			return 0;
		}

		if(SpecialLocationOrderIDs.IndexOf(location) >= 0)
		{
			return 1;
		}

		return -1;
	}
	
	public bool IsLocationAvailable(int index)
	{
		// The index must be in range, because the definition is used without a null check.
		LocationDefinition locationDef = GetLocationByIndex( index );
		return locationDef.IsAvailable;
	}

	public bool IsLocationDateAvailable(int index)
	{
		LocationDefinition locationDef = GetLocationByIndex( index );
		return locationDef.IsDateAvailableToShow;
	}

	public List<string> GetLocationsNames ()
	{
		initLocationIDs ();
		// Returns the cached list itself, so any change a caller makes alters later lookups.
		return LocationOrderedIDs;
	}

	public List<string> GetAllLocationsNames ()
	{
		initLocationIDs ();
		return AllLocationIDs;
	}

	public List<string> GetItemsByLocation (string locId)
	{
		LocationDefinition locationDef = getLocationDef (locId);
		if (locationDef == null)
		{
			return null;
		}
		List<string> returnItems = new List<string> ();
		// Copies the items into a new list, so callers can change the result without touching the
		// asset.
		for (int i = 0; i < locationDef.collectionItems.Count; i++)
		{
			returnItems.Add (locationDef.collectionItems [i]);
		}
		return returnItems;
	}
	
	public List<string> GetMegaCardsByLocation (string locId)
	{
		LocationDefinition locationDef = getLocationDef (locId);
		if (locationDef == null)
		{
			return null;
		}
		List<string> returnItems = new List<string> ();
		for (int i = 0; i < locationDef.megaCardsCollection.Count; i++)
		{
			returnItems.Add (locationDef.megaCardsCollection [i]);
		}
		return returnItems;
	}

	public int GetItemsCountByLocation (string locId)
	{
		LocationDefinition locationDef = getLocationDef (locId);
		// A missing location or an empty item list both give 0.
		if ((locationDef == null) || (locationDef.collectionItems.Count <= 0))
		{
			return 0;
		}
		return locationDef.collectionItems.Count;
	}
	
	public int GetMegaCardsCountByLocation (string locId)
	{
		LocationDefinition locationDef = getLocationDef (locId);
		if ((locationDef == null) || (locationDef.megaCardsCollection.Count <= 0))
		{
			return 0;
		}
		return locationDef.megaCardsCollection.Count;
	}

	public int GetLocationsCount()
	{
		// Once the lists are built this equals the length of the ordered id list, because every
		// definition gets an entry there.
		return locations.Count;
	}

    public List<LocationDefinition> GetAvailableRooms()
    {
        List<LocationDefinition> availableRooms = new List<LocationDefinition>();
        for (int i = 0; i < locations.Count; i++)
        {
			// A room is added when the player's level is strictly above its unlock level, or when
			// it has an unlock date still in the future and is neither an event nor a special
			// room. Level 5 with unlockLevel 5 fails the first test.
			if(locations[i].unlockLevel < App.Player.level || (locations[i].unlockDate != string.Empty && DateTime.Parse(locations[i].unlockDate.ToString(), System.Globalization.CultureInfo.InvariantCulture) > DateTimeCheat.Now && !locations[i].isGameEvent && !locations[i].isSpecialRoom))
			{
				availableRooms.Add(locations[i]);
			}
        }
       
        return availableRooms;
    }

	private void initLocationIDs ()
	{
		// The lists are built only once. With no definitions the ordered list stays empty and the
		// build runs again on every call.
		if (LocationOrderedIDs.Count > 0)
		{
			return;
		}
		// Sorting by carouselPos first and then inserting each id after every id with an equal or
		// lower unlock level keeps carousel order within a level. Carousel order A(level 3), B(1),
		// C(3) yields B, A, C.
		locations.Sort (new SortCarouselPosition ());
		for (int i = 0; i < locations.Count; i++)
		{
			// find the place to insert this location id in the id list by comparing required levels
			int indx = 0;
			while (indx < LocationOrderedIDs.Count && getLocationDef(LocationOrderedIDs[indx]).unlockLevel <= locations[i].unlockLevel)
			{
				indx++;
			}
			LocationOrderedIDs.Insert(indx, locations[i].roomId);
			// also make a list of all location ids
			if (!AllLocationIDs.Contains (locations[i].roomId))
			{
				AllLocationIDs.Add (locations[i].roomId);
			}
			// Rooms without an unlock date, or every room when showAllDeferredRooms is set, go to
			// the standard list unless special. Special event rooms are listed only while
			// GameEventsManager has an event of their type.
			if (locations [i].unlockDate == string.Empty || showAllDeferredRooms)
			{
				if (!locations[i].isSpecialRoom)
				{
					StandardLocationOrderIDs.Add (locations [i].roomId);
				}
				else
                {
                    if (!locations[i].isGameEvent || (locations[i].isGameEvent && MonoSingleton<GameEventsManager>.Instance != null && MonoSingleton<GameEventsManager>.Instance.getEvent(locations[i].gameEventType) != null))
                    { SpecialLocationOrderIDs.Add(locations[i].roomId); }
				}
			}
			else
			{
				// Dated rooms appear from 21 days before their unlock date, in either list, and
				// without the event check.
				if (locations[i].IsDateAvailableToShow)
				{
					if (locations[i].isSpecialRoom)
					{
						SpecialLocationOrderIDs.Add (locations [i].roomId);
					}
					else
					{
						StandardLocationOrderIDs.Add (locations [i].roomId);
					}
				}
			}
		}
	}

	public List<string> SpecialRoomLocations{
		get {
			// Returns the live cached list after ensuring it is built.
			initLocationIDs ();
			return SpecialLocationOrderIDs;
		}
	}

	public List<string> StandardRoomLocations{
		get {
			initLocationIDs ();
			return StandardLocationOrderIDs;
		}
	}

	public void resetAndReinitIDs ()
	{
		// All four lists must be cleared together, because the build checks only the ordered list
		// and would otherwise append duplicates to the others.
		LocationOrderedIDs.Clear ();
		StandardLocationOrderIDs.Clear ();
		AllLocationIDs.Clear ();
		SpecialLocationOrderIDs.Clear ();
		initLocationIDs ();
	}

	public LocationDefinition getLocationDef (string location)
	{
		// Returns the first definition whose roomId matches, or null.
		for (int i=0; i < locations.Count; i++) {
			if (locations[i].roomId == location) {
				return locations[i];
			}
		}
		return null;
	}
	
	public LocationDefinition getLocationDef (int locIndex)
	{
		// An out-of-range index yields a null id, which normally matches no definition, so the
		// result is null.
		return getLocationDef(GetLocationIdByIndex (locIndex));
	}
	
	// Sorter
	class SortCarouselPosition : IComparer<LocationDefinition>
	{
		public int Compare(LocationDefinition x, LocationDefinition y)
		{
			// Ascending carouselPos.
			return x.carouselPos.CompareTo(y.carouselPos);
		}
	}
	
	// Singleton methods
	
	void Awake ()
	{
		// looks if there is already an instance of this class
		if (MonoSingletonSelfGenerating<LocationsManager>._Instance != null && MonoSingletonSelfGenerating<LocationsManager>._Instance != this) {
			// deletes this instance
			Destroy (gameObject);
		}
	}
}
