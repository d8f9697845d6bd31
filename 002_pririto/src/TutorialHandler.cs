/*
 * Shows one-time tutorial overlays during a bingo round and remembers in PlayerPrefs which ones
 * have been dismissed, so each appears only until its flag is set. Each Show method checks that
 * flag (and for some, the games-played count or whether the player is new), pauses ball calling
 * and activates its panel. The matching Hide method deactivates the panel, sets the flag to 1,
 * saves prefs and resumes play. The powerup and glow-daub tutorials also lift a control subtree
 * above the overlay by raising widget depths and stretching box colliders, and OnLayoutChange
 * re-aims the pointing hand for the current orientation.
 */
using UnityEngine;

public class TutorialHandler : MonoBehaviour {
	
	/// <summary>
	/// Each key is a PlayerPrefs name whose value above 0 means that tutorial was dismissed, so
	/// changing a string makes its tutorial show again to players who already saw it.
	/// </summary>
	const string POWERTUTOR_KEY = "POWERTUTOR";
	const string GLOWDUAB_KEY = "GLOWDAUB";
	const string AUTODAUB_KEY = "AUTODAUB";
	const string CHECKMARK_KEY = "CHECKMARK";
	const string BINGO_KEY = "BINGO";
    const string SWITCHCARDS_KEY = "SWITCHCARDS";
	
	public GameObject tutorialPage;
	public GameObject handClicker;
	public UILabel messageLabel;
	public GameObject powerupHighlighter;
	public GameObject clickToUse;
	public Transform fromNode;

    public Transform powerupRoot;

    public Transform cardSelectorRoot;
    public Transform cardSelectorRoot_L;

    public GameObject tutorialAutoDaub;
	public GameObject autoDaubLandscape;
	public GameObject autoDaubPortrait;

    public GameObject tutorialCheckMark;

    public GameObject tutorialBingo;

    public GameObject tutorialSwitchCards;

    /// <summary>
    /// These flags mark a tutorial as open, so a repeated Show call skips setup and the
    /// bool-returning ones just return true.
    /// </summary>
    bool isShowingGlowDaub = false;
    bool isShowingPowerUp = false;
    bool isShowingAutoDaub = false;
    bool isShowingCheckMark = false;
    bool isShowingBingo = false;
    bool isShowingSwitchCards = false;

    //Base depth
    public int baseDepth = 50;

    //Instance of the handler
    static TutorialHandler instance = null;
    /// <summary>
    /// Lazily finds the scene's TutorialHandler on first use and caches it; the result is null when
    /// none exists in the scene.
    /// </summary>
    public static TutorialHandler Instance {
        get {
            if (instance == null) { 
				instance = (TutorialHandler) GameObject.FindObjectOfType(typeof(TutorialHandler));
            } 
            return instance;
        }
    }

    /// <summary>
    /// The powerup target is re-read from Powerup on every layout change, while the two glow
    /// targets are set once by ShowGlowDaubTutor.
    /// </summary>
    Vector3 powerupPosition = Vector3.zero;
    Vector3 glowLandscapePosition = Vector3.zero;
    Vector3 glowPortraitPosition = Vector3.zero;

	string POWER_MESSAGE = "Powerups improve your chance to call a BINGO.";
	string DAUB_MESSAGE = "Check mark indicates a number can be daubed on that card.";

    /// <summary>
    /// Moves the hand and fromNode onto the active tutorial's target, keeping each object's own z
    /// so only x and y change; the powerup branch runs before the glow branch, so if both flags
    /// were set the glow placement wins.
    /// </summary>
    void OnLayoutChange()
    {
        if (isShowingPowerUp)
        {
            powerupPosition = Powerup.getInstance().gameObject.transform.position;
            handClicker.transform.position = new Vector3(powerupPosition.x, powerupPosition.y, handClicker.transform.position.z);
            handClicker.transform.eulerAngles = new Vector3(0, 0, 0);
            fromNode.transform.position = new Vector3(powerupPosition.x , powerupPosition.y, fromNode.transform.position.z);
        }

        if (isShowingGlowDaub)
        {
            // Landscape turns the hand 90 degrees about z and portrait 180, each using the target
            // stored for that orientation.
            if (UISavedLayoutsManager.Instance.currentLayoutType == UISavedLayoutType.Landscape)
            { 
               // Copying the hand's z into the stored target lets the whole vector be assigned
               // without changing the hand's depth.
               glowLandscapePosition.z = handClicker.transform.position.z;
               fromNode.transform.position = new Vector3(glowLandscapePosition.x, glowLandscapePosition.y, fromNode.position.z);
               handClicker.transform.position = glowLandscapePosition;
               handClicker.transform.eulerAngles = new Vector3(0, 0, 90);
            }
            else
            {
               glowPortraitPosition.z = handClicker.transform.position.z;
               fromNode.transform.position = new Vector3(glowPortraitPosition.x, glowPortraitPosition.y, fromNode.position.z);
               handClicker.transform.position = glowPortraitPosition;
               handClicker.transform.eulerAngles = new Vector3(0, 0, 180);
            }
        }
        
    }

