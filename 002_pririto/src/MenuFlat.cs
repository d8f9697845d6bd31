/*
 * Runs a horizontal strip of level buttons that turns on a hinge or root transform. CreateItems
 * builds one button per LevelManager level, spaced xDistApart apart, and schedules the
 * total-winnings display. Update then shows items whose world x is greater than hideAtX and hides
 * the rest. Swipes rotate by a whole number of stop angles through iTween. While the tween runs,
 * spinning is true; SpinFinished clears it.
 */
using UnityEngine;

public class MenuFlat : MonoBehaviour 
{
	public float xDistApart 		 = 600;
	public float menuItemScale 		 = 5f;
	public float scrollSpinTime 	 = .7f;
	public float swipeSpinTime 		 = .05f;
	public int scrollNumberOfItems 	 = 3;
	public int swipeNumberOfItems 	 = 2;
	public float swipeMinimum 		 = 2;
	public int stopPosition 		 = 0;
	
	public float hideAtX = -800;
	
	private LevelManager levelManager;
	private GameObject[] menuItems;
	public GameObject menuItemPrefab;
	public Transform menuItemRoot;
	
	[Tooltip("(Optional) Used to add additional GameIcons on top or behind, for example a glow effect")]
	public GameObject menuItemPrefabAdditional;
	
	[System.NonSerialized]
	public bool spinning;

	private float stops;
	private float stopAngleIncrement;
	private float angle;
	private float nextStopAngle;
	
	public float totalDotsDuration = 3;
	public float minDotDuration = .05f;
	public float startDotDelay = 2;
	
	public iTween.EaseType spinTweenType;
	public HingeJoint hinge;
	
	private float lastRotation;
	/// <summary>
	/// Static, so the flag is shared by every MenuFlat instance. Awake resets it to false.
	/// </summary>
	public static bool ShowingTotalWinnings = false;
	
	[Tooltip("(Optional) When a machine is chosen, the logo will tween to match this object's position, rotation, and scale")]
	public Transform logoTweenTo;
	
	[Tooltip("(Optional) Plug a panel into this, and it will fade in when a level is chosen, good for splash screens or transitions")]
	public UIPanel fullScreenFadePanel;
	
	private bool created = false;

	void Awake()
	{
		levelManager = FindObjectOfType(typeof(LevelManager)) as LevelManager;
		// The array is only sized here and stays empty until CreateItems fills it. Update waits on
		// the created flag for that reason.
		menuItems = new GameObject[levelManager.levels.Length];
		ShowingTotalWinnings = false;
	}
	
	// Use this for initialization
	public void Start () 
	{
		stops = menuItems.Length;
		
		if (stops < 1)
		{
		}
		
		// The angle per stop is 360 divided by the item count, for example 45 degrees for 8
		// levels. stops is a float, so zero items give an infinite increment rather than an
		// exception.
		stopAngleIncrement = 360/stops;
	}
	
	// Update is called once per frame
	public void Update () 
	{
		if (hinge && created)
		{
			//If the object's transform has changed since it's last state, update all the gameicons showhide state
			if(hinge.transform.hasChanged || transform.localRotation.y != lastRotation)
			{
				lastRotation = transform.localRotation.y;
				 
				for (int i = 0; i < menuItems.Length; i++)
				{
					// Visibility depends on world-space x. With hideAtX at -800, an item at x =
					// -900 is deactivated and one at -700 is shown.
					if (menuItems[i].transform.position.x > hideAtX)
					{
						NGUITools.SetActive(menuItems[i], true);
						if (ShowingTotalWinnings)
						{
							menuItems[i].SendMessage("ShowTotalWinnings", SendMessageOptions.DontRequireReceiver);
						}
					}
					else
					{
						NGUITools.SetActive(menuItems[i], false);
					}
				}
			}
		}		
	}
	
	public void ShowTotalWinnings()
	{
		ShowingTotalWinnings = true;
	}
	
	public static void HideTotalWinnings()
	{
		ShowingTotalWinnings = false;
	}
	
