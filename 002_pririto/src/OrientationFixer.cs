/*
 * Forces the app into landscape once at startup, then leaves rotation to the OS within the
 * landscape sides. Start binds the Android routine, and Update calls it each frame until a
 * two-stage coroutine sets initialized; after that the component disables itself. Stage one waits
 * a frame and sets the desired orientation only if the device is not already in an accepted pose.
 * Stage two waits another frame, returns to AutoRotation and restricts the autorotate flags.
 * Because initialized turns true only two frames later, Update starts a fresh chain on each
 * earlier frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OrientationFixer : MonoBehaviour
{
	private Action FixOrientation;
	private bool initialized;
	private static bool mIsTablet;

	private static float screenSizeMargin = 6.0f;
	public static float DeviceScreenSize()
	{
		return CalculateScreenSize (Screen.dpi);	
	}
	/// <summary>
	/// Returns false in every case, so the tablet branch in ChangeOrientationIphone never runs.
	/// </summary>
	public static bool IsTablet
	{
		get
		{
			return false;
		}
	}

	void Awake()
	{		
		bool isTablet = IsTablet;
	}
	
	void Start()
	{
		// Only the Android routine is bound here.
		FixOrientation = new Action(this.ChangeOrientationAndroid);
	}
	
	void Update()
	{
		if(!initialized)
		{
			FixOrientation.Invoke();
		}
		else
		{
			this.enabled = false;
		}
	}
	
	void ChangeOrientationIpad()
	{
		StartCoroutine(YieldForceOrientation(1, ScreenOrientation.LandscapeLeft));
	}
		
	void ChangeOrientationKindle()
	{
		// For these five models the landscape side read from the device is mirrored when set,
		// while other devices keep it unchanged. Both paths then run the forcing chain.
		if(SystemInfo.deviceModel == "Amazon KFAPWA" || 
			SystemInfo.deviceModel == "Amazon KFAPWI" || 
			SystemInfo.deviceModel == "Amazon KFTHWA" || 
			SystemInfo.deviceModel == "Amazon KFTHWI" || 
			SystemInfo.deviceModel == "Amazon KFSOWI")
		{
			if(Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
			{
				Screen.orientation = ScreenOrientation.LandscapeRight;				
			}
			else if(Input.deviceOrientation == DeviceOrientation.LandscapeRight)
			{
				Screen.orientation = ScreenOrientation.LandscapeLeft;
			}			
		}
		else
		{			
			if(Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
			{
				Screen.orientation = ScreenOrientation.LandscapeLeft;			
			}
			else if(Input.deviceOrientation == DeviceOrientation.LandscapeRight)
			{
				Screen.orientation = ScreenOrientation.LandscapeRight;
			}
		}
		
		StartCoroutine(YieldForceOrientation(1, ScreenOrientation.LandscapeLeft));
	}
	
	void ChangeOrientationAndroid()
	{		
		StartCoroutine(YieldForceOrientation(1, ScreenOrientation.LandscapeLeft));
	}	

	void ChangeOrientationIphone()
	{
		if(IsTablet)
		{			
			StartCoroutine(YieldForceOrientation(1, ScreenOrientation.LandscapeLeft));
		}		
	}
	
	void ChangeOrientationDesktop()
	{
		StartCoroutine(YieldForceOrientation(1, ScreenOrientation.LandscapeLeft));
	}
	
	IEnumerator YieldForceOrientation(int param, ScreenOrientation desired)
	{
		// Param 1 is the first stage; any other value runs the final stage.
		switch(param)
		{
			case 1:
			{
				yield return null;
				
				// Landscape is forced only when the device is in neither landscape side nor lying
				// flat, so an already-landscape pose keeps its side.
				if(desired == ScreenOrientation.LandscapeLeft && (Input.deviceOrientation != DeviceOrientation.LandscapeLeft && 
					Input.deviceOrientation != DeviceOrientation.LandscapeRight && 
					Input.deviceOrientation != DeviceOrientation.FaceUp && Input.deviceOrientation != DeviceOrientation.FaceDown))
				{
					Screen.orientation = desired;
				}
				else if(desired == ScreenOrientation.Portrait && (Input.deviceOrientation != DeviceOrientation.Portrait && 
					Input.deviceOrientation != DeviceOrientation.PortraitUpsideDown && 
					Input.deviceOrientation != DeviceOrientation.FaceUp && Input.deviceOrientation != DeviceOrientation.FaceDown))
				{
					Screen.orientation = desired;
				}
				
				StartCoroutine(YieldForceOrientation(2, desired));
				break;
			}
			default:
			{
				yield return null;
				// Returning to AutoRotation lets the setter's flags decide which sides the OS may
				// rotate to.
				Screen.orientation = ScreenOrientation.AutoRotation;
				
				if( desired == ScreenOrientation.LandscapeLeft ||
				    desired == ScreenOrientation.LandscapeRight ||
				    desired == ScreenOrientation.LandscapeLeft)
				{					
					OrientationFixer.SetLandscape();
				}
				else if(desired == ScreenOrientation.Portrait || desired == ScreenOrientation.PortraitUpsideDown)
				{
					OrientationFixer.SetPortrait();
				}
				else
				{
					OrientationFixer.SetBoth();
				}
				
				initialized = true;
				break;
			}
		}
	}
	
	public static void SetBoth()
	{
		// The autorotate flags take effect only while orientation is AutoRotation, so the switch
		// comes first; SetPortrait and SetLandscape follow the same pattern.
		if(Screen.orientation != ScreenOrientation.AutoRotation)
		{
			Screen.orientation = ScreenOrientation.AutoRotation;
		}
		
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = true;
		Screen.autorotateToPortraitUpsideDown = true;
	}
	
	public static void SetPortrait()
	{
		if(Screen.orientation != ScreenOrientation.AutoRotation)
		{
			Screen.orientation = ScreenOrientation.AutoRotation;
		}
		
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
		Screen.autorotateToPortrait = true;
		Screen.autorotateToPortraitUpsideDown = true;
	}
	
	public static void SetLandscape(bool force=false)
	{
		if(Screen.orientation != ScreenOrientation.AutoRotation)
		{
			Screen.orientation = ScreenOrientation.AutoRotation;
		}
		
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
	}
	
	/// <summary>
	/// The diagonal in pixels divided by dpi gives inches. For example, 1920x1080 at 440 dpi is
	/// about 2203 / 440 ≈ 5.0, and an unknown dpi of 0 yields 0.
	/// </summary>
	private static float CalculateScreenSize(float DPI)
	{
		float scrSize = 0;
		
		if (DPI > 0) 
		{
			float diagonal = Mathf.Sqrt ((Screen.width * Screen.width) + (Screen.height * Screen.height));
			scrSize = diagonal / DPI;
		} 

		return scrSize;
	}
}