	//Show description of the powers
	public void ShowPowerupTutor()
	{        
            // Until the powerup key is set, the full overlay opens and ball calling pauses.
            // Afterwards only the click-to-use prompt is shown.
            if (PlayerPrefs.GetInt(POWERTUTOR_KEY, 0) == 0 )
            {
            // The flag must be set before OnLayoutChange, or the hand would not be moved to the
            // powerup.
            isShowingPowerUp = true;
            OnLayoutChange();
			Balls.getInstance().stopCalling();
            MoveDepthForward(powerupRoot);
			messageLabel.text = POWER_MESSAGE;
            NGUITools.SetActive(tutorialPage, true);
            NGUITools.SetActive(powerupHighlighter, true);
		}
		else
		{
			NGUITools.SetActive(clickToUse, true);
		}

				
	}

    //Glow Daub Tutor
    public void ShowGlowDaubTutor(Vector3 portraitPosition, Vector3 landscapePosition)
    { 
        // While already showing, new positions are ignored until HideGlowDaubTutor clears the
        // flag.
        if(isShowingGlowDaub == false)
        {
          // Returns before any state changes, so a dismissed tutorial leaves ball calling running.
          if (PlayerPrefs.GetInt(GLOWDUAB_KEY, 0) > 0 )
              return;
			
            isShowingGlowDaub = true;
			glowPortraitPosition = portraitPosition;
            glowLandscapePosition = landscapePosition;
            OnLayoutChange();
			Balls.getInstance().stopCalling();
			MoveDepthForward (cardSelectorRoot);
            MoveDepthForward (cardSelectorRoot_L);
			messageLabel.text = DAUB_MESSAGE;
            NGUITools.SetActive(tutorialPage, true);
       }
	}

	//Auto Daub Tutorial

	public bool ShowAutoDaubTutor()
    {
        // Returns true while the tutorial is shown or already open, and false only when it was
        // dismissed earlier, so the caller knows whether play is paused.
        if(isShowingAutoDaub == false)
        {
         if (PlayerPrefs.GetInt(AUTODAUB_KEY, 0) > 0 )
                return false;
			   isShowingAutoDaub = true;
               OnLayoutChange();
			   Balls.getInstance().stopCalling ();
               NGUITools.SetActive(tutorialAutoDaub,true);
       }       
         return true;
    }
     
    //Check Mark Tutorial

     public bool ShowCheckMarkTutor()
    {
      
       if(isShowingCheckMark == false)
        {
          // Shown only to players flagged as really new and only until dismissed.
          if (!App.Player.isReallyNew || PlayerPrefs.GetInt(CHECKMARK_KEY, 0) > 0 )
                 return false;
			  isShowingCheckMark = true;
			  Balls.getInstance().stopCalling();
              NGUITools.SetActive(tutorialCheckMark,true);
        }      
        return true;
    }
     
     //Bingo Tutorial
     public bool ShowBingoTutor()
    {
      
       if(isShowingBingo == false)
        {
          // NUM_GAMES defaults to -1 when absent, which blocks the tutorial; it shows only for
          // counts 0 to 2, e.g. 3 returns false.
          if (PlayerPrefs.GetInt(BINGO_KEY, 0) > 0 || PlayerPrefs.GetInt("NUM_GAMES", -1) < 0 || PlayerPrefs.GetInt("NUM_GAMES", -1) > 2)
                 return false;
			  isShowingBingo = true;
			  Balls.getInstance().stopCalling();
              NGUITools.SetActive(tutorialBingo,true);
        }      
        return true;
    }
     
     //Switch cards Tutorial
     public bool ShowSwitchCardsTutor()
    {
      
       if(isShowingSwitchCards == false)
        {
          // Unlike the bingo tutorial there is no upper bound, so any recorded count of 0 or more
          // qualifies.
          if (PlayerPrefs.GetInt(SWITCHCARDS_KEY, 0) > 0 || PlayerPrefs.GetInt("NUM_GAMES",-1) < 0)
                 return false;
			  isShowingSwitchCards = true;
			  Balls.getInstance().stopCalling();
              NGUITools.SetActive(tutorialSwitchCards,true);
        }
        return true;
    }
     
     
     
     


    //Hide Click To Use
    public void HideClickToUse()
    {
        // Skips the call when the prompt is already hidden.
        if (!clickToUse.activeSelf)
            return;
		NGUITools.SetActive(clickToUse,false);
    }


