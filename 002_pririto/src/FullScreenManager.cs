using UnityEngine;

/// <summary>
/// Puts the Android activity back into immersive full screen (system bars hidden), as when the
/// menus give way to the game view.
/// </summary>
public static class FullScreenManager
{
	public static void FireFullScreen()
	{
		new AndroidJavaClass("com.pririto.helpers.ActivityHelper").CallStatic("setImmersiveFullScreen");
	}
}
