/*
 * Switches the menu between a standard and a special room carousel, sliding a toggle tween and
 * showing the matching carousel and toggle art. Both carousels load asynchronously and raise
 * carouselReady. Each handler shows its carousel only if it is the current room and sets a ready
 * flag. Once both flags are set, the room saved in PlayerPrefs under CAROUSEL_ROOM is restored.
 * ToggleRooms and both SwitchRooms overloads end in the enum overload, which updates _currentRoom
 * and SceneTransitionManager.roomType, and SaveCurrentRoom writes the choice back for the next
 * load.
 */
using UnityEngine;

/// <summary>
/// Represents the base structure of the carousel room.
/// Aggregates the 2 room sprits for the user to choose inbetween.
/// </summary>
public class CarouselRoom : MonoSingleton<CarouselRoom>
{
    public enum E_CAROUSEL_ROOM { STANDARD = 0, SPECIAL = 1 };

    /// <summary>
    /// Starts at the enum default, STANDARD (0), until a saved room is restored.
    /// </summary>
    E_CAROUSEL_ROOM _currentRoom;
    public E_CAROUSEL_ROOM CurrentRoom { get { return _currentRoom; } }

    [SerializeField] private TweenPosition toggle;

    [SerializeField] private MenuCarousel menuCarousel;
    [SerializeField] private SpecialRoomCarousel specialCarousel;

    [SerializeField] private GameObject classicBG;
    [SerializeField] private GameObject classicSelected;
    [SerializeField] private GameObject classicUnSelected;

    [SerializeField] private GameObject specialBG;
    [SerializeField] private GameObject specialSelected;
    [SerializeField] private GameObject specialUnSelected;

    /// <summary>
    /// Set by the ready handlers; RefreshRoomCarousel waits for both, and SwitchRooms swaps the
    /// active carousel only for a room whose flag is set.
    /// </summary>
    private bool menuCarouselHasBeenInit = false;
    private bool specialCarouselHasBeenInit = false;

    /// <summary>
    /// The toggle slides in from +tweenPosHeight for the standard room and from -tweenPosHeight for
    /// the special room, and always ends at the origin.
    /// </summary>
    [SerializeField] private int tweenPosHeight = 1750;
    
    private void Awake()
    {
        // set this up to wait until carousels are done loading to process further.
        menuCarousel.carouselReady += onMenuCarouselReady;
        specialCarousel.carouselReady += onSpecialCarouselReady;
    }

    private void OnDestroy()
    {
        // Removes the handlers added in Awake, so the carousels stop calling into this object once
        // it is destroyed.
        menuCarousel.carouselReady -= onMenuCarouselReady;
        specialCarousel.carouselReady -= onSpecialCarouselReady;
    }

    private void onMenuCarouselReady()
    {
        // by default, carousels are disabled.  Run startup always for chorizo room
        menuCarousel.carouselMain.SetActive(false);
        if (_currentRoom == E_CAROUSEL_ROOM.STANDARD)
            menuCarousel.carouselMain.SetActive(true);

        menuCarouselHasBeenInit = true;

        RefreshRoomCarousel();
    }

    private void onSpecialCarouselReady()
    {
        // by default, carousels are disabled.  Run startup always for chorizo room
        specialCarousel.carouselMain.SetActive(false);
        if (_currentRoom == E_CAROUSEL_ROOM.SPECIAL)
        {
            specialCarousel.carouselMain.SetActive(true);
            // Only the special handler writes roomType here; for the standard room it is left to
            // SwitchRooms.
            SceneTransitionManager.roomType = (int)E_CAROUSEL_ROOM.SPECIAL;
        }

        specialCarouselHasBeenInit = true;

        RefreshRoomCarousel();
    }

    private void Start()
    {
        
    }

    private void RefreshRoomCarousel()
    {
        // carousel rooms initializes asynchronously and will call this twice
        if (!menuCarouselHasBeenInit || !specialCarouselHasBeenInit) return;

        // PlayerPrefs.GetInt returns 0 when the key is missing, so a first run asks for STANDARD.
        // Because _currentRoom is already STANDARD then, SwitchRooms returns early and only the
        // toggle art below is applied.
        SwitchRooms(PlayerPrefs.GetInt("CAROUSEL_ROOM"));
        SetToggleStuffs(_currentRoom);
    }

