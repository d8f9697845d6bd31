/*
 * Arranges location tiles in a ring around a hinge and turns the ring in fixed angular steps. On
 * the "OnDataReady" notification it sets the stop count to standard room locations times copies
 * per item, sets the angle per stop to 360 divided by that count, then builds or reuses the tiles
 * and hides those facing away. Scroll calls add rotation through iTween and keep spinning true
 * until SpinFinished. Update refreshes visibility while dragging or spinning, and snaps the ring
 * to the nearest stop once goBackCenterOnce is set and no spin runs. recreateCarousel rebuilds
 * every tile.
 */
using UnityEngine;

public class MenuCarousel : MonoBehaviour
{
    public float radius = 1.2f;
	public int numberOfCopiesPerItem = 1;

    public bool autoRadius = true;
    public float itemWidth = 1.55f;
    public float itemPadding;
    public float menuItemScale = 5;
	public GameObject menuItemPrefab;
	public Transform menuItemRoot;
	public Transform hingeRoot;

	public float scrollSpinTime = 0.7f;
	public float swipeSpinTime = 0.05f;

	public int scrollNumberOfItems = 3;
	public int swipeNumberOfItems = 2;

	public float goBackTime = 0.4f;
	public float hideAtZ = 0.4f;
	public float scaleIncrease = 1.15f;
	
	[System.NonSerialized]
	public bool spinning = false;
	/// <summary>
	/// Number of tiles in the ring; CreateItems, ReplaceItem and FixZIndex all read it after
	/// StopAmount sets it.
	/// </summary>
	protected float stops;
	protected float stopAngleIncrement;
	protected float angle;
	private int minimumItems = 15;

    /// <summary>
    /// Depth per tile beyond minimumItems that FixZIndex pushes the hinge root back.
    /// </summary>
    private int offsetPerItem = 130;
	
	protected float nextStopAngle;
	public System.Action carouselReady = () => {};
    public iTween.EaseType spinTweenType;
    public HingeJoint hinge;
    public GameObject carouselMain;
    public GameObject bgMaskParent;
    public GameObject newRoomsGroup;
    public UILabel newRoomsLabel;
    protected GameObject[] menuItems;
    protected float lastRotation = 0;
    protected bool created;

    [System.NonSerialized]
	public bool goBackCenterOnce = false;
	[System.NonSerialized]
	public bool isDragging = false;

    private bool initializedOnce = false;
    private bool scrollingBackToCenter = false;
    
