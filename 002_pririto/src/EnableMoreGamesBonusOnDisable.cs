/*
 * When this object is disabled and the bonus can be collected, queues the UIMoreGamesBonus window
 * at the serialized priority.
 */
using UnityEngine;

public class EnableMoreGamesBonusOnDisable : MonoBehaviour {

    [SerializeField]
    private int priority = 128;

    private void OnDisable()
    {
        if (MoreGamesBonusManager.Instance != null && MoreGamesBonusManager.CanCollect == true)
        {
            ConnectionlessPopupManager.EnableWindow<UIMoreGamesBonus>(priority);
        }
    }
}
