/*
 * Controls a location button. On enable, it hides the button if the location is unknown, if a
 * saved game must be resumed, or if the player has not reached the location's unlock level. When
 * pressed, it copies that location's costs and reward settings into the current bingo game and
 * starts regular play.
 */
using UnityEngine;
using pririto.bingo;

public class LocationButton : MonoBehaviour
{
    /// <summary>
    /// Member names become lookup keys through ToString, so each one must match a location's key
    /// exactly, underscores and case included.
    /// </summary>
    public enum LocationName
    {
        florida,
        california,
        mexico,
        hawaii,
        costa_rica,
        greece,
        brazil,
        australia,
        jamaica,
        indonesia,
        france,
        london,
        petsRock,
        highStakes,
        tournament,
        egypt,
        rome,
        colorado
    };

    public LocationName locationName = LocationName.petsRock;
    int _locationIndex;
    LocationDefinition _locationDetails;

    public void OnEnable()
    {
        // -1 means no location has this key. startGame checks the same index.
        _locationIndex = LocationsManager.Instance.GetIndexByLocation(locationName.ToString());
        if (_locationIndex != -1 && !App.SavedGame.MustResume)
        {
            _locationDetails = LocationsManager.Instance.GetLocationByIndex(_locationIndex);
            if (App.Player.level < _locationDetails.unlockLevel)
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void startGame()
    {
        if (_locationIndex != -1)
        {
            // startGame relies on the index and details cached by the last OnEnable.
            LocationsController.currentLocation = _locationDetails;

            BingoApp.Data.GetCurrentGame().LocationIndex = _locationIndex;
            BingoApp.Data.GetCurrentGame().CardCost = _locationDetails.cardCost;
            BingoApp.Data.GetCurrentGame().CoinSquareLow = _locationDetails.coinsSquareLow;
            BingoApp.Data.GetCurrentGame().CoinSquareHigh = _locationDetails.coinsSquareHigh;
            BingoApp.Data.GetCurrentGame().CreditChest = _locationDetails.creditsChest;
            // The mode is forced to regular Bingo, whatever mode the current game had before.
            BingoApp.Data.GetCurrentGame().CurrentMode = BingoGame.GameModes.Bingo;
            BingoApp.Data.GetCurrentGame().CollectionItemPrice = _locationDetails.collectionItemPrice;
            BingoApp.Data.GetCurrentGame().CollectionMaxTier = _locationDetails.collectionMaxTier;
            BingoApp.Data.GetCurrentGame().MegaCardsMaxTier = _locationDetails.megaCardsMaxTier;

            LocationsController.Instance.PlayRegular();
        }
    }
}
