/*
 * Share popup driven by the static Mode, which is either pinterest or facebook. Init gets the
 * window from ConnectionlessPopupManager and requests the viral image. The loaded texture is
 * cached statically, so later instances show it in Start. DoShare opens the Facebook share dialog
 * or a Pinterest pin in portrait. Native callbacks or the app resuming close the popup, and for
 * Pinterest closing also restores orientation. When enabled in pinterest mode, the popup
 * deactivates itself at once. Otherwise it shows only the button and explanation that match Mode.
 */
using System;

using UnityEngine;
using pririto.net;
using System.IO;

public class ShareViralPopup:MonoBehaviour
{
	public static bool imageSuccess = false;


	public static string Mode = "pinterest";
	
	public UITexture texture;
	
	

	public GameObject PinterestButton;
	public GameObject FacebookButton;
	
	[SerializeField]
	private GameObject PinterestExplanation;
	[SerializeField]
	private GameObject FacebookExplanation;
	
	private UISavedLayoutType savedLayout;
	private bool hasLaunched;
	

	static Texture2D _downloadTexture;

	void Start()
	{
		// The texture comes from the static cache, which stays null until some instance has
		// received an image.
		texture.mainTexture = (Texture)_downloadTexture; 
		
		
		
		
	}


	
	void OnEnable()
	{
		if ( Mode == "pinterest" )
		{
			NGUITools.SetActive(gameObject, false);
			return;
		}
		
		NGUITools.SetActive(PinterestButton, Mode == "pinterest");
		NGUITools.SetActive(FacebookButton, Mode == "facebook");
		NGUITools.SetActive(PinterestExplanation, Mode == "pinterest");
		NGUITools.SetActive(FacebookExplanation, Mode == "facebook");
		
		
	}


	
	
	
	
	public static void Init()
	{
		ShareViralPopup window = ConnectionlessPopupManager.GetWindow<ShareViralPopup>();
		window.init();
	}
	
	public void init()
	{
		// Appending the current tick count makes each request URL different.
		string path = App.Config.GetServerURL() + App.Config.twitterViralImage + "&v=" + DateTime.UtcNow.Ticks.ToString();
		
		string fileName = "lol.png";
		
		ImageRequest iRequest = new ImageRequest(path, fileName, onImageLoaded, false, false, true);
		
		// A file already downloaded earlier is published as the path for the Twitter image.
		if(File.Exists(iRequest.PathToDownloadedImage))
		{
			BingoGoalSet.TwitterPathToImage = iRequest.PathToDownloadedImage;
		}

		// When the image is not stored locally yet, the method returns here and leaves loading to
		// the request's callback.
		if (! ImageRequest.ImageInLocal(fileName))
		{
			return;
		}
		
		// A local image is applied straight away through the same callback.
		onImageLoaded(iRequest.imageTexture);
		

	}
	
	public void onImageLoaded(Texture2D t)
	{
		// A null texture leaves the cached texture and imageSuccess unchanged.
		if(t == null)
		{
			
			return;
		}
		
		_downloadTexture = t;
		texture.mainTexture = (Texture)_downloadTexture;
		imageSuccess = true;

		
		
	}
	
	
	private void DoShare()
	{
		if ( Mode == "facebook" )
		{
			FacebookPlugin.ShareDialog();
			NGUITools.SetActive(gameObject, false);
			return;
		}
		
		if ( Mode == "pinterest" )
		{
			string viralPath = App.Config.GetServerURL() + App.Config.pinterestViralImage + "&v=" + DateTime.UtcNow.Ticks.ToString();
			
			string pinMessage = App.Config.pinterestViralText + " " + App.Config.recommenderUrl;
			
			// portrait
			Screen.orientation = ScreenOrientation.Portrait;
			
			
			PinterestPlugin.PinIt(App.Config.recommenderUrl, viralPath, pinMessage);
			return;
		}
	}
	
	// iOS specific
	private void NativeCallback(string message)
	{
		// "complete" only marks the share as launched. Any other message closes the popup at once.
		if ( message == "complete" )
		{
			this.hasLaunched = true;
			return;
		}
		
		this.closePopup();
	}
	
	// Android specific
	private void OnApplicationPause(bool pauseState)
	{
		// Closing happens on the first resume after a launch, and the flag is cleared so it does
		// not happen twice.
		if ( this.hasLaunched && !pauseState )
		{
			this.hasLaunched = false;
			this.closePopup();
		}
	}
	
	private void closePopup()
	{
		if ( gameObject.activeSelf && Mode == "pinterest" )
		{
			// In portrait, orientation is forced to LandscapeLeft before AutoRotation is restored.
			if ( this.savedLayout == UISavedLayoutType.Portrait )
			{
				Screen.orientation = ScreenOrientation.LandscapeLeft;
			}
			Screen.orientation = ScreenOrientation.AutoRotation;
		}
		
		NGUITools.SetActive(gameObject, false);
	}
	
	private void SaveFacebookAppId( string userAppId )
	{
	}
}
