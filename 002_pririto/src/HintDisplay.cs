/*
 * Runs a loading screen. Start builds a four-frame "loading" caption and two localized hint lists,
 * shows one hint for the destination stored in SceneTransitionManager, and sets backgrounds and
 * hint visibility from that class's static flags. Two coroutines then run until the object is
 * disabled: one cycles the caption every 0.3 seconds, the other picks a new hint every 5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class HintDisplay : MonoBehaviour {
    public UILabel hintLabel;
    public UILabel loadingLabel;

    public GameObject Fairy;
    public GameObject bg;
    public GameObject specialBg;
    public GameObject DaubHint;

    public GameObject RoomIconGrp;
    public GameObject HintGrp;

    private List<string> lobbyHints;
    private List<string> roomHints;

    /// <summary>
    /// Filled in Start with the caption padded by zero to three dots on each side, in the order
    /// AnimateLoading shows them.
    /// </summary>
    string[] loading = new string[4];
    private string loadingText;
    private int loadingTextFrame = 0;

	private void Start () {
        loadingText = Localization.Localize("loading", "LOADING");
        loading[0] = loadingText;
        loading[1] = ". " + loadingText + " .";
        loading[2] = ". . " + loadingText + " . .";
        loading[3] = ". . . " + loadingText + " . . .";

        lobbyHints = new List<string>();
        roomHints = new List<string>();

        // Index 0 of the lobby list is never shown as text: ShowHint replaces it with the DaubHint
        // object.
        lobbyHints.Add(Localization.Localize("loading_hint_2", "below a card means you have numbers\nto daub"));
        lobbyHints.Add(Localization.Localize("loading_hint_3", "Using Powerups greatly increases your chance\nof getting Bingo"));
        lobbyHints.Add(Localization.Localize("loading_hint_4", "Playing more cards increases your chances\nto win"));
        lobbyHints.Add(Localization.Localize("loading_hint_1", "Collection Items are only found in Chests"));
        lobbyHints.Add(Localization.Localize("loading_hint_5", "Some Collections may be completed multiple times"));

        roomHints.Add(Localization.Localize("loading_hint_6", "It’s cheaper to buy Key bundles in the store"));
        roomHints.Add(Localization.Localize("loading_hint_7", "Unlock additional rooms by advancing your\nPlayer Level"));
        roomHints.Add(Localization.Localize("loading_hint_8", "Complete your Daily Goals for additional\nFree Credits"));
        roomHints.Add(Localization.Localize("loading_hint_9", "Quickly advance your Player Level by playing\nhigher cost rooms"));
        roomHints.Add(Localization.Localize("loading_hint_10", "Collect your Login Bonus every 24 hours"));
        roomHints.Add(Localization.Localize("loading_hint_1", "Collection Items are only found in Chests"));
        roomHints.Add(Localization.Localize("loading_hint_5", "Some Collections may be completed multiple times"));

        ShowHint();
        
        // With roomType 0 and play pressed in the game scene, neither branch runs and both
        // backgrounds keep their current state.
        if(SceneTransitionManager.roomType == 0 && SceneTransitionManager.isPlayFromGameScene == false)
        {
            NGUITools.SetActive(specialBg, false);
            NGUITools.SetActive(bg, true);
        }

        if(SceneTransitionManager.roomType == 1)
        {
           NGUITools.SetActive(specialBg, true);
           NGUITools.SetActive(bg, false);
        }

        if(SceneTransitionManager.isPlayFromGameScene == true)
        {
            NGUITools.SetActive(RoomIconGrp, true);
            // Hides the parent under which the transition window places its added objects.
            NGUITools.SetActive(MonoSingleton<SceneTransitionManager>.Instance.getTransitionWindowObject(), false);
        }

        // Slot destinations hide both the hint group and the fairy; any other destination re-shows
        // the hint group.
        if (SceneTransitionManager.isTransitToSlots == true) {
            NGUITools.SetActive(HintGrp, false);
            NGUITools.SetActive(Fairy, false);
        }
        else ResetDisplay();

        loadingLabel.text = loading[0];
        StartCoroutine("AnimateLoading");
        StartCoroutine("ChangeHint");
	}

    private void OnDisable()
    {
        // Stops both loops; only Start launches them, so re-enabling the object does not restart
        // them.
        StopAllCoroutines();
    }

    /// <summary>
    /// transitTo 0 draws from the lobby list and shows the fairy, 1 draws from the room list and
    /// hides it, any other value changes nothing. The integer Random.Range excludes its maximum, so
    /// with five lobby hints the draw is 0 to 4, and 0 shows DaubHint with an empty label.
    /// </summary>
    private void ShowHint()
    {
        int random = 0;

        if(SceneTransitionManager.transitTo == 0)
        {
            random = Random.Range(0, lobbyHints.Count);

            if(random == 0)
            {
                NGUITools.SetActive(DaubHint, true);
                hintLabel.text = "";
            }
            else
            {
                NGUITools.SetActive(DaubHint, false);
                hintLabel.text = lobbyHints[random];
            }
             
            NGUITools.SetActive(Fairy, true);

        }

        if(SceneTransitionManager.transitTo == 1)
        {
            NGUITools.SetActive(DaubHint, false);
            random = Random.Range(0, roomHints.Count);
            hintLabel.text = roomHints[random];
            NGUITools.SetActive(Fairy, false);
        }
    }
    
    /// <summary>
    /// Shows the current frame before advancing and wraps after the last, so frames run 0, 1, 2, 3,
    /// 0 at 0.3 second steps.
    /// </summary>
    private IEnumerator AnimateLoading()
    {
        while (true) 
        {
             loadingLabel.text = loading[loadingTextFrame];
            loadingTextFrame++;

            if(loadingTextFrame > loading.Length - 1)
            {
                loadingTextFrame = 0;
            }

            yield return new WaitForSeconds(0.3f);
        }
    }

     /// <summary>
     /// Waits before each change, so the hint chosen in Start stays for the first 5 seconds.
     /// </summary>
     private IEnumerator ChangeHint()
    {
        while (true) 
        {
            yield return new WaitForSeconds(5f);
            ShowHint();
        }
    }

    public void ResetDisplay()
    {
        NGUITools.SetActive(HintGrp, true);
    }
}
