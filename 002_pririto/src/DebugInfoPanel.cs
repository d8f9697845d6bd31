/*
 * Shows a stack of named debug lines, each a clone of a hidden template label, kept in infoLabels
 * under its name and laid out by a UITable. Once every tickInterval seconds, Update repositions
 * the table and rewrites the screen size, run time, video-ad and ad lines.
 * DebugInfoPanelInitialRefresh also adds the game name and the font list. AddInfo creates a line,
 * UpdateInfo creates it if needed and then rewrites its text, and Clear destroys every created
 * line. Texts use NGUI color tags: [44ffff] opens a color and [-] closes it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Sockets;
using System.Text;

public class DebugInfoPanel : MonoBehaviour
{
	[SerializeField]
	public UILabel label;

	[SerializeField]
	public UITable table;

	Localization localization;

	/// <summary>
	/// Seconds since the last refresh. It is reset to zero rather than reduced, so any time past
	/// the interval is dropped.
	/// </summary>
	private float accumulatedTime = 0;
	protected string infoText = string.Empty;
	protected Dictionary<string, UILabel> infoLabels = new Dictionary<string, UILabel>();

	private float tickInterval = 1;

	void Start()
	{
		localization = FindObjectOfType(typeof (Localization)) as Localization;

		// The template is hidden. AddInfo clones it under the same parent and activates each
		// clone.
		NGUITools.SetActive(label.gameObject, false); // "prefab"
		table.Reposition();
	}

	void Update()
	{
		accumulatedTime += Time.deltaTime;
		if (accumulatedTime < tickInterval)
		{
			return;
		}

		accumulatedTime = 0;
		table.Reposition();

		DebugInfoPanelUpdateInfo(); // always update
	}

	/// <summary>
	/// Called from DebugInfoPanel.cs
	/// </summary>
	private void DebugInfoPanelUpdateInfo()
	{
		UpdateInfo("Screen Size", ScreenInfo(), true);
		UpdateInfo("Time Since Start", "Time Since Start: " + Time.time.ToString("n2"), false);
		UpdateInfo("Video Ad Info", VideoAdInfo(), false);
		UpdateInfo("Ads Info", AdInfo(), true);
	}

	/// <summary>
	/// debug purposes only. shows screen width, height, and active fonts.
	/// </summary>
	public void DebugInfoPanelInitialRefresh()
	{
		// AddInfo ignores names that already exist, so Game Name and Font Info keep their first
		// text, and Update never refreshes them.
		AddInfo("Game Name", BingoApp.getGame().ToString(), false);
		UpdateInfo("Screen Size", ScreenInfo(), true);
		UpdateInfo("Time Since Start", Time.time.ToString("n2"), false);
		AddInfo("Font Info", FontInfo(), true);
		UpdateInfo("Video Ad Info", VideoAdInfo(), false);
		UpdateInfo("Ads Info", AdInfo(), true);
	}

	private string VideoAdInfo()
	{
		return 
			"[44ffff]%%%%%%% VIDEOS INFO %%%%%%%[-] " 
			+ "\n AdsWrapper.videoRewardsAvailable(): " + AdsWrapper.VideoRewardsAvailable() + " ... " 
			+ "\n ***** Application.isEditor: " + Application.isEditor 
			+ "\n ***** AdsWrapper.IsPurchaser(): " + AdsWrapper.IsPurchaser() 
			+ "\n ***** AdsWrapper.videoRewardsCount: " + AdsWrapper.videoRewardsCount
			+ "\n SponsorPayPluginManager.OffersAvailable: " + SponsorPayPlugin.OffersAvailable
			;
	}

	private string AdInfo()
	{
		return "[[44ffff]####### ADS INFO #######[-] " 
			+ "\n AdsWrapper.initialized: " + AdsWrapper.initialized 
			+ "\n AdsWrapper.gamesPlayed: " + AdsWrapper.gamesPlayed + "/" + AdsWrapper.GamesToShowInterstitials 
			+ "\n AdsWrapper.gamesToShowInterstitials: " + AdsWrapper.GamesToShowInterstitials 
			+ "\n$%$%$%$%$%$%$%$%$%$%$ AdsWrapper.InterstitialOOCEnabled(): " + AdsWrapper.InterstitialOOCEnabled()
			+ "\n AdsWrapper.InterstitialAdsEnabled(): " + AdsWrapper.InterstitialAdsEnabled() + " ... "
			+ "\n ~~~~~ AdsWrapper.initialized: " + AdsWrapper.initialized 
			+ "\n ~~~~~ AdsWrapper.IsPurchaser(): " + AdsWrapper.IsPurchaser() 
			+ "\n ~~~~~ RemoveAdsPurchasedHandler.PurchasedRemoveAds: " + RemoveAdsPurchasedHandler.PurchasedRemoveAds 
			+ "\n ~~~~~ AdsWrapper.specificGameLogic() [FEATURE LOCKER 'ADS']: " + AdsWrapper.CanShowAds()
			+ "\nApp.Player.TotalPurchase: " + App.Player.TotalPurchase
			+ "\n";
	}

	/// <summary>
	/// Will display the screen size
	/// </summary>
	/// <returns>
	/// e.g., 640x960
	/// </returns>
	private string ScreenInfo()
	{
		// For 640x960 this gives "640x960 [999999]AR: 0.667[-]", which is the width-to-height
		// ratio to three decimals, shown in gray.
		return Screen.width + "x" + Screen.height + " [999999]AR: " + ((float)Screen.width / (float)Screen.height).ToString("n3") + "[-]";
	}

	private string FontInfo()
	{
		// FindObjectsOfTypeAll also returns loaded font assets that no scene object uses. Dynamic
		// fonts are listed in pink, fonts with a replacement in gray, and others plain.
		UnityEngine.Object[] fonts = Resources.FindObjectsOfTypeAll(typeof (UIFont));
		string s = "\nUIFonts (" + fonts.Length + ")\n ";
		foreach (UIFont font in fonts)
		{
			if (font.isDynamic)
				s += "[ffccdd]" + font.name + "(dynamic)[-]\n";
			else if (font.replacement != null)
			{
				s += "[bbbbcc]" + font.name + "(ref)[-]\n";
			}
			else
				s += font.name + "\n";
		}
		return s;
	}
    
	private string LanguageInfo()
	{
		// Combines Unity's system language, the .NET current and UI cultures, the saved i18n
		// preference and the language of the Localization found in Start.
		return "\nSystem Language : " + Application.systemLanguage.ToString()
		+ "\n System CultureInfo : " + System.Globalization.CultureInfo.CurrentCulture.Name + " / " + System.Globalization.CultureInfo.CurrentCulture.Parent.Name
		+ "\n System CurrentUICulture : " + System.Globalization.CultureInfo.CurrentUICulture.Name
		+ "\n PlayerPrefs i18n: " + PlayerPrefs.GetString("i18n")
		+ "\n Localization: " + localization.currentLanguage;
	}
	
	private string CurrentLevelInfo()
	{
		return 
		"\n[ff4499]" + LevelManager.CurrentLevel.levelName + "[-]" 
			+ "\n  [999999]price:[-] " + LevelManager.CurrentLevel.price.ToString("0.00") 
			+ "  [999999]hasPowerSpins:[-] " + LevelManager.CurrentLevel.hasPowerSpins 
			+ "  [999999]miniGame:[-] " + LevelManager.CurrentLevel.miniGame;
	}
	
	private string GetActiveWindows()
	{
		return "[999999]Active windows: [-]" + AbstractWindowsManager.Instance.DebugGetActiveWindowsCount()
		+ "\n[999999]Queued Windows: [-]" + AbstractWindowsManager.Instance.DebugGetQueuedWindowsCount()
		+ "\n[5555ff]" + AbstractWindowsManager.Instance.DebugGetActiveWindowNames() + "[-]" 
		+ "\n" + AbstractWindowsManager.Instance.DebugGetQueuedWindowsList();
	}
	
	public void AddInfo(string name, string text, bool showName = true)
	{
		// The name is both the dictionary key and the clone's GameObject name, and Clear relies on
		// that name to find the clone. A repeated name leaves the existing line untouched.
		if (infoLabels.ContainsKey(name))
			return;
		
		GameObject go = NGUITools.AddChild(label.transform.parent.gameObject, label.gameObject, false);
		go.name = name;
		        
		UILabel uiLabel = go.GetComponent<UILabel>();
		uiLabel.enabled = true;
		NGUITools.SetActive(go.gameObject, true);

	    // cyan color
		if (showName)
		{
			uiLabel.text = "[44ffff]" + name + " : [-]" + text;  
		}
		else
		{
			uiLabel.text = text;    
		}

		uiLabel.MakePixelPerfect();

		infoLabels.Add(name, uiLabel);
	}
	
	public void UpdateInfo(string name, string text, bool showName = true)
	{
		// A missing line is first created with its name shown, then rewritten below in the format
		// the caller asked for.
		if (!infoLabels.ContainsKey(name))
		{
			AddInfo(name, text, true);
		}
		
		UILabel uiLabel = infoLabels[name];
		
		// cyan color
		if (showName)
		{
			uiLabel.text = "[44ffff]" + name + " : [-]" + text;     
		}
		else
		{
			uiLabel.text = text;
		}
	}

	public void Clear ()
	{
		foreach (string labelName in infoLabels.Keys)
		{
			// Only the created clones are keyed in infoLabels, so the template survives. After
			// Clear, new AddInfo calls start from an empty set.
			if (label.transform.parent.FindChild(labelName) != null)
			{
				Destroy(label.transform.parent.FindChild(labelName).gameObject);	
			}
		}
	
		infoLabels.Clear();
		table.Reposition();
	}

}