    public void SaveCurrentRoom()
    {
        PlayerPrefs.SetInt("CAROUSEL_ROOM", (int)_currentRoom);
    }

    public void ToggleRooms()
    {
        if (_currentRoom == E_CAROUSEL_ROOM.SPECIAL)
        {
            SwitchRooms(E_CAROUSEL_ROOM.STANDARD);
        }
        else
        {
            SwitchRooms(E_CAROUSEL_ROOM.SPECIAL);
        }

        SetToggleStuffs(_currentRoom);
    }

    public void SwitchRooms(int roomIndex)
    {
        // Returns before roomType is written when the room is unchanged. An index other than 0 or
        // 1 matches no case but is still stored in SceneTransitionManager.roomType.
        if ((int)_currentRoom == roomIndex) return;
        
        switch (roomIndex)
        {
            case (int)CarouselRoom.E_CAROUSEL_ROOM.STANDARD:
                SwitchRooms(E_CAROUSEL_ROOM.STANDARD);
                break;
            case (int)CarouselRoom.E_CAROUSEL_ROOM.SPECIAL:
                SwitchRooms(E_CAROUSEL_ROOM.SPECIAL);
                break;
        }

        SceneTransitionManager.roomType = roomIndex;
    }

    public void SwitchRooms(E_CAROUSEL_ROOM room)
    {
        if (_currentRoom == room) return;

        // Stays 0 if the target carousel is not ready yet, so roomType can read 0 while
        // _currentRoom is SPECIAL.
        int roomType = 0;

        switch (room)
        {
            case E_CAROUSEL_ROOM.STANDARD:
                toggle.from = new Vector3(0, tweenPosHeight, 0);
                toggle.to = new Vector3(0, 0, 0);
                // Reset before Play makes each switch replay the slide from the new from position.
                toggle.Reset();
                toggle.Play(true);
                
                // init carousel if ready
                if (menuCarouselHasBeenInit)
                {
                    specialCarousel.carouselMain.SetActive(false);
                    menuCarousel.carouselMain.SetActive(true);
                    roomType = 0;
                }
                break;
            case E_CAROUSEL_ROOM.SPECIAL:
                toggle.from = new Vector3(0, -tweenPosHeight, 0);
                toggle.to = new Vector3(0, 0, 0);
                toggle.Reset();
                toggle.Play(true);

                // init carousel if ready
                if (specialCarouselHasBeenInit)
                {
                    specialCarousel.carouselMain.SetActive(true);
                    menuCarousel.carouselMain.SetActive(false);
                    roomType = 1;
                }
                break;
        }

        _currentRoom = room;
        SceneTransitionManager.roomType = roomType;
    }

    public void RoomScrollLeft()
    {
        if (_currentRoom == E_CAROUSEL_ROOM.SPECIAL)
            specialCarousel.ScrollLeft();
        else
            menuCarousel.ScrollLeft();
    }

    public void RoomScrollRight()
    {
        if (_currentRoom == E_CAROUSEL_ROOM.SPECIAL)
            specialCarousel.ScrollRight();
        else
            menuCarousel.ScrollRight();
    }

    /// <summary>
    /// The Selected and UnSelected objects are set inversely. In the standard room the classic
    /// unselected art and the special selected art show, and the special room reverses this and
    /// also hides the menu carousel's bgMaskParent when it exists.
    /// </summary>
    private void SetToggleStuffs(E_CAROUSEL_ROOM room)
    {
        switch (room)
        {
            case E_CAROUSEL_ROOM.STANDARD:
                classicBG.SetActive(true);
                classicSelected.SetActive(false);
                classicUnSelected.SetActive(true);

                specialBG.SetActive(false);
                specialSelected.SetActive(true);
                specialUnSelected.SetActive(false);
                break;
            case E_CAROUSEL_ROOM.SPECIAL:
                classicBG.SetActive(false);
                classicSelected.SetActive(true);
                classicUnSelected.SetActive(false);

                if (menuCarousel.bgMaskParent != null)
                    menuCarousel.bgMaskParent.SetActive(false);

                specialBG.SetActive(true);
                specialSelected.SetActive(false);
                specialUnSelected.SetActive(true);
                break;
        }
    }
}
