/*
 * Shows an out-of-tickets message for a given event and fades it out on a timer.
 * showOutOfTicketsPopup stores the event and activates the object; the next Update cancels pending
 * invokes, schedules the tickets popup after timeToShowWindow when showTicketPopup is set, and
 * schedules a fade after timeToDisableSelf. OnDisable clears the flag so every activation
 * schedules again.
 */
using UnityEngine;

[RequireComponent(typeof(FadeOutWhenTriggered))]
public class OutOfTicketsMessage : MonoBehaviour {

    public float timeToShowWindow = 2.2f;
    public float timeToDisableSelf = 4.2f;
    private bool reset;
    public bool showTicketPopup = true;

    FadeOutWhenTriggered fadeOutWhenTriggered;

    GameEvent currEvent;

    public void showOutOfTicketsPopup(GameEvent gameEvent) {
        currEvent = gameEvent;
        this.gameObject.SetActive(true);
    }


    void Awake()
    {
        fadeOutWhenTriggered = GetComponent<FadeOutWhenTriggered>();
    }


    void Update()
    {
        if(!reset)
            Reset();       
    }

    void DisableSelf()
    {
        fadeOutWhenTriggered.FadeOut();
        // Clearing the flag means that while the object stays active, the next Update schedules
        // the whole cycle again.
        reset = false;
    }

    void OnDisable()
    {
        reset = false;
    }

    void Reset()
    {
        CancelInvoke();
        reset = true;
        if(showTicketPopup)
            Invoke("showTicketWindow", timeToShowWindow);

        Invoke("DisableSelf", timeToDisableSelf);
    }

    void showTicketWindow()
    {
        ConnectionlessPopupManager.GetWindow<EventsTicketsPopup>().showTicketsPopup(currEvent);
    }
}
