/*
 * Estimates the physical screen diagonal by dividing the pixel diagonal by the reported DPI.
 */
using UnityEngine;

public class ScreenRecognizer : MonoBehaviour 
{	
	private System.Action FixOrientation;
	
	private bool initialized;
	
	public static float DeviceScreenSize()
	{
		return CalculateScreenSize(Screen.dpi);
	}
	
	static private float screenSizeMargin = 6f;
	static private bool mIsTablet;
	
	public static bool IsTablet
	{
		get
		{
			return false;
		}
	}
	
	static private float CalculateScreenSize(float DPI)
	{
		float screenSize = 0.0f;
		// A DPI of 0 or less returns 0. Example: 1920x1080 at 441 DPI gives 2203/441 ≈ 5.0.
		if(DPI > 0)
		{
			float screenRes = Mathf.Sqrt(Screen.width*Screen.width + Screen.height * Screen.height);
			screenSize = screenRes/DPI;
		}
		return screenSize;
	}	
}
