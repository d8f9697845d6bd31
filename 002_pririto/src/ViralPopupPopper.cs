/*
 * Some time after each OnDataReady notification, decides whether to show the Facebook or Pinterest
 * share popup, showing each at most once per device through PlayerPrefs counters. Facebook takes
 * priority, and the player level it was shown at sets the level Pinterest requires. In the editor,
 * Y opens the Pinterest popup and M grants 100 credits.
 */
using UnityEngine;

public class ViralPopupPopper:MonoBehaviour
{

	private void Start()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
	}

	private void OnDataReady()
	{
		// Cancelling first merges several notifications within five seconds into one check.
		CancelInvoke();
		Invoke("CheckVirals", 5f);
	}

	private void CheckVirals()
	{
		// Requires level 4 or higher, a Facebook share dialog that is available, and no earlier
		// showing. The level is recorded for the Pinterest rule.
		if(App.Player.level >= 4 && FacebookPlugin.CanShareDialog() && PlayerPrefs.GetInt("TimesShownFacebookViral", 0) < 1)
		{
			Debug.Log("showing facebook");
			
			ShareViralPopup.Mode = "facebook";
			ConnectionlessPopupManager.EnableWindow<ShareViralPopup>(ThrottlingChannel.CELEBRATION,true );
			PlayerPrefs.SetInt("LevelShownFacebookViral", App.Player.level);
			PlayerPrefs.SetInt("TimesShownFacebookViral", 1);
			PlayerPrefs.Save();
			
			return;
		}
		
		// pinterest
		
		int levelNeeded = PlayerPrefs.GetInt("LevelShownFacebookViral", 4) + 2;
		
		// The required level is two above the recorded Facebook level, or 6 if Facebook was never
		// shown. For example, Facebook at level 7 means Pinterest from level 9.
		if(App.Player.level >= levelNeeded && PinterestPlugin.CanPinIt() && PlayerPrefs.GetInt("TimesShownPinterestViral", 0) < 1)
		{
			Debug.Log("showing pinterest");
			
			ShareViralPopup.Mode = "pinterest";
			ConnectionlessPopupManager.EnableWindow<ShareViralPopup>(ThrottlingChannel.CELEBRATION,true );
			PlayerPrefs.SetInt("TimesShownPinterestViral", 1);
			PlayerPrefs.Save();
		}
	}
	

	private void Update()
	{
		if(Application.isEditor && Input.GetKeyUp(KeyCode.Y))
		{
			ShareViralPopup.Mode = "pinterest";
			ConnectionlessPopupManager.EnableWindow<ShareViralPopup>(ThrottlingChannel.CELEBRATION,true );
		}
		
		if(Application.isEditor && Input.GetKeyUp(KeyCode.M))
		{
			App.Player.AddCredits(100m, true);
			ItemsGrantedWindow.Show("YOU HAVE EARNED", 100, 0, 0, 0, 0, false, false);
		}
		
	}
	
	
}
