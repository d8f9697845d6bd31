/*
 * Holds the how-to-play pages for one room and shows one page at a time by index. It also posts
 * "ResetCurrEvent", which HowToPlayPopup handles while enabled.
 */
using UnityEngine;
using pririto;

public class HowToPlayRoomGroup : MonoBehaviour
{
    public GameRoom.Room room;

    [SerializeField]
    private GameObject[] howToPlayGroup;

    private int numOfPages;

    private void OnEnable()
    {
        // The count is set only on enable, so getNumOfPages returns 0 before this object has been
        // enabled.
        numOfPages = howToPlayGroup.Length;
    }

    public void showGameHowToPlay(int pageNum)
    {
        for (int i = 0; i < howToPlayGroup.Length; ++i)
        {
            // Only the page at pageNum is active. An index out of range hides every page.
            if (i == pageNum)
                NGUITools.SetActive(howToPlayGroup[i], true);
            else
                NGUITools.SetActive(howToPlayGroup[i], false);
        }
    }

    public int getNumOfPages()
    {
        return numOfPages;
    }

    private void resetEvent()
    {
        NotificationCenter.DefaultCenter.PostNotification(this, "ResetCurrEvent");
    }
}
