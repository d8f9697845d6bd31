/*
 * On click, shows video rewards, sets the static Game.hasWatchedVideo flag, then hides the
 * WatchVideosPopupStandalone window.
 */
using UnityEngine;

public class WatchVideoButton : MonoBehaviour
{

    private void OnClick()
    {
        AdsWrapper.ShowVideoRewards();
        Set2xReward();
        WatchVideosPopupStandalone windowScript = ConnectionlessPopupManager.GetWindow<WatchVideosPopupStandalone>();
        NGUITools.SetActive(windowScript.gameObject, false);
    }

    private void Set2xReward()
    {
        Game.hasWatchedVideo = true;
    }
}
