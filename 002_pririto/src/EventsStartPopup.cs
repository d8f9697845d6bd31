/*
 * Shows the start popup for one event type, counts down the time left on it, and moves the player
 * into that event's room. The enum value of the event type, minus one, indexes the popup, timer
 * and play-button arrays, so type 1 uses element 0. ShowPopup sets the event, picks the location
 * name and queues the window. Update then refreshes the timer each frame until the end time has
 * passed. startEvent needs the locationName that ShowPopup chose.
 */
using UnityEngine;
using pririto;
using pririto.bingo;

public class EventsStartPopup : MonoBehaviour
{
    public UILabel[] timerLabels;
    public GameObject[] eventsPopups;
    public GameObject[] playButtons;

    private GameEvent gameEventShown;
    private GameEvent.Type typePopup;
    private string locationName;
    private bool eventEnded;

    private void Update()
    {
        // Stops updating once eventHasEnded has set eventEnded.
        if (gameEventShown != null && !eventEnded)
        {
            // The time left is measured against local time. Hours are truncated and not wrapped at
            // 24, so 26 h 5 min 9 s shows as "26:05:09".
            System.TimeSpan timer = gameEventShown.timeEnd - System.DateTime.Now;
            if (timer >= System.TimeSpan.Zero)
                timerLabels[(int)typePopup - 1].text = string.Format("{0}:{1}:{2}",
                                                                     System.Math.Truncate(timer.TotalHours).ToString("#00"),
                                                                     timer.Minutes.ToString("00"),
                                                                     timer.Seconds.ToString("00"));
            else
                eventHasEnded();
        }
    }

    private void eventHasEnded()
    {
        if (gameEventShown != null)
        {
            timerLabels[(int)typePopup - 1].text = Localization.Localize("event_timer_ended", "Event Ended");

            // Hiding the play button stops the player from entering an event that has ended.
            playButtons[(int)typePopup - 1].SetActive(false);
            eventEnded = true;
        }
    }

    public void ShowPopup(GameEvent gameEvent, int priority = 128)
    {
        // Every event popup is hidden before only the matching one is shown. A null event leaves
        // all of them hidden and queues nothing.
        gameEventShown = null;
        for (int i = 0; i < eventsPopups.Length; ++i)
        {
            eventsPopups[i].SetActive(false);
        }
        gameEventShown = gameEvent;
        if (gameEventShown != null)
        {
            typePopup = gameEventShown.type;
            eventsPopups[(int)typePopup - 1].SetActive(true);

            playButtons[(int)typePopup - 1].SetActive(true);

            // A type not listed here keeps the locationName from the previous call.
            switch (typePopup)
            {
                case GameEvent.Type.MultiBingo:
                    locationName = "multiBingoEvent";
                    break;
                case GameEvent.Type.Blackout:
                    locationName = "blackoutEvent";
                    break;
                case GameEvent.Type.Turkey:
                    locationName = "turkeyEvent";
                    break;
                case GameEvent.Type.BirthdayParty:
                    locationName = "birthdayEvent";
                    break;
            }
            eventEnded = false;

            LocationAssetManager.SetCurrentLocationAtlas(locationName);
            // The window is queued by priority, 128 by default, and is not shown directly.
            AbstractWindowsManager.Instance.AddToQueue(gameObject, priority);

            // A negative value from GetNewRoom is replaced with 1 for this event room.
            if (App.Player.Properties.GetNewRoom(locationName) < 0)
                App.Player.Properties.SetNewRoom(locationName, 1);
        }
    }

    public void closePopup()
    {
        gameObject.SetActive(false);

        AbstractWindowsManager.Instance.RemoveFromQueue(gameObject);

        // Asks for any other pending event popups to be checked and shown.
        NotificationCenter.DefaultCenter.PostNotification(this, "CheckUnshownEventsLogicAndShow");
    }

    public void startEvent()
    {
        gameObject.SetActive(false);

        // Location ids are rebuilt before the lookup, so the event room's index is current.
        MonoSingletonSelfGenerating<LocationsManager>.Instance.resetAndReinitIDs();

        int currentLocation = MonoSingletonSelfGenerating<LocationsManager>.Instance.GetIndexByLocation(locationName.ToString());
        LocationDefinition master = MonoSingletonSelfGenerating<LocationsManager>.Instance.GetLocationByIndex(currentLocation);

        // If the location is not found, nothing happens apart from the popup being hidden.
        if (currentLocation != -1)
        {
            MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.ENTER_ROOM);

            LocationsController.currentLocation = master;

            // The current game takes its card cost, coin and chest values and collection settings
            // from the event location, and is set to Bingo mode before the room loads.
            BingoApp.Data.GetCurrentGame().LocationIndex = currentLocation;
            BingoApp.Data.GetCurrentGame().CardCost = master.cardCost;
            BingoApp.Data.GetCurrentGame().CoinSquareLow = master.coinsSquareLow;
            BingoApp.Data.GetCurrentGame().CoinSquareHigh = master.coinsSquareHigh;
            BingoApp.Data.GetCurrentGame().CreditChest = master.creditsChest;
            BingoApp.Data.GetCurrentGame().CurrentMode = pririto.bingo.BingoGame.GameModes.Bingo;
            BingoApp.Data.GetCurrentGame().CollectionItemPrice = master.collectionItemPrice;
            BingoApp.Data.GetCurrentGame().CollectionMaxTier = master.collectionMaxTier;
            SceneTransitionManager.isSpecialRooms = true;
            SceneTransitionManager.isPlayFromGameScene = true;

            LocationsController.Instance.PlayRegular();
        }
    }
}
