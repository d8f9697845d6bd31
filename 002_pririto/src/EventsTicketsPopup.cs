/*
 * Singleton popup that offers event ticket packages and adds bought tickets to the current event.
 * showTicketsPopup builds the package ids from the current location and shows only the header for
 * the event's type. addTickets credits the event, saves it and tells listeners to refresh.
 */
using System;
using UnityEngine;

public class EventsTicketsPopup : MonoSingleton<EventsTicketsPopup>
{
    [SerializeField]
    private EventHeaderGroup[] eventHeaderGroups;
    [SerializeField]
    private EventsTicketsBuyButton[] ticketButtons;

    private GameEvent currEvent;

    public GameEvent currentEvent { get { return currEvent; } }

    private void Start()
    {
    }

    private void OnEnable()
    {
    }

    public void showTicketsPopup(GameEvent gameEvent)
    {
        currEvent = gameEvent;
        // The location id without "Event", in lower case, names the packages. For example,
        // "blackoutEvent" becomes "blackout" and gives "bingo_blackout_ticket1",
        // "bingo_blackout_ticket2" and so on, one per button.
        string gameName = MonoSingletonSelfGenerating<LocationsManager>.Instance.GetLocationIdByIndex( BingoApp.Data.GetCurrentGame().LocationIndex).Replace("Event", string.Empty).ToLower();
        for (int i = 0; i < ticketButtons.Length; ++i)
        {
            ticketButtons[i].setupTicketButton(string.Format("bingo_{0}_ticket{1}", gameName, i + 1));
        }
        updateSprites();

        gameObject.SetActive(true);
    }

    public void addTickets(int num)
    {
        // The new total is stored at once, and "setEvent" tells listeners to refresh their event
        // display.
        currEvent.hardCurrencyAmount += num;
        MonoSingleton<GameEventsManager>.Instance.storeData();
        NotificationCenter.DefaultCenter.PostNotification(this, "setEvent");
    }

    private void updateSprites()
    {
        // All headers are hidden first. Then every group whose type matches the event is shown.
        for(int i = 0; i < eventHeaderGroups.Length; ++i)
        {
            NGUITools.SetActive(eventHeaderGroups[i].headerSpritesGroup, false);
        }

        for (int i = 0; i < eventHeaderGroups.Length; ++i)
        {
            if (currEvent.type == eventHeaderGroups[i].gameEventType)
            {
                NGUITools.SetActive(eventHeaderGroups[i].headerSpritesGroup, true);
            }
        }
    }

    [System.Serializable]
    private class EventHeaderGroup
    {
        public GameEvent.Type gameEventType;
        public GameObject headerSpritesGroup;
    }
}
