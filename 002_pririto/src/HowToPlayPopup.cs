/*
 * Pages through how-to-play screens, either the room-specific set created for the current room or
 * a shared mega-cards set. The room set is created once in Awake. Each enable returns to page 0
 * and shows the current mode's page, and the arrows are updated after every page change. The popup
 * also forwards a "ResetCurrEvent" notification to the rules popup so the stored event can be
 * restarted.
 */
using UnityEngine;

public class HowToPlayPopup : MonoBehaviour {
    [SerializeField]
    private HowToPlayRoomGroup[] howToPlayRoomGroupPrefabs;
    [SerializeField]
    private GameObject howToPlayRoomGroupParent;
    [SerializeField]
    private GameObject megaCardsGroup;
    [SerializeField]
    private GameObject[] megaCardsHowToPlay;
    [SerializeField]
    private GameObject leftArrow;
    [SerializeField]
    private GameObject rightArrow;

    private int pageNo;
    private GameEvent currEvent;

    private bool showMegaCardsInfo;
    private HowToPlayRoomGroup howToPlayRoomGroup;
	void Awake () 
    {
        // Runs once, so the room group matches the room active when this popup was first created.
        getGameHowToPlay();
	}

    private void OnEnable()
    {
        // Listens only while enabled, and the listener is removed in OnDisable.
        NotificationCenter.DefaultCenter.AddObserver(this, "ResetCurrEvent");

		if (GameRoom.room == GameRoom.Room.WaterWell)
		{
			MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.WATERWELL_DROP);
		}

        pageNo = 0;
        // Uses the current showMegaCardsInfo value, so isMegaCardsInfo must be called before the
        // popup is enabled to open in mega-cards mode.
        showGameHowToPlay();
    }

    private void OnDisable()
    {
        NotificationCenter.DefaultCenter.RemoveObserver(this, "ResetCurrEvent");
        // Clearing the flag here makes the next opening default to the room pages.
        showMegaCardsInfo = false;
    }

    private void getGameHowToPlay()
    {
        for (int i = 0; i < howToPlayRoomGroupPrefabs.Length; ++i)
        {
            // The first prefab whose room matches the current room is created and used, and later
            // matches are ignored.
            if (GameRoom.room == howToPlayRoomGroupPrefabs[i].room)
            {
                GameObject rtp = NGUITools.AddChild(howToPlayRoomGroupParent, howToPlayRoomGroupPrefabs[i].gameObject);
                howToPlayRoomGroup = rtp.GetComponent<HowToPlayRoomGroup>();
                break;
            }
        }
    }

    private void showGameHowToPlay()
    {
        if (!showMegaCardsInfo)
        {
            NGUITools.SetActive(megaCardsGroup, false);
            howToPlayRoomGroup.showGameHowToPlay(pageNo);
        }
        else
        {
            // Only the page at pageNo is active in the mega-cards set.
            for (int i = 0; i < megaCardsHowToPlay.Length; ++i)
            {
                if (i == pageNo)
                    NGUITools.SetActive(megaCardsHowToPlay[i], true);
                else
                    NGUITools.SetActive(megaCardsHowToPlay[i], false);
            }

            NGUITools.SetActive(megaCardsGroup, true);
        }
        checkArrows();
    }

    public void nextPage()
    {
		if (GameRoom.room == GameRoom.Room.WaterWell)
		{
			MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.WATERWELL_DROP);
		}
        // The new page number is checked against the current mode's page count. When it is out of
        // range, nothing is redrawn.
        pageNo++;
        if (!showMegaCardsInfo && pageNo >= howToPlayRoomGroup.getNumOfPages())
            return;
        else if (showMegaCardsInfo && pageNo >= megaCardsHowToPlay.Length)
            return;

        showGameHowToPlay();
    }

    public void prevPage()
    {
		if (GameRoom.room == GameRoom.Room.WaterWell)
		{
			MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.WATERWELL_DROP);
		}
        pageNo--;
        if (pageNo < 0)
            return;

        showGameHowToPlay();
    }

    private void checkArrows()
    {
        leftArrow.SetActive(true);
        rightArrow.SetActive(true);
        // Page 0 hides the left arrow. Any later page hides the right arrow when it is the last
        // page of the current mode.
        if (pageNo <= 0)
            leftArrow.SetActive(false);
        else
        {
            if (!showMegaCardsInfo && pageNo >= howToPlayRoomGroup.getNumOfPages() - 1)
                rightArrow.SetActive(false);
            else if (showMegaCardsInfo && pageNo >= megaCardsHowToPlay.Length - 1)
                rightArrow.SetActive(false);
        }
    }

    public void setGameEvent(GameEvent gameEvent)
    {
        currEvent = gameEvent;
    }

    private void ResetCurrEvent()
    {
        // The event set through setGameEvent is passed on so that resetEvent on the rules popup
        // restarts it or offers tickets.
        ConnectionlessPopupManager.GetWindow<EventsRulesPopup>().setGameEvent(currEvent);
        ConnectionlessPopupManager.GetWindow<EventsRulesPopup>().resetEvent();
    }

    public void isMegaCardsInfo(bool isMegaCards)
    {
        showMegaCardsInfo = isMegaCards;
    }
}
