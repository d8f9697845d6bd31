/*
 * Drives automated UI testing by injecting fake touches into every active NGUI camera at screen
 * points supplied by an externally assigned bot delegate. A low-resolution heat map in the red
 * channel records recently touched spots so that new points avoid them, and it is cooled on a
 * separate timer. When a pressed object's name contains the configured search string, the pilot
 * switches itself off and takes one screenshot on the next LateUpdate. Hosts must assign
 * LoadAutoPilotBot and PerformAutoPilotBotAction before Start runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AutoPilot : MonoBehaviour {
    private bool isOn;
    public bool IsOn { set { isOn = value; } get { return isOn; } }
    public static string lookForThisNameStatic;
    public string lookForThisName = "NOTHINGNAMEDLIKETHIS";
    
    private bool takeScreen;
    public static bool takeScreenStatic;

    public float autoPilotUpdateSpeed = 0.5f;
    public float heatMapCoolDownSpeed = 1f;
    public float heatMapScaleDown = 4f;

    /// <summary>
    /// Delegates are set by outside code; their getters are private, so only this class can invoke
    /// them.
    /// </summary>
    public static Action LoadAutoPilotBot { private get; set; }
    public static Func<AutoPilotPosition> PerformAutoPilotBotAction { private get; set; }

    public static Action<int> ReloadAction { private get; set; }

    public static Func<bool> CheckBalance { private get; set; }

    // data
    private Dictionary<string, GameObject> nameToObjectHierarchyMap = new Dictionary<string, GameObject>();
    
    // heat
    public Texture2D heatMap;
    private Color32[] heatMapPixels;
    public bool visualize;
	public static bool visualizeStatic;

    public static bool isOnStatic = false;

    static AutoPilot _instance;
    /// <summary>
    /// Lazily finds the first AutoPilot in the scene and caches it; the static callbacks below
    /// reach instance state through it.
    /// </summary>
    public static AutoPilot Instance
    {
        get
        {
            if (_instance == null) { 
                _instance = FindObjectOfType<AutoPilot>(); 
            }
            return _instance;
        }
    }
    
    void Start()
    {
        if (isOn)
        {
            // Without both bot delegates the pilot stays idle, because nothing schedules the
            // timers.
            if (LoadAutoPilotBot == null || PerformAutoPilotBotAction == null) {
                Debug.LogError(" Failed to init the AutoPilot Bot! LoadAutoPilotBot " );
                return;
            }
            LoadAutoPilotBot();
            
            isOnStatic = isOn;
            lookForThisNameStatic = lookForThisName;
            takeScreenStatic = takeScreen;
			visualizeStatic = visualize;   
            // Run is called before the heat map exists; the timers first fire only after their
            // delays, by which point the texture and pixel array are built.
            Run();
            heatMap = new Texture2D((int)(Screen.width/heatMapScaleDown), (int)(Screen.height/heatMapScaleDown));
            heatMap.name = "AutoPilot_HM";
            heatMapPixels = heatMap.GetPixels32();
            // This local shadows the 122 threshold field, so every pixel starts fully cool.
            byte hotVal = 0; // notice 0 here!
            for (int i = 0; i < heatMapPixels.Length; i++) {
                heatMapPixels[i].r = hotVal;
                heatMapPixels[i].g = hotVal;
                heatMapPixels[i].b = hotVal;
            }
        }
    }

	// check game state periodically to run
	public void Run()
	{
		InvokeRepeating("doAutoPilot", autoPilotUpdateSpeed, autoPilotUpdateSpeed);
        InvokeRepeating("coolHeatMap", heatMapCoolDownSpeed, heatMapCoolDownSpeed);
	}

	void recurseHierarchy(Transform target)
	{
		if((bool)target.GetComponent<UIEventListener>())
		{
			// Keys are full hierarchy paths; Dictionary.Add throws if two listeners share the same
			// path.
			nameToObjectHierarchyMap.Add(NGUITools.GetHierarchy(target.gameObject), target.gameObject);
		}
		if(target.childCount == 0)
		{
			return;
		}
		
		for(int i=0;i<target.childCount;i++)
		{
			recurseHierarchy(target.GetChild(i));
		}
	}

#region auto pilot

#region General Data

	public static bool stopPlaying = false;

	public static bool CheckedFreePlayer;
    public static bool ClubsChecked;

	/// <summary>
	/// Runs every autoPilotUpdateSpeed seconds; it sends nothing once isOn is cleared, and releases
	/// held touches while stopPlaying is set.
	/// </summary>
	void doAutoPilot()
	{
        int winCount = UICamera.mList.Count;

        if (!isOn) { return; }

        if (stopPlaying) {
            ResetFakeTouch();
            return;
        }

        generateFakeTouch();     
        for (int i=0; i<winCount; ++i)
        {
            if (UICamera.mList[i].isActiveAndEnabled) { UICamera.mList[i].AddFakeTouch(screenX, screenY); }
        }
    }

	
    public void ResetFakeTouch()
    {
        int winCount = UICamera.mList.Count;
        for (int i=0; i<winCount; ++i)
        {
            if (UICamera.mList[i].isActiveAndEnabled)
            { UICamera.mList[i].resetFakeTouch();}    
        }    

    }

    float screenX, screenY;
    bool isCool = false;
    int pixelIndex;
    byte hotVal = 122;

#region heat map
    /// <summary>
    /// Each tick lowers red by 5, so a freshly touched pixel at 255 needs 27 ticks (255 - 135 =
    /// 120) to fall below the threshold of 122.
    /// </summary>
    void coolHeatMap()
    {
        for (int i = 0; i < heatMapPixels.Length; i++)
        {
            int pixR = heatMapPixels[i].r;
            heatMapPixels[i].r = (byte)Mathf.Max(0, pixR - 5);
        }
    }
#endregion
    
    void generateFakeTouch()
    {
        // loop to find the coolest pointy
        isCool = false;

        int timesLooped = 0;
        // Asks the bot for up to 100 candidates; if all are hot, the last one is still used.
        while (!isCool && timesLooped < 100)
        {
            timesLooped++;

            AutoPilotPosition pos = PerformAutoPilotBotAction();
            screenX = pos.X;
            screenY = pos.Y;

            pixelIndex = getFlatPixelIndex((int)(screenX / heatMapScaleDown), (int)(screenY / heatMapScaleDown));
            
            if (heatMapPixels[pixelIndex].r < hotVal) { isCool = true; }
        }

        // Marks the chosen spot fully hot so it will not be picked again until it cools.
        heatMapPixels[pixelIndex].r = 255;
        
        if (visualize)
        {
            heatMap.SetPixels32(heatMapPixels);
            heatMap.Apply();
        }
    }

    /// <summary>
    /// Shifts both coordinates down by one, clamped at zero, with a row stride of width - 1; for
    /// example, x=10 and y=3 with width 100 give 9 + 99*2 = 207.
    /// </summary>
    int getFlatPixelIndex(int x, int y)
    {
        y = Mathf.Max(0, y-1);
        x = Mathf.Max(0, x-1);
        return (x) + ((heatMap.width-1) * y);
    }
#endregion

#region CallBacks

    public static void didSendOnPress( GameObject sentTo) {
        if ((bool)sentTo) {
            if (visualizeStatic) {
                Debug.Log("AutoPilot sent OnPress to: " + sentTo.name);
            }

			// A match stops further touches and asks LateUpdate to capture the screen.
			if(sentTo.name.Contains(lookForThisNameStatic))
			{
				Instance.isOn = false;
                Instance.takeScreen = true;
			}
        }   
	}


    void LateUpdate()
    {
        if (takeScreen)
        {
            takeScreen = false;
            // Captures once, because the flag is cleared first; the timestamp keeps file names
            // distinct.
            Application.CaptureScreenshot("Autopilot_" + lookForThisName + "_" + Time.realtimeSinceStartup);
        }
    }
#endregion
	
#endregion

    /// <summary>
    /// Releases active fake touches before reloading so that no press stays held across the reload.
    /// </summary>
    public static void UseReloadAction(int i)
    {
        Instance.ResetFakeTouch();
        ReloadAction(i);
        LoadAutoPilotBot();


    }

    public static bool CheckCredits()
    {
        return CheckBalance();
    }

    void OnLevelWasLoaded(int level)
    {
        if (IsOn)
        {
            ReloadAction(level);
            LoadAutoPilotBot();
        }
    }

}
