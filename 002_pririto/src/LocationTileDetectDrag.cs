/*
 * Counts drag distance on a location tile and reports drag state to whichever carousel it belongs
 * to. The special-room carousel takes priority when both are assigned.
 */
using UnityEngine;
using pririto.bingo;

public class LocationTileDetectDrag : MonoBehaviour
{
    public float accidentalDragMagnitude = 16f;

    public Vector2 draggedAmountSincePressed;

    [HideInInspector]
    public MenuCarousel menuCarousel;

    [HideInInspector]
    public SpecialRoomCarousel specialRoomCarousel;

    public void OnPress(bool isPressed)
    {
        if (isPressed == true)
        {
            // A new press starts counting from zero, so the total only covers the current touch.
            draggedAmountSincePressed = Vector2.zero;
        }
        else
        {
            if (specialRoomCarousel != null)
            {
                // On release the carousel is told to re-center once and to stop treating input as
                // a drag.
                specialRoomCarousel.goBackCenterOnce = true;
                specialRoomCarousel.isDragging = false;
            }
            else if (menuCarousel != null)
            {
                menuCarousel.goBackCenterOnce = true;
                menuCarousel.isDragging = false;
            }
        }
    }

    public void OnDrag(Vector2 delta)
    {
        // NGUI delivers per-frame deltas. Summing them gives the net offset since the press.
        draggedAmountSincePressed = draggedAmountSincePressed + delta;
        if (specialRoomCarousel != null)
        {
            specialRoomCarousel.isDragging = true;
        }
        else if (menuCarousel != null)
        {
            menuCarousel.isDragging = true;
        }
    }
}