	public void CreateItems()
	{
		if (created)
		{
			return;
		}
		
		created = true;
		
		stops = menuItems.Length;
		
		if (stops < 1)
		{
		}
		
		stopAngleIncrement = 360/stops;
		
		for (int i = 0; i < stops; i++) 
		{
            ReplaceItem(i, menuItems[i]);
		}
		
		// Total winnings start showing 4 seconds after the items are built. From then on, each
		// item made visible in Update is told to show them.
		Invoke("ShowTotalWinnings", 4);
	}
	
	public void ReplaceItem(int stopNumber, GameObject newItem)
	{
		int index = stopNumber;
		menuItems[index] = newItem;
		
		if (menuItems != null && menuItems[index] != null)
		{
		    NGUITools.Destroy(menuItems[index]);
		}
		 
		menuItems[index] = (GameObject)NGUITools.AddChild(menuItemRoot.gameObject, menuItemPrefab);
		
		// Items sit in a row along local x. With xDistApart at 600, item 3 sits at x = 1800.
		menuItems[index].transform.localPosition = new Vector3(index * xDistApart, 0, 0);  //Distance Apart
		menuItems[index].name = "s" + index;
		
		ButtonLevelLoader loader = menuItems[index].GetComponent(typeof(ButtonLevelLoader)) as ButtonLevelLoader;
		
		// The modulo keeps the level index inside the levels array.
		loader.Setup(levelManager.levels[index % levelManager.levels.Length],  index % levelManager.levels.Length);
	}
	
	public void ScrollRight()
	{
	}
	
	public void ScrollLeft()
	{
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
		// With hinge limits on, the requested turn is clamped so the hinge's local y angle stays
		// inside [min, max]. For example, with min 0, max 180, y 150 and a turn of 90, the turn is
		// cut to 30.
		if (hinge.useLimits)
		{
			float rotationAmount = stopAngleIncrement * spinDirection;
			
			if (hinge.gameObject.transform.localRotation.eulerAngles.y + rotationAmount < hinge.limits.min)
			{
				rotationAmount = hinge.limits.min - hinge.gameObject.transform.localRotation.eulerAngles.y;
			}
			else if (hinge.gameObject.transform.localRotation.eulerAngles.y + rotationAmount > hinge.limits.max)
			{
				rotationAmount = hinge.limits.max - hinge.gameObject.transform.localRotation.eulerAngles.y;
			}
			
			// The tween calls SpinFinished on this object when it completes, which clears
			// spinning.
			iTween.RotateAdd(hinge.gameObject, iTween.Hash("y", rotationAmount, "isLocal", true,"time",spinTime,"delay", 0, "easeType",spinTweenType,"onComplete", "SpinFinished", "onCompleteTarget", gameObject));

			spinning = true;
		}
		else
		{
			nextStopAngle += 36 * spinDirection;
			
			// Without limits, the item root itself turns by the full stop increment times the
			// direction. Negative directions turn the other way, as SwipeLeft passes.
			iTween.RotateAdd(menuItemRoot.gameObject, iTween.Hash("y",stopAngleIncrement * spinDirection,"isLocal", true,"time",spinTime,"delay", 0, "easeType",spinTweenType,"onComplete", "SpinFinished", "onCompleteTarget", gameObject));
			spinning = true;
		}
	}
	
	public void SpinFinished()
	{
		spinning = false;
	}
	
	public void HighRollerChange()
	{
		foreach (GameObject go in menuItems)
		{
			if (go.activeSelf)
			{
				// Sent without DontRequireReceiver, so each active item is expected to handle
				// OnHighRollerChange.
				go.SendMessage("OnHighRollerChange");
			}
		}
	}
	
	public void DisableUserSpinning()
	{
		// Turns off the hinge's collider; EnableUserSpinning turns it back on.
		hinge.collider.enabled = false;
	}
	
	public void EnableUserSpinning()
	{
		hinge.collider.enabled = true;
	}
}
