/*
 * Re-counts installed games through the bonus manager when clicked.
 */
using UnityEngine;

public class MoreGamesButtonRefresh : MonoBehaviour
{
    void OnClick()
    {
        MoreGamesBonusManager.Instance.OpportuneRefresh();
    }
}
