/*
 * A carousel variant holding the special rooms, each repeated numberOfCopiesPerItem times. Each
 * stop's tile is placed so that the current game's special room sits at angle zero. Each tile that
 * finds its location is registered with the locations controller. CheckNewRooms shows a count of
 * special rooms marked new, or hides the group.
 */
using UnityEngine;

public class SpecialRoomCarousel : MenuCarousel
{ 
    public int extraItemsCount;

    public override int StopAmount
    {
        get 
        { 
            // With 4 special rooms and 2 copies each, the carousel has 8 stops.
            return LocationsManager.Instance.SpecialRoomLocations.Count * numberOfCopiesPerItem;
        }
    }

    public override void ClearFromLocationController()
    {
        LocationsController.Instance.DeleteLocationTiles(true);
    }
	
	public override void ReplaceItem(int stopNumber, GameObject newItem)
    {
	    // di picks the room for this stop by wrapping over the room count: stop 5 of 8 with 4
	    // rooms gives room 1.
	    int di = stopNumber % (StopAmount / numberOfCopiesPerItem);
		menuItems[stopNumber] = newItem;

		// slot shifts the stop by the current room's special-room index, so that stop gets angle
		// zero; with index 3, stop 1 gives -2, wrapped below to 6.
		int slot = stopNumber - LocationsManager.Instance.GetSpecialRoomIndexByLocation(LocationsManager.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex));
		
		if (slot < 0) slot = StopAmount + slot;
		
		menuItems[stopNumber] = NGUITools.AddChild(menuItemRoot.gameObject, menuItemPrefab, false);
        menuItems[stopNumber].transform.localRotation = Quaternion.Euler(0, -(stopAngleIncrement * slot), 0);
		menuItems[stopNumber].transform.Translate(0, 0, -radius);		
        string rName = LocationsManager.Instance.SpecialRoomLocations[di];
		LocationDefinition location = LocationsManager.Instance.GetLocationByName(rName);
				
		LocationTileInfo tileInfo = menuItems[stopNumber].GetComponent(typeof(LocationTileInfo)) as LocationTileInfo;
		tileInfo.LocationIndex = LocationsManager.Instance.GetIndexByLocation(rName);
        // Tiles whose room name has no location stay unset and are not registered with the
        // controller.
        if (location != null)
        {
            tileInfo.setupTile(location, null, this);
            LocationsController.Instance.AddLocationTile(tileInfo);
            menuItems[stopNumber].name = tileInfo.locationLabel.text;
        }
	}
	
	public override void CheckNewRooms()
	{	
	    var numberOfRooms = 0;
		for (int lc = 0; lc < LocationsManager.Instance.SpecialRoomLocations.Count; lc++)
		{
			// A room counts as new when the player's stored value for it is above zero.
			if (App.Player.Properties.GetNewRoom(LocationsManager.Instance.SpecialRoomLocations[lc]) > 0)
                numberOfRooms++;
		}

        if (numberOfRooms > 0)
		{
            newRoomsLabel.text = (numberOfRooms).ToString() + " " + Localization.Localize("new_room_tag");
			newRoomsGroup.SetActive(true);
		}
		else
		{
			newRoomsGroup.SetActive(false);
		}
	}
}
