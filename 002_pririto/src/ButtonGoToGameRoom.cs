using UnityEngine;

/// <summary>
/// Meant mostly as debug, but I realized it doesn't hurt to have this around
/// This script is used to set specific variables, given a specific room enumeration
/// Those variables are for Cost of card, Credit Chest, etc.
/// </summary>
public class ButtonGoToGameRoom : MonoBehaviour
{
    //This is the only publically available variable in here.  We designate which locations.xml 
    //location is used based on this
    [SerializeField] private GameObject playButton;
    [SerializeField] private string locationName = "florida";

    private void Awake()
    {
        GameObject btn;
        // The click is wired to playButton when set, otherwise to this object.
        if (playButton != null)
            btn = playButton;
        else
            btn = gameObject;

        UIEventListener.Get(btn).onClick += ButtonClick;
    }

    public void ButtonClick(GameObject sender)
    {
        //Get by name logic
        int i = MonoSingletonSelfGenerating<LocationsManager>.Instance.GetIndexByLocation(locationName.ToString());
        LocationDefinition location = MonoSingletonSelfGenerating<LocationsManager>.Instance.GetLocationByIndex(i);
        
        // An index of -1 means the name was not found, and nothing is changed.
        if (i != -1)
        {
            MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.ENTER_ROOM);
            LocationsController.currentLocation = location;
            
            // The current game takes its costs and rewards from the chosen location before play
            // begins.
            BingoApp.Data.GetCurrentGame().LocationIndex = i;
            BingoApp.Data.GetCurrentGame().CardCost = location.cardCost;
            BingoApp.Data.GetCurrentGame().CoinSquareLow = location.coinsSquareLow;
            BingoApp.Data.GetCurrentGame().CoinSquareHigh = location.coinsSquareHigh;
            BingoApp.Data.GetCurrentGame().CreditChest = location.creditsChest;
            BingoApp.Data.GetCurrentGame().CurrentMode = pririto.bingo.BingoGame.GameModes.Bingo;
            BingoApp.Data.GetCurrentGame().CollectionItemPrice = location.collectionItemPrice;
            BingoApp.Data.GetCurrentGame().CollectionMaxTier = location.collectionMaxTier;
            
            // The carousel room is saved only after a successful room entry.
            LocationsController.Instance.PlayRegular();
            // save the current carousel room upon entering gameroom
            if (MonoSingleton<CarouselRoom>.Instance != null)
                MonoSingleton<CarouselRoom>.Instance.SaveCurrentRoom();
        }
    }
}
