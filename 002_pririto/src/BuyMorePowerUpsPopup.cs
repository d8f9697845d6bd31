/*
 * Shows an in-game popup that offers the first three powerup packs from the store catalogue for
 * coins. showPopUp fills the three slots, opens the window through ConnectionlessPopupManager and
 * pauses ball calling, except in the Tournament, TowerFall, Loteria and WaterWell rooms. The three
 * public buy methods map to slots 0 to 2. onCloseWindow resumes ball calling. The slot arrays are
 * filled in showPopUp and read by buyMorePowerUps, so a purchase relies on showPopUp having run
 * first.
 */
using System.Collections.Generic;
using pririto.storage;
using UnityEngine;

public class BuyMorePowerUpsPopup : MonoBehaviour
{
    public GameObject popupGO;
    public UILabel pauseLabel;
    public UILabel currCoinLabel;
    public UILabel currPowerLabel;
    public UILabel[] priceLabels;
    public UILabel[] countLabels;
    public UIButton[] buttons;
    public PowerUpPurchaseEffect powerUpWindow;
    List<JsonDictionary> items;

	bool instantiated;
	static BuyMorePowerUpsPopup _instance;
	/// <summary>
	/// Returns the stored popup, or the first one found in the scene, or null when none exists.
	/// </summary>
	public static BuyMorePowerUpsPopup Instance
	{
		get
		{
			if(_instance==null)
			{
				_instance = FindObjectOfType<BuyMorePowerUpsPopup>();
				if(_instance == null)
				{
				}
			}
			return _instance;
		}
	}
    public bool isClosing = false;
    string type = "powerups";
    string currency = "coins";
    /// <summary>
    /// Three slots, filled in showPopUp from items 0 to 2 of the powerups list and indexed by the
    /// buy buttons.
    /// </summary>
    string[] id = new string[3];
    int[] count = new int[3];
    int[] price = new int[3];
    void Awake()
    {
        items = BingoData.GetStoreItems()["powerups"] as List<JsonDictionary>;
    }

    void Start()
	{
        // The pause message is shown only in rooms where showPopUp actually stops ball calling;
        // the four named rooms keep calling and get the plain purchase title.
        if (GameRoom.room != GameRoom.Room.Tournament && GameRoom.room != GameRoom.Room.TowerFall && GameRoom.room != GameRoom.Room.Loteria && GameRoom.room != GameRoom.Room.WaterWell)
        {
            pauseLabel.text = Localization.Localize("game_paused");
        }
        else
        {
            pauseLabel.text = Localization.Localize("buy_powerups");

        }

	}
    public void showPopUp()
    {
        if (GameRoom.room != GameRoom.Room.Tournament && GameRoom.room != GameRoom.Room.TowerFall && GameRoom.room != GameRoom.Room.Loteria && GameRoom.room != GameRoom.Room.WaterWell)
        {
            pauseLabel.text = Localization.Localize("game_paused");
        }
        else
        {
            pauseLabel.text = Localization.Localize("buy_powerups");

        }

        //set up

        if (items == null)
        {
            // Covers the case where the catalogue was not available in Awake. The loop below needs
            // at least three powerup items and three price and count labels.
            items = BingoData.GetStoreItems()["powerups"] as List<JsonDictionary>;
        }

        int minimumCoinsRequired = items[0].getInt("price", 0);
        for (int i=0; i<3;i++)
        {
            id[i] = items[i].getString("id", string.Empty);
            count[i] = items[i].getInt("count", 0);
            price[i] = items[i].getInt("price", 0);

            countLabels[i].text = "+" + count[i];
            priceLabels[i].text =price[i].ToString();

            if (price[i] < minimumCoinsRequired)
            {
                minimumCoinsRequired = price[i];
            }
        }

        // Opens the popup through the shared popup manager.
        ConnectionlessPopupManager.EnableWindow<BuyMorePowerUpsPopup>(128);

        if (GameRoom.room != GameRoom.Room.Tournament && GameRoom.room != GameRoom.Room.TowerFall && GameRoom.room != GameRoom.Room.Loteria && GameRoom.room != GameRoom.Room.WaterWell)
        {
            Balls.getInstance().stopCalling();
        }

        updateCoinPowerText();
    }

    public void buyMorePowerUpOne()
    {
        buyMorePowerUps(0);
    }

    public void buyMorePowerUpTwo()
    {
        buyMorePowerUps(1);
    }

    public void buyMorePowerUpThree()
    {
        buyMorePowerUps(2);
    } 

    void buyMorePowerUps(int num)
    {
        // The check is strictly greater than, so a price equal to the coin balance goes through:
        // with 30 coins, a 30-coin pack is bought.
        if (price[num] > App.Player.Properties.coins)
        {
            //display you don't have enough coins image
            ConnectionlessPopupManager.EnableWindow<NoCoinEffect>(0, false);
            return;
        }
        
        int result = App.Player.Properties.BuyItem(type, id[num], count[num], price[num], currency);

        if (result == 1)
        {
            // Stats are broadcast only on result 1 and only when a Powerup instance exists.
            if (Powerup.getInstance() != null)
            {
                NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
            }
        }

        updateCoinPowerText();

        // The purchase effect is shown for the slot's count after every attempt that passes the
        // coin check, whatever BuyItem returned.
        powerUpWindow.ShowWindow(count[num]);
    }

    void onCloseWindow()
    {
        isClosing = true;
        // Resumes ball calling in every room, including those where showPopUp never stopped it.
        Balls.getInstance().startCalling();
    }
        
    void OnEnable()
    {
        // Re-enabling the popup clears the closing flag set by the previous close.
        isClosing = false;
    }

    void updateCoinPowerText()
    {
        currCoinLabel.text = App.Player.Properties.coins.ToString();
        currPowerLabel.text = App.Player.Properties.powerups_count.ToString();
    }
}
