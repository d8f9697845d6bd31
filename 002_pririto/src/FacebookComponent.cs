/*
 * Initializes Facebook support on the main thread: it sets up the viral share popup and the
 * Facebook plugin, and requests an app user id only in some cases.
 */
using System;
using System.Text;

public class FacebookComponent : AppComponent
{
	public FacebookComponent(string gameName, string gameObjectName) : base(gameName, gameObjectName)
	{
		componentName = "FacebookComponent";
	}

	public override bool RunInMainThread
	{
		get { return true; }
	}

	public override void initializeOnMainThread()
	{
		DateTime start = DateTime.UtcNow;

		Log("InitFacebookComponent!");
		
		ShareViralPopup.Init();
		
		FacebookPlugin.init(GAME_OBJECT_NAME);
		
		string uiid = UnityEngine.PlayerPrefs.GetString("facebook_app_user_id", "default");
		// It requests the id only when the stored id is unset (read as "default") or equals
		// "sent"; any other stored value skips the request.
		if(uiid != "default" && uiid != "sent") 
		{
			return;
		}
		
		FacebookPlugin.requestAppUserId();
	}
}
