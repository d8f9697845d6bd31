using UnityEngine;

/// <summary>
/// Camera gesture
/// Sends an event (or some other thing provided)
/// </summary>
public class DebugGameSwipeGesture : MonoBehaviour
{
    public enum SwipeDirection
    {
        Left = 0,
        Right,
        Up,
        Down,
    }

    public enum DebugFeatures
    {
        None = 0,
        TweakCheatPanel,
        LevelSelector,
        LanguageSelector
    }

    //This is the game object that will be activated for debug when swiped the right way.
    public GameObject debugObject = null;
    /// The public variables (that are modified by the inspector) are used for events - when you want to send an event at runtime.
    [HeaderAttribute("Activate debug feature:")]
    public DebugFeatures debugFeature = DebugFeatures.None;
    [HeaderAttribute("or")]
    public string sendEvent = string.Empty;      // the event string to send
    public GameObject eventReceiver = null;      // Who to send the event to
    public float minimumDragMagnitude = 16f;
    public SwipeDirection activateOnSwipeDirection = SwipeDirection.Right;

    private Vector2 draggedAmountSincePressed = new Vector2();  // How far the touch has been dragged since it was pressed.
    private bool showDebug = false;

    /// <summary>
    /// cheat panel is only allowed on company devices
    /// </summary>
    public void Start()
    {
        // Off company devices the whole gesture object is switched off, so no swipe can open debug
        // tools.
        if (!AllowedDevices.CompanyDevice())
            NGUITools.SetActive(gameObject, false);
    }

    public void OnPress(bool isPressed)
    {
        // Each new press resets the accumulated drag, so earlier drags never count toward this
        // gesture.
        if (isPressed)
        {
            // record touch start for drag calculations later
            draggedAmountSincePressed = Vector2.zero;
        }
        else
        {
            OnRelease();
        }
    }

    public void OnDrag(Vector2 delta)
    {
        draggedAmountSincePressed += delta;

        // The gesture fires mid-drag as soon as the threshold is crossed, without waiting for
        // release.
        if (GetGestureDragAmount() > minimumDragMagnitude)
            OnRelease();
    }

    public void OnRelease()
    {
        // Drags shorter than minimumDragMagnitude along the chosen direction do nothing. Drags the
        // opposite way give a negative amount and never trigger.
        if (GetGestureDragAmount() < minimumDragMagnitude)
            return;

        if (debugObject)
            NGUITools.SetActive(debugObject, true);

        // A debug feature takes priority; the event is sent only when debugFeature is None.
        if (debugFeature != DebugFeatures.None)
        {
            if (debugFeature == DebugFeatures.TweakCheatPanel)
            {
                DebugTweakPanel.Instance.ShowDebugTweakPanel(true);
                DebugTweakPanel.Instance.CenterWindowPosition();
            }
            else if (debugFeature == DebugFeatures.LevelSelector)
            {
                DebugTweakPanel.Instance.ShowLevelSelector(true);
            }
            else if (debugFeature == DebugFeatures.LanguageSelector)
            {
                DebugTweakPanel.Instance.ShowLanguageSelector(true);
            }
        }
        else
        {
            // Both a receiver and a non-empty event name are required before anything is sent.
            if (eventReceiver != null && !string.IsNullOrEmpty(sendEvent))
                eventReceiver.SendMessage(sendEvent);
        }
    }

    /// <summary>
    /// Projects the drag onto the chosen direction. For example, with Left a drag of (-20, 5) gives
    /// 20.
    /// </summary>
    private float GetGestureDragAmount()
    {
        float res = 0f;

        switch (activateOnSwipeDirection) {
        case SwipeDirection.Left:
            res = -draggedAmountSincePressed.x;
            break;
        case SwipeDirection.Right:
            res = draggedAmountSincePressed.x;
            break;
        case SwipeDirection.Down:
            res = -draggedAmountSincePressed.y;
            break;
        case SwipeDirection.Up:
            res = draggedAmountSincePressed.y;
            break;
        }

        return res;
    }
}
