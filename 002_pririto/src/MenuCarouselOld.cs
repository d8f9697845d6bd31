/*
 * Builds a ring of location tiles, one per location, once the OnDataReady notification arrives,
 * and rotates it in fixed steps. Each tile is turned by its stop angle and pushed out by radius,
 * so tiles sit evenly around the root. Update shows only tiles whose world z is below hideAtZ
 * whenever the hinge or this object's rotation changes. The scroll and swipe methods rotate the
 * root by whole stops with iTween, and spinning stays true until iTween calls SpinFinished.
 */
using UnityEngine;

public class MenuCarouselOld : MonoBehaviour
{	
	public int stopPosition;
	
	[System.NonSerialized]
	public bool spinning = false;
	
	public float radius = 2.5f;
	public bool doubleNumberOfItems = false;
	
	/// <summary>
	/// Stop count and the angle between stops; with 10 locations stops is 10 and each stop is 36
	/// degrees.
	/// </summary>
	private float stops;
	private float stopAngleIncrement;
	private float angle;
	private float nextStopAngle = 0;
	
	public float menuItemScale = 5f;
	public float scrollSpinTime = 0.7f;
	public float swipeSpinTime = 0.05f;
	public int scrollNumberOfItems = 3;
	public int swipeNumberOfItems = 2;
	
	public iTween.EaseType spinTweenType;
	
	public GameObject menuItemPrefab;
	public Transform menuItemRoot;
	private GameObject[] menuItems;
	
	public HingeJoint hinge;
	public float hideAtZ;
	private float lastRotation = 0;
	/// <summary>
	/// Set once CreateItems has run; Update does nothing until then because menuItems is still
	/// unassigned.
	/// </summary>
	private bool created = false;
	
	// Use this for initialization
	private void Awake ()
	{
        NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
	}

    private void OnDataReady()
    {
        stops = LocationsManager.Instance.GetLocationsCount();
		// stops is a float, so this is float division and does not truncate for counts that do not
		// divide 360.
		stopAngleIncrement = 360 / stops;
		
        CreateItems();
    }

	
	// Update is called once per frame
	public void Update ()
	{
		if (hinge && created)
		{
		    // Compares the y component of the rotation quaternion, not an angle, to detect that
		    // the ring has turned.
		    if (hinge.transform.hasChanged || transform.localRotation.y != lastRotation)
		    {
		        lastRotation = transform.localRotation.y;
		        
		        // Loop over menuItems to show/hide them
		        int i;
		        for(i = 0; i < menuItems.Length; i++)
		        {
		            if (menuItems[i].transform.position.z < hideAtZ)
		            {
		                NGUITools.SetActive(menuItems[i],true);
		            }
		            else
		            {	
		                NGUITools.SetActive(menuItems[i],false);
					}
				}
			}
		}
	}
	
	public void CreateItems()
    {
		// Repeat calls, including later OnDataReady posts, leave the existing tiles in place.
		if (created)
		{
			return;
		}
		
		created = true;
		
		// Initialize the components of the carousel
		stops = LocationsManager.Instance.GetLocationsCount();
		stopAngleIncrement = 360 / stops;
		
		// Loop to set up the menu items
		int i;
		menuItems = new GameObject[(int)stops];
		for (i = 0; i < stops; i++)
		{
		    ReplaceItem(i, menuItemPrefab);
		}
	}

    public void ReplaceItem(int stopNumber, GameObject newItem)
    {
		int slot = stopNumber;
        menuItems[slot] = newItem;
		
		menuItems[slot] = NGUITools.AddChild(menuItemRoot.gameObject, menuItemPrefab, false);
		// Tile slot k is turned by minus k times the stop angle before the translate, so the
		// translate moves it outward along its own turned z axis.
		menuItems[slot].transform.localRotation = Quaternion.Euler(0, -(stopAngleIncrement * slot), 0);
		menuItems[slot].transform.Translate(0, 0, -radius);
		
		LocationTileInfo tileInfo = menuItems[slot].GetComponent(typeof(LocationTileInfo)) as LocationTileInfo;
		tileInfo.LocationIndex = slot;
		tileInfo.setupTile(LocationsManager.Instance.GetLocationByIndex(slot), null, null);
		menuItems[slot].name = tileInfo.locationLabel.text;
    }

    public void ScrollRight()
    {
        Scroll(scrollNumberOfItems, scrollSpinTime);
    }

    public void ScrollLeft()
    {
        Scroll(-scrollNumberOfItems, scrollSpinTime);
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
		// Scroll moves by whole stops: ScrollRight with 3 items and 10 stops adds 108 degrees over
		// 0.7 seconds.
		nextStopAngle += 36 * spinDirection;
		
		iTween.RotateAdd(menuItemRoot.gameObject, iTween.Hash(
            "y", stopAngleIncrement * spinDirection, 
            "isLocal", true, 
            "time", spinTime, 
            "delay", 0d, 
            "easeType", spinTweenType, 
            "onComplete", "SpinFinished", 
            "onCompleteTarget", gameObject
            ));
		
        spinning = true;
    }

    public void SpinFinished()
    {
        spinning = false;
    }

    public void DisableUserSpinning()
    {
        // Turning off the hinge's collider keeps drags from reaching the hinge.
        hinge.collider.enabled = false;
    }

    public void EnableUserSpinning()
    {
        hinge.collider.enabled = true;
    }
}
