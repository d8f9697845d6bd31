/*
 * Toggles a target object when enabled, based on the current game room.
 */
using UnityEngine;

public class HideBasedOnGameRoom : MonoBehaviour
{
    [SerializeField]
    GameRoom.Room[] hideIn;
    [SerializeField]
    GameRoom.Room[] showIn;
    [SerializeField]
    GameObject targetToEnableDisable;

    #region MonoBehaviour functions
    void OnEnable()
    {
        foreach (GameRoom.Room roomToHideIn in hideIn)
        {
            if (GameRoom.room == roomToHideIn)
            {
                NGUITools.SetActive(targetToEnableDisable, false);
            }
        }

        // The show list is checked after the hide list, so a room listed in both leaves the target
        // shown. A room in neither list leaves it unchanged.
        foreach (GameRoom.Room roomToShowIn in showIn)
        {
            if (GameRoom.room == roomToShowIn)
            {
                NGUITools.SetActive(targetToEnableDisable, true);
            }
        }
    }
    #endregion
}
