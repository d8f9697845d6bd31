/*
 * A prompt that records, in a static flag, whether the player left it for the menu scene through
 * the more-games button, and asks OOCFlow to show an ad whenever it is disabled.
 */
using UnityEngine;

public class NetworkBonusPrompt : MonoBehaviour
{

    public static bool TransportingToNetworkBonus = false;

    void OnEnable()
    {
        TransportingToNetworkBonus = false;
    }

    void OnDisable()
    {
        if (OOCFlow.Instance != null)
        {
            OOCFlow.Instance.DisplayAd();
        }
    }

    void onMoreGamesClicked()
    {
        TransportingToNetworkBonus = true;

        if (OOCFlow.Instance != null)
        {
            OOCFlow.Instance.CancelFlow();
        }

        // Deactivating runs OnDisable, so the ad request comes after CancelFlow.
        NGUITools.SetActive(gameObject, false);
        SceneTransitionManager.LoadLevel("Menu_Scene");
    }
}
