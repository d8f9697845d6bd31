/*
 * On click, sends a left or right scroll to the CarouselRoom singleton, which passes it to the
 * carousel of the current room.
 */
using UnityEngine;

public class CarouselArrowButtons : MonoBehaviour
{
    public enum ScrollDirection { LEFT, RIGHT }
    public ScrollDirection scrollDirection;

    void OnClick()
    {
        if (scrollDirection == ScrollDirection.LEFT)
            MonoSingleton<CarouselRoom>.Instance.RoomScrollLeft();
        else
            MonoSingleton<CarouselRoom>.Instance.RoomScrollRight();
    }
}
