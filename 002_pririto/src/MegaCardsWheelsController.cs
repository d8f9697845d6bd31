/*
 * Drives the post-game mega card wheels popup. ShowPopup locks each wheel whose
 * Economy.megaCardsWheelBingos threshold exceeds the bingo count, prices a paid re-spin from the
 * mcSpin packages, and fills the tier and collection labels. SpinWheels spins every unlocked
 * wheel, and WheelSpinEnded notifications count the finished wheels until the close and rebuy
 * controls appear. rebuySpinPurchased re-arms the spin button with isFree false, and
 * checkWheelsToSpin minus one indexes the package list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MegaCardsWheelsController : MonoBehaviour {
	
	[SerializeField] private MegaCardsWheelUI[] megaCardswheels;
	
	[SerializeField] private UIButton spinButton;
	[SerializeField] private GameObject spinGroup;
	[SerializeField] private GameObject rebuySpinGroup;
	[SerializeField] private UILabel collectionsLabel;
	
	[SerializeField] private MegaCardInfo[] megaCardInfos;
	[SerializeField] private Color defaultHighRollerColor = new Color(1f,1f,1f,1f);
	
	[SerializeField] private UIButton buyButton;
	[SerializeField] private UILabel buyButtonLabel;
	
	[SerializeField] private GameObject closeButton;
	[SerializeField] private GameObject continueButton;
	
	private int numBingos;
	private int[] resourcesTotal = new int[4];
	private int wheelsSpinDone;
	/// <summary>
	/// Passed to each wheel's Spin; it stays true until rebuySpinPurchased sets it false.
	/// </summary>
	private bool isFree = true;
	
	[Serializable]
	class MegaCardInfo{
		public UILabel megaCardLabel;
		public UILabel itemsWheelLabel;
		public GameObject highlight;
	}
	
	public void Awake(){
		// The notification names match the WheelSpinEnded and updateCollectionsUI methods below.
		NotificationCenter.DefaultCenter.AddObserver(this, "WheelSpinEnded");
		NotificationCenter.DefaultCenter.AddObserver(this, "updateCollectionsUI");
	}
	
	public void ShowPopup(int bingos, int priority = 0) {
		AbstractWindowsManager.Instance.AddToQueue(this.gameObject, priority);
		numBingos = bingos;
		// The bingos meet at least the first threshold here, so checkWheelsToSpin returns at least
		// 1 and the package index is at least 0.
		if (numBingos >= Economy.megaCardsWheelBingos[0]) {
			spinButton.isEnabled = true;
			NGUITools.SetActive(spinButton.gameObject, true);
			NGUITools.SetActive(spinGroup, true);
			NGUITools.SetActive(rebuySpinGroup, false);
			buyButtonLabel.text = string.Format("${0}", PackagesManager.GetSpecificPackages("mcSpin")[checkWheelsToSpin()-1]["regular_price"].ToString());
			NGUITools.SetActive(closeButton, false);
			NGUITools.SetActive(continueButton, false);
		}
		else {
			buyButtonLabel.text = string.Format("${0}", PackagesManager.GetSpecificPackages("mcSpin")[0]["regular_price"].ToString());
			NGUITools.SetActive(spinButton.gameObject, false);
			NGUITools.SetActive(closeButton, false);
			NGUITools.SetActive(continueButton, true);
		}
		
		// The buy button stays disabled until the spin round has ended.
		buyButton.isEnabled = false;
		buyButton.UpdateColor(buyButton.isEnabled, true);
		
		updateMegaCardsUI();
		updateCollectionsUI();
		
		for(int i = 0; i < megaCardswheels.Length; i++){
			// Every wheel gets the current level's item count, and the last argument is true when
			// the bingos fall short of that wheel's threshold.
			megaCardswheels[i].initWheel(Economy.megaCardsItemsWheel[Game.getInstance().getMegaCardsLevel()], Economy.megaCardsWheelBingos[i], (numBingos < Economy.megaCardsWheelBingos[i]));
		}
	}
	
	private void updateMegaCardsUI(){
		// Entry i shows level i+1, skipping index 0 of the Economy arrays, and the loop stops at
		// the shortest of the three arrays.
		for(int i = 0; i < megaCardInfos.Length && i+1 < Economy.megaCardsMultiplier.Length && i+1 < Economy.megaCardsItemsWheel.Length; i++){
			megaCardInfos[i].megaCardLabel.text = string.Format("{0}X", Economy.megaCardsMultiplier[i+1]);
			megaCardInfos[i].itemsWheelLabel.text = Economy.megaCardsItemsWheel[i+1].ToString();
			// The entry for the current level is drawn white with its highlight, so level 2
			// highlights entry 1 and level 0 highlights none.
			if((Game.getInstance().getMegaCardsLevel()-1) == i){
				megaCardInfos[i].megaCardLabel.color = new Color(1f, 1f, 1f, 1f);
				megaCardInfos[i].itemsWheelLabel.color = new Color(1f, 1f, 1f, 1f);
				NGUITools.SetActive(megaCardInfos[i].highlight, true);
			}
			else {
				megaCardInfos[i].megaCardLabel.color = defaultHighRollerColor;
				megaCardInfos[i].itemsWheelLabel.color = defaultHighRollerColor;
				NGUITools.SetActive(megaCardInfos[i].highlight, false);
			}
		}
	}
	
	private void updateCollectionsUI(){
		string idLocation = MonoSingletonSelfGenerating<LocationsManager>.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex);
		List<string> idMegacards = MonoSingletonSelfGenerating<LocationsManager>.Instance.GetMegaCardsByLocation(idLocation);
		int numRegularMegacards = 0;
		foreach(string id in idMegacards){
			if(App.Player.Properties.HasMegaCard(id) > 0){
				numRegularMegacards++;
			}
		}
		
		// Shows completed-tier text once the location rank reaches the game's max tier; otherwise
		// shows owned over total, e.g. 3/8.
		collectionsLabel.text = (App.Player.Properties.GetRankMCByLocation(idLocation) >= BingoApp.Data.GetCurrentGame().MegaCardsMaxTier ? Localization.Localize("tier_completed", string.Empty) : numRegularMegacards + "/" + MonoSingletonSelfGenerating<LocationsManager>.Instance.GetMegaCardsCountByLocation(idLocation));
	}
	
	private void SpinWheels(){
		spinButton.isEnabled = false;
		
		// Reset before spinning so that WheelSpinEnded counts only this round.
		wheelsSpinDone = 0;
		for(int i = 0; i < megaCardswheels.Length; i++){
			if(megaCardswheels[i].checkLocked()){
				continue;
			}
			megaCardswheels[i].Spin(isFree);
		}
	}
	
	private void WheelSpinEnded(){
		wheelsSpinDone++;
		// The round ends when the count reaches the number of leading thresholds met, which equals
		// the number of unlocked wheels when the thresholds ascend.
		if (wheelsSpinDone >= checkWheelsToSpin()) {
			NGUITools.SetActive(closeButton, true);
			
			NGUITools.SetActive(spinGroup, false);
			NGUITools.SetActive(rebuySpinGroup, true);
			
			buyButton.isEnabled = true;
			buyButton.UpdateColor(buyButton.isEnabled, true);
		}
	}
	
	private int checkWheelsToSpin(){
		int wheelsToSpin = 0;
		// Counts thresholds met in order and stops at the first one above numBingos. Thresholds 1,
		// 3, 5 with 4 bingos return 2, and meeting all of them returns the array length.
		for (wheelsToSpin = 0; wheelsToSpin < Economy.megaCardsWheelBingos.Length; wheelsToSpin++) {
			if (numBingos < Economy.megaCardsWheelBingos[wheelsToSpin]) {
				break;
			}
		}
		
		return wheelsToSpin;
	}
	
	private void continueNoSpin(){
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		NGUITools.SetActive(this.gameObject, false);		
	}
	
	private void openMegaCardsCollection(){
		ConnectionlessPopupManager.GetWindow<CollectionsNewNormalPopup>().showCollectionItems(MonoSingletonSelfGenerating<LocationsManager>.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex), BingoApp.Data.GetCurrentGame().LocationIndex, false, 0, true);
	}
	
	private void rebuySpin(){
		// Buys the package that matches the number of spinning wheels, e.g. 2 wheels buy package
		// index 1.
		PurchaseProxy.Purchase(PackagesManager.GetSpecificPackages("mcSpin")[checkWheelsToSpin()-1]["id"].ToString());
	}
	
	public void rebuySpinPurchased(){
		// Later spins from this popup are paid, so the wheels spin with isFree false.
		isFree = false;
		spinButton.isEnabled = true;
		NGUITools.SetActive(spinButton.gameObject, true);
		
		buyButton.isEnabled = false;
		buyButton.UpdateColor(buyButton.isEnabled, true);
		
		NGUITools.SetActive(closeButton, false);
		
		NGUITools.SetActive(spinGroup, true);
		NGUITools.SetActive(rebuySpinGroup, false);
	}
	
	private void ClosePopup(){
		// If the collections popup's check passes for this location, the collection opens before
		// this popup closes.
		if (ConnectionlessPopupManager.GetWindow<CollectionsNewNormalPopup>().checkTotalItemsButton(true, MonoSingletonSelfGenerating<LocationsManager>.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex))) {
			ConnectionlessPopupManager.GetWindow<CollectionsNewNormalPopup>().showCollectionItems(MonoSingletonSelfGenerating<LocationsManager>.Instance.GetLocationIdByIndex(BingoApp.Data.GetCurrentGame().LocationIndex), BingoApp.Data.GetCurrentGame().LocationIndex, true, 2, true);
		}
		NGUITools.SetActive(this.gameObject, false);
	}
}
