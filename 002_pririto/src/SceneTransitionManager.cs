using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Class used to manager scene transitions and nothing else.
/// </summary>
public class SceneTransitionManager : MonoSingleton<SceneTransitionManager>
{
    /// <summary>
    /// Static flags read by HintDisplay and reset by TransitionWindow across scene loads.
    /// </summary>
    public static int roomType = 0;       // 0 = Lobby = Normal Room, 1 = Special Rooms
    public static bool isPlayFromGameScene = false;   // TRUE if play button is pressed from GameScene
    public static bool isSpecialRooms = false;        //TRUE if scene transition is coming from special rooms
    public static bool isTransitToSlots = false;

    public static int transitTo = 0;   // 0 = Lobby, 1 = Room;
    public static class Scene { public const int NONE = -1; }   // no transition target
    
    [SerializeField]
    private GameObject ParentForWindow;   
    
    [SerializeField]
    private GameObject TransitionScreenPrefab;

    [SerializeField]
    private TransitionWindow TransitionWindowInstance;

    [SerializeField]
    private GameObject m_carousel;// make sure this variable is set using FindWithTag

    /// <summary>
    /// Persists across scenes; a later duplicate destroys itself.
    /// </summary>
    private void Awake()   //We need this to awake even if the scene is changed so we can find the owner of LoadTimer script.
	{		
		if (MonoSingleton<SceneTransitionManager>.Instance != null && MonoSingleton<SceneTransitionManager>.Instance != this)
		{
			NGUITools.Destroy(this.gameObject);
		}

        // Still runs for a duplicate, though Destroy takes effect at the end of the frame.
        DontDestroyOnLoad(gameObject);
	}

    /// <summary>
    /// Loads the level.
    /// </summary>
    /// <returns>null</returns>
    /// <param name="sceneName">Scene name.</param>
    public static void LoadLevel(string sceneName)
    {
        // Sets the flags that HintDisplay reads before the loading screen starts.
        if (sceneName == "Game_Scene")
            transitTo = 1;
        else
            transitTo = 0;

        if (sceneName == "SlotsLite_MainMenu")
            isTransitToSlots = true;
        else
            isTransitToSlots = false;

       // Also sets transitTo, so both overloads give the same result.
       LoadLevel(sceneName, new List<GameObject>());
    }

	/// <summary>
	/// Loads the level.
	/// </summary>
	/// <returns>null</returns>
	/// <param name="sceneName">Scene name.</param>
	public static void LoadLevel(string sceneName, List<GameObject> addObjectsToTransition)
	{
        // Direct callers of this overload leave isTransitToSlots as it was.
        if (sceneName == "Game_Scene")
            transitTo = 1;
        else
            transitTo = 0;

        MonoSingleton<SceneTransitionManager>.Instance.ExecuteTransition(addObjectsToTransition);
        // Stops any pending load so only the newest request loads a scene.
        MonoSingleton<SceneTransitionManager>.Instance.StopAllCoroutines();
        // The scene loads after a 1.5 second delay so the loading screen can fade in.
        MonoSingleton<SceneTransitionManager>.Instance.StartCoroutine(MonoSingleton<SceneTransitionManager>.Instance.LoadIt(sceneName, 1.5f));
		
	}

    private IEnumerator LoadIt(string sceneName, float secondsToWait)
    {
        yield return new WaitForSeconds(secondsToWait);
        MonoSingletonSelfGenerating<LoadTimer>.Instance.StartTimer(Application.loadedLevelName + " -> " + sceneName, true);

        // Reshows the carousel hidden in ExecuteTransition before the scene switches.
        if(m_carousel)
        {
            NGUITools.SetActive(m_carousel, true);
        }

        SLCWrapper.LoadLevel(sceneName);
    }
	
	private void ExecuteTransition(List<GameObject> additionalObjects)
	{
        //I added this code to find the correct loading screen message and hide the one that is hidden
        if (transitTo == 1)
        {
            if (roomType == 0)
            {
                // Only room transitions hide a carousel, and the tag chosen depends on roomType.
                m_carousel = GameObject.FindWithTag("Carousel");
            }

            if (roomType == 1)
            {
                m_carousel = GameObject.FindWithTag("SpecialCarousel");
            }

            if(m_carousel != null)
            {
                NGUITools.SetActive(m_carousel, false);
            }

            
        }

        // A new transition window is made for every load; each one destroys itself after the next
        // scene loads.
        GameObject go = NGUITools.AddChild(ParentForWindow, TransitionScreenPrefab, false);
        TransitionWindowInstance = go.GetComponent<TransitionWindow>();
		
		// Null entries are skipped; each object is reparented into the window and activated.
		foreach (GameObject obj in additionalObjects)
		{
			if (obj == null)
			{
				continue;
			}

			TransitionWindowInstance.AddObjectToDisplay(obj);
			NGUITools.SetActive(obj, true);
		}
		
        TransitionWindowInstance.StartTransition();
	}
    /// <summary>
    /// Throws if no transition has run yet, since TransitionWindowInstance would be unset.
    /// </summary>
    public GameObject getTransitionWindowObject() { return TransitionWindowInstance.getObjectsParent().gameObject; }
}