    void Awake ()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnDataUpdate");
    }
	
	
	
	private void OnDataReady()
	{
		// Example: 5 rooms and 2 copies give 10 stops, so each step turns 36 degrees.
		stops = StopAmount;
		
		// Calc stops to spin for each trigger
		stopAngleIncrement = 360f / stops;

		CreateItems();
        RefreshItems();

        // The first-data block runs once: carouselReady fires, and a brand-new player sees the
        // mask only until the PlayerPrefs flag is set.
        if (initializedOnce == false) {
            initializedOnce = true;
            carouselReady();
            if (App.Player.isReallyNew && PlayerPrefs.GetInt("FTUX_cmask", 0) <= 0)
            {
                bgMaskParent.SetActive(true);
                PlayerPrefs.SetInt("FTUX_cmask", 1);
            }
            else if (!bgMaskParent.activeSelf) {
                ResetCarouselMain();
            }
        }

        LocationsController.Instance.UpdateLocationTiles();
    }
	
	private void OnDataUpdate()
	{
		if (!App.Player.isReallyNew) {
            ResetCarouselMain();
        }
	}
	
	public void Update ()
	{
		if (hinge && created)
		{
			if (isDragging == true || spinning == true)
			{
				RefreshItems();
			}
			
		}
		
		// Zeroing the hinge body's spin each frame keeps physics from turning the ring on its own.
		hinge.rigidbody.angularVelocity = new Vector3(0,0,0);
	
			
		if (spinning == false && goBackCenterOnce == true) {
			ScrollBackCenter();
		}
		
	}
	
	
	/// <summary>
	/// Hides or Shows the labels and icons only.
	/// Doing this up here instead of in the OnTransformChildrenChanged
	/// will improve performance, since this runs once per Update,
	/// and GameViews are not dynamically added or removed
	/// </summary>
	private void RefreshItems()
	{
		for (var i = 0; i < menuItems.Length; i++)
		{
			// Tiles with a world z below hideAtZ, the front of the ring, are shown and the rest
			// are hidden.
			if (menuItems[i].transform.position.z < hideAtZ) {
				NGUITools.SetActive(menuItems[i], true);
			} else {
				NGUITools.SetActive(menuItems[i], false);
			}
		}
	}
	
	public void CreateItems()
	{
		stops = StopAmount;
		
		// If the number of menu items does not exceed the required amount, then use existing
		if (created)
		{
			// A large enough existing set is kept and only its locked state is refreshed; a
			// smaller one is destroyed and rebuilt.
			if (menuItems.Length >= stops)
			{
                for (int i =0; i < stops; i++){
                    menuItems[i].GetComponent<LocationTileInfo>().RefreshLockedState();
				}
				return;
			}	
			else{
				//Recreate and delete locations
				menuItemRoot.gameObject.transform.DestroyChildren();
				ClearFromLocationController();
			}
		}

		created = true;
		
		// Otherwise, we need to create more menu items
		
		menuItems = new GameObject[(int)stops];
		// Menu Info
		if (autoRadius)
		{
			float distance = (itemWidth * (menuItems.Length - 1)) + itemPadding;
			// The radius makes the circumference fit the tiles: 10 tiles of width 1.55 with no
			// padding give 13.95 / 6.28318 ≈ 2.22.
			radius = distance / (PI * 2);
		}
		
		// Calc stops to spin for each trigger
		stopAngleIncrement = 360f / stops;
		
		// Instantiate all menu items
		for (var i = 0; i < stops; i++)
		{
			ReplaceItem(i, menuItemPrefab);
		}


        CheckNewRooms();
		FixZIndex();
	}
	
	private void FixZIndex()
	{
		// Rings of up to minimumItems tiles keep the root at depth zero; 20 stops give z = 130 × 5
		// = 650.
		if (stops <= minimumItems)
		{
			return;
		}
		
		int z = offsetPerItem * ((int)stops - minimumItems);
		hingeRoot.localPosition = new Vector3(0f,0f,z);
	}


	public virtual int StopAmount { get { return LocationsManager.Instance.StandardRoomLocations.Count * numberOfCopiesPerItem; }
	}


	public virtual void ClearFromLocationController(){

		LocationsController.Instance.DeleteLocationTiles();
	}
	
	public virtual void ReplaceItem(int stopNumber, GameObject newItem)
	{
		// Stop numbers wrap over the location list, so with 4 locations and 2 copies stop 5 shows
		// location 1.
		int InRangeIndex = stopNumber % (StopAmount / numberOfCopiesPerItem);
		menuItems[stopNumber] = newItem;

        // The offset places the current game's room at rotation zero; with current index 3 and 8
        // stops, stop 1 gives -2, wrapped to 6.
        int offsetIndex = stopNumber - LocationsManager.Instance.GetStandardRoomIndexByLocation(LocationsManager.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex));
        if (offsetIndex < 0)
        {
            offsetIndex = StopAmount + offsetIndex; // oifset index will be negative so actuallt subtract it from total
        }

        menuItems[stopNumber] = NGUITools.AddChild(menuItemRoot.gameObject, menuItemPrefab);
        // Each tile turns -angle × offset about y and then moves out by the radius along its own
        // axis.
        menuItems[stopNumber].transform.localRotation = Quaternion.Euler(0, -stopAngleIncrement * offsetIndex, 0);
        menuItems[stopNumber].transform.Translate(0, 0, -radius);

        string location = LocationsManager.Instance.StandardRoomLocations[InRangeIndex]; // When copies exist

        LocationDefinition locdef = LocationsManager.Instance.GetLocationByName(location);
        LocationTileInfo locationTile = menuItems[stopNumber].GetComponent(typeof(LocationTileInfo)) as LocationTileInfo;
        locationTile.LocationIndex = LocationsManager.Instance.GetIndexByLocation(location);
        // Tiles with no matching definition stay in the ring but are neither set up nor registered
        // with the controller.
        if (locdef != null) {
            locationTile.setupTile(locdef, this, null);
            LocationsController.Instance.AddLocationTile(locationTile);
            menuItems[stopNumber].name = locationTile.locationLabel.text;
        }

    }
	
	public void ScrollRight()
	{
		Scroll(scrollNumberOfItems, scrollSpinTime);
		RefreshItems();
	}
	
	public void ScrollLeft()
	{
		Scroll(-scrollNumberOfItems, scrollSpinTime);
		RefreshItems();
	}
	
	public void SwipeRight()
	{
		Scroll(swipeNumberOfItems, swipeSpinTime);
	}
	
	public void SwipeLeft()
	{
		Scroll(-swipeNumberOfItems, swipeSpinTime);
	}
	
	public void Scroll(int spinDirection, float spinTime)
	{
		// Scroll requests are dropped while a snap back to center is running.
		if( scrollingBackToCenter ){
			return;
		}

		nextStopAngle += 36 * spinDirection;
		
		// The ring turns by whole stops, so ScrollRight with the defaults moves three tiles;
		// SpinFinished clears spinning when the tween ends.
		iTween.RotateAdd(hingeRoot.gameObject,
			iTween.Hash(	"y", (stopAngleIncrement) * spinDirection, 
						"isLocal", true,
						"time", spinTime,
						"delay", 0.0,
						"easeType", spinTweenType,
						"onComplete", "SpinFinished",
						"onCompleteTarget", gameObject));
		
		spinning = true;
	
	}
	
	public void SpinFinished()
	{
		spinning = false;
		RefreshItems();
	}


    public void DisableUserSpinning()
    {
        hinge.collider.enabled = false;
    }

    public void EnableUserSpinning()
    {
        hinge.collider.enabled = true;
    }
	
	/// <summary>
	/// Animation to always scroll to nearest center
	/// </summary>
	private void ScrollBackCenter()
	{
		scrollingBackToCenter = true;
		
		int stopsToScroll = 0;
		float x = 0;
		// Rotation
		x = hingeRoot.gameObject.transform.localRotation.eulerAngles.y;

		
		// Forces angle to be within stopAngle, moving toward zero
		while (x >= stopAngleIncrement /2)
		{
			x = x - stopAngleIncrement;
			stopsToScroll++;
		}
		
		goBackCenterOnce = false;
		iTween.RotateAdd(hingeRoot.gameObject,
			iTween.Hash( 	"y", x*-1f , 
					"isLocal", true,
					"time", goBackTime,
					"delay", 0.0,
					"easeType", spinTweenType,
					"onComplete", "DoneScrollingBack",
					"onCompleteTarget", gameObject));
	}
    
    private void ForceRefreshCarousel()
    {
        if (carouselMain.activeSelf)
        {
            // Turning an active carouselMain off and on again resets it; an inactive one is left
            // alone.
            NGUITools.SetActive(carouselMain, false);
            NGUITools.SetActive(carouselMain, true);
        }
    }
	
	public void DoneScrollingBack()
	{
		scrollingBackToCenter = false;
	}

    private void ResetCarouselMain()
    {
        if (bgMaskParent == null) return;
        bgMaskParent.SetActive(false);
    }

    virtual public void CheckNewRooms() 
	{

		int count = 0;
		for(int i=0; i<LocationsManager.Instance.StandardRoomLocations.Count; i++)
		{
			// Each standard room whose new-room value is above zero counts once toward the label,
			// which is hidden when none are new.
			if(App.Player.Properties.GetNewRoom(LocationsManager.Instance.StandardRoomLocations[i])>0)
			{
				count ++;
			}
		}

		if(count>0)
		{
			newRoomsLabel.text = count.ToString() + " " + global::Localization.Localize("new_room_tag");
			newRoomsGroup.SetActive(true);
		}
		else
		{
			newRoomsGroup.SetActive(false);
		}
	}

    // Forces a refresh of the carousel. This wipes the deleted rooms slot.
    public void recreateCarousel()
    {

		// Regenerate LocationsManager
		LocationsManager.Instance.resetAndReinitIDs();

		// Unlike CreateItems, this always destroys and rebuilds every tile, even when the existing
		// set is large enough.
		stops = StopAmount;

        created = true;

        menuItemRoot.gameObject.transform.DestroyChildren();
        menuItems = new GameObject[(int)stops];

        // Clear things from LocatonsController
        ClearFromLocationController();

        // Menu Info
        if (autoRadius)
        {
            float distance = (itemWidth * (menuItems.Length - 1)) + itemPadding;
            radius = distance / (PI * 2);
        }

        // Calc stops to spin for each trigger
        stopAngleIncrement = 360f / stops;

        // Instantiate all menu items
        for (var i = 0; i < stops; i++)
        {
            ReplaceItem(i, menuItemPrefab);
        }

        CheckNewRooms();
        FixZIndex();
        ForceRefreshCarousel();
        RefreshItems();
    }

    protected const float PI = 3.14159f;
}