    void HideGlowDaubTutor()
    { 
       // The guard checks tutorialPage, which the powerup tutorial also uses, so it passes
       // whenever either tutorial has that page open.
       if(!tutorialPage.activeSelf)
            return;
        isShowingGlowDaub = false;
        MoveDepthBackward(cardSelectorRoot);
        MoveDepthBackward(cardSelectorRoot_L);
        NGUITools.SetActive(tutorialPage, false);
        // The flag is written before play resumes and Save flushes it, so the tutorial stays
        // dismissed after a restart.
        PlayerPrefs.SetInt(GLOWDUAB_KEY, 1);
	    Balls.getInstance().startCalling();
        PlayerPrefs.Save();
    }

    //Hide The Tutorial
    void HidePowerupTutor()
    { 
		if(!tutorialPage.activeSelf)
            return;
        isShowingPowerUp = false;
        MoveDepthBackward(powerupRoot);
        NGUITools.SetActive(tutorialPage, false);
        NGUITools.SetActive(powerupHighlighter, false);
        PlayerPrefs.SetInt(POWERTUTOR_KEY, 1);
	    Balls.getInstance().startCalling();
        PlayerPrefs.Save();
    }



    //Hide autoDaub
    void HideAutoDaubTutor()
    {
        // Instead of resuming ball calling, this hide shows the good-luck message and starts the
        // ready-go effect as a coroutine on this component.
        if (!tutorialAutoDaub.activeSelf)
            return;
        isShowingAutoDaub = false;
        NGUITools.SetActive(tutorialAutoDaub, false);
        PlayerPrefs.SetInt(AUTODAUB_KEY, 1);
        Balls.getInstance().showGoodLuck(true);
		StartCoroutine (VFX_Manager.Instance.DoReadyGOEffect ());
        PlayerPrefs.Save();
    }
    
    //Hide Check Mark Tutor
    void HideCheckMarkTutor()
    {
       if(!tutorialCheckMark.activeSelf)
            return;
        isShowingCheckMark = false;
        NGUITools.SetActive(tutorialCheckMark, false);
        PlayerPrefs.SetInt(CHECKMARK_KEY, 1);
	    Balls.getInstance().startCalling();
        PlayerPrefs.Save();
    }
     
     //Hide Bingotutor
    void HideBingoTutor()
    {
       if(!tutorialBingo.activeSelf)
            return;
        isShowingBingo = false;
        NGUITools.SetActive(tutorialBingo, false);
        PlayerPrefs.SetInt(BINGO_KEY, 1);
	    Balls.getInstance().startCalling();
        PlayerPrefs.Save();
    }
    
    //Hide SWITCH CARDS
    void HideSwitchCardsTutor()
    {
       if(!tutorialSwitchCards.activeSelf)
            return;
        isShowingSwitchCards = false;
        NGUITools.SetActive(tutorialSwitchCards, false);
        PlayerPrefs.SetInt(SWITCHCARDS_KEY, 1);
	    Balls.getInstance().startCalling();
        PlayerPrefs.Save();
    }
     
     


    /// <summary>
    /// Recursively adds baseDepth to every UIWidget in the subtree and multiplies each box
    /// collider's z size by 5000 so it sits over the overlay; e.g. depth 10 becomes 60 and a
    /// collider z of 0 is first set to 1, then becomes 5000.
    /// </summary>
    void MoveDepthForward(Transform rootObject)
    {
        UIWidget widget = rootObject.GetComponent<UIWidget>();
        if (widget != null) {
            widget.depth = widget.depth + baseDepth;
        }
        
        BoxCollider collider = rootObject.collider as BoxCollider;
        if (collider != null) {
            // A z of 0 would stay 0 after multiplying, so it is forced to 1 first.
            if (collider.size.z <= 0)
                collider.size = new Vector3(collider.size.x, collider.size.y, 1);
            Vector3 center = collider.size;
            center.z = center.z * 5000;
            collider.size = center;
        }
        
        foreach (Transform childTransform in rootObject) {
            MoveDepthForward (childTransform);
        }
    }

    /// <summary>
    /// Reverses MoveDepthForward on the same subtree, so calls must pair on the same root with an
    /// unchanged baseDepth or depths drift; a z forced from 0 to 1 comes back as 1, since 5000 /
    /// 5000 = 1.
    /// </summary>
    void MoveDepthBackward(Transform rootObject) {
        
        UIWidget widget = rootObject.GetComponent<UIWidget>();
        
        if (widget != null) {
            widget.depth = widget.depth - baseDepth;
        }
        
        BoxCollider collider = rootObject.collider as BoxCollider;
        if (collider != null) {
            Vector3 center = collider.size;
            center.z = center.z / 5000;
            collider.size = center;
        }
        
        foreach (Transform childTransform in rootObject) {
            MoveDepthBackward (childTransform);
        }
    }
}
