/*
 * Shows the store popup for keys or powerups. showPurchasePopup stores the consumable, sets the
 * title, button text and sprite, rebuilds six grid items and fills them from store packages, then
 * snaps the coin and item counters to their values. Outside the Tournament, TowerFall, Loteria,
 * WaterWell and TurkeyEvent rooms it also stops ball calling and turns on the end-game countdown.
 * The consumable field is shared state that the setup, stats and resume methods all switch on, so
 * it must be set before any of them runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewPurchasesPopup : MonoBehaviour {
	public UILabel titleLabel;
	public UILabel buttonLabel;
	public UIGrid purchasesGrid;
	public GameObject purchasePrefab;
	public TickUpLabel coinsLabel;
	public TickUpLabel purchaseTypeLabel;
	public UISprite purchaseSprite;
	public PowerUpPurchaseEffect powerUpEffect;
	private Consumable consumable;

	private static float PURCHASE_ITEMS_SCALE = 0.6f;
	private static int PURCHASE_ITEMS_NUM = 6;
	private List<PurchaseItem> purchaseItems = new List<PurchaseItem>();

	/// <summary>
	/// The notification names are the same as the handler method names below.
	/// </summary>
	void Awake(){
		NotificationCenter.DefaultCenter.AddObserver(this, "UpdatePlayerStats");
		NotificationCenter.DefaultCenter.AddObserver(this, "GetPowerupEffect");
	}

	public void showPurchasePopup(Consumable theConsumable){
		if (GameRoom.room != GameRoom.Room.Tournament 
		    && GameRoom.room != GameRoom.Room.TowerFall
		    && GameRoom.room != GameRoom.Room.Loteria
		    && GameRoom.room != GameRoom.Room.WaterWell
		    && GameRoom.room != GameRoom.Room.TurkeyEvent) {

			Balls.getInstance().stopCalling();
			ConnectionlessPopupManager.GetWindow<EndGameCountdown>().toggleCountdown(true);
			
		}

		consumable = theConsumable;
		basicSetup();
		addPurchaseItems();
		setupPurchases();
		gameObject.SetActive(true);
		updateStats(TickUpLabel.TickOptions.Instant);
	}

	private void UpdatePlayerStats(){
		updateStats(TickUpLabel.TickOptions.TickTo);
	}

	private void addPurchaseItems(){
		// Old items are destroyed and the list emptied, so repeated opens do not pile up grid
		// children.
		purchasesGrid.gameObject.transform.DestroyChildren();
		purchaseItems.Clear();
		
		// Create grid items and put them in purchaseItems list
		for(int i = 0; i < PURCHASE_ITEMS_NUM; i++){
			GameObject newPurchaseItem = NGUITools.AddChild(purchasesGrid.gameObject, purchasePrefab);
			newPurchaseItem.transform.localScale = new Vector3(PURCHASE_ITEMS_SCALE, PURCHASE_ITEMS_SCALE, 1);
			purchaseItems.Add(newPurchaseItem.GetComponent<PurchaseItem>());
		}
		
		purchasesGrid.repositionNow = true;
	}
	
	private void setupPurchases(){
		List<Dictionary<string, object>> costs = BingoStoreAppendage.GetPackages(consumable);
		List<PurchaseModel> packages = StoreController.TranslatePackages(consumable);

		// Slots are filled from the dictionary packages first, then from the translated packages.
		// With 2 dictionary entries, slots 0 and 1 use them and slots 2 to 5 take packages[0] to
		// packages[3], so packages must cover the slots left over.
		for(int i = 0; i < purchaseItems.Count; i++){
			if(i < costs.Count){
				//Item name is ID, Retail is AMOUNT
				purchaseItems[i].setupItem(
					consumable,
					(string)costs[i]["TYPE"],
					(string)costs[i]["ID"], 
					(int)costs[i]["AMOUNT"],
					(int)costs[i]["PRICE"],
					(string)costs[i]["CURRENCY"]//currency
				);
			}else{				
				purchaseItems[i].setupItem(packages[i - costs.Count]);
			}
		}
	}
	
	/// <summary>
	/// Coins always update. The second counter updates only for keys or powerups, and other
	/// consumables leave it as it is. The default option is the TickOptions value 0.
	/// </summary>
	private void updateStats(TickUpLabel.TickOptions option = 0){
		coinsLabel.TickTo(App.Player.Properties.coins, "n0", option);
		switch(consumable){
		case Consumable.keys:
			purchaseTypeLabel.TickTo(App.Player.Properties.keys, "n0", option);
			break;
		case Consumable.powerups:
			purchaseTypeLabel.TickTo(App.Player.Properties.powerups_count, "n0", option);
			break;
		}
	}

	private void basicSetup(){
		switch(consumable){
		case Consumable.keys:
			purchaseSprite.spriteName = "key_fx";
			titleLabel.text = Localization.Localize("purchase_keys","PURCHASE KEYS");
			buttonLabel.text = Localization.Localize("return_to_chests","RETURN TO CHESTS");
			break;
		case Consumable.powerups:
			purchaseSprite.spriteName = "powerup_fx";
			// Rooms where showPurchasePopup leaves ball calling running get the buy title; the
			// rest get the paused title.
			if (GameRoom.room == GameRoom.Room.Tournament 
			    || GameRoom.room == GameRoom.Room.TowerFall 
			    || GameRoom.room == GameRoom.Room.WaterWell
			    || GameRoom.room == GameRoom.Room.Loteria
			    || GameRoom.room == GameRoom.Room.TurkeyEvent) {

				titleLabel.text = Localization.Localize("buy_powerups","BUY POWERUPS");
			}else {

				titleLabel.text = Localization.Localize("game_paused","GAME IS PAUSED");
			}
			buttonLabel.text = Localization.Localize("return_to_game_upper","RETURN TO GAME");
			break;
		}
		purchaseSprite.MakePixelPerfect();
	}

	private void resumeGameIfNeeded(){
		// Resumes only for powerups, and only in the rooms where showPurchasePopup stopped ball
		// calling.
		if(consumable == Consumable.powerups && GameRoom.room != GameRoom.Room.Tournament&& GameRoom.room != GameRoom.Room.TowerFall && GameRoom.room != GameRoom.Room.WaterWell && GameRoom.room != GameRoom.Room.Loteria && GameRoom.room != GameRoom.Room.TurkeyEvent){
			MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.BEEP_1);
			Game.getInstance().ResumeGame();
		}
	}

	private void GetPowerupEffect(Notification n){
		// Expects the notification data to hold the powerup count as a boxed int under
		// "powerupsNum", or the cast fails.
		powerUpEffect.ShowWindow((int)n.data["powerupsNum"]);
	}
}
