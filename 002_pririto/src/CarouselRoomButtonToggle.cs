/*
 * On click, plays a beep and flips the CarouselRoom singleton between its rooms, skipping either
 * step if its singleton is missing.
 */
using UnityEngine;

public class CarouselRoomButtonToggle : MonoBehaviour
{
    void OnClick()
    {
        if (MonoSingleton<SoundManagerLocal>.Instance != null)
            MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.BEEP);
        
        if (MonoSingleton<CarouselRoom>.Instance != null)
            MonoSingleton<CarouselRoom>.Instance.ToggleRooms();
    }
}
