/*
 * Shows a promotion popup for another game at most once a day and pays credits when that game gets
 * installed. It waits for both the data-ready and installed-apps notifications, then runs init
 * with the first promo. For each promoted package, the player's networkPromo map holds either the
 * INSTALLED marker or the UTC time the popup was last shown, and state is saved after changes.
 * Showing the popup sets checkInstallation, so the install is re-checked when the app resumes.
 */
using System;
using UnityEngine;
using pririto.plugins;
using pririto.storage;
using System.Collections.Generic;
using Com.EpixCode.Util.Events;

public class GameOfTheWeek:MonoSingletonSelfGenerating<GameOfTheWeek> {
	/// <summary>
	/// The store package whose price is nearest this value sets the reward, which is that package's
	/// credit amount.
	/// </summary>
	private const float TARGET_PRICE_REWARD = 1.99f;
	private const float LEVEL_LOCKED = 4f;

	private string promoPackageName;
	private decimal installedReward;
	private bool checkInstallation;

	private bool onDataInitialized = false;
	private bool onInstalledAppInitialized = false;
	static string INSTALLED = "INSTALLED";

	void Start () {
		NotificationCenter.DefaultCenter.AddObserver(this, "OnInstalledAppsResponded");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
	}

	void OnDataReady() {
		onDataInitialized = true;
		// Either notification may arrive first; init runs from whichever handler finds both flags
		// set.
		if(onDataInitialized && onInstalledAppInitialized)
			init(InstalledAppsPlugin.NetworkPromos);
	}

	void OnInstalledAppsResponded() {
		// An empty or missing promo list leaves the flag unset, so this call does not run init.
		if(InstalledAppsPlugin.NetworkPromos != null && InstalledAppsPlugin.NetworkPromos.Count > 0) {
			onInstalledAppInitialized = true;
			if(onDataInitialized && onInstalledAppInitialized)
				init(InstalledAppsPlugin.NetworkPromos);
		}
		
	}

	public void init(List<object> networkPromos) {
		if(networkPromos == null || networkPromos.Count <= 0) return;
		if(App.Player.level < LEVEL_LOCKED) return;

		// Only the first promo entry is used.
		Dictionary<string,object> gameData = (Dictionary<string,object>)networkPromos[0];
		promoPackageName = gameData["package_name"].ToString().Trim();
		string name = gameData["name"].ToString();
		string asset = gameData["asset"].ToString();
		string message = gameData["message"].ToString();
		bool include_purchasers = Convert.ToBoolean(gameData["include_purchasers"]);

		// Players who have made any purchase are skipped unless the promo opts them in.
		if(!include_purchasers && App.Player.TotalPurchase > 0) return;

		string curGamePackageName = App.Config.Key("packageName");
		if(promoPackageName == curGamePackageName)  return; //don't allow promoting the same app

		bool gameInstalled = InstalledAppsPlugin.IsInstalled(promoPackageName);
		bool isPromoNotified = false;
		if(App.Player.networkPromo != null) {
			isPromoNotified = App.Player.networkPromo.ContainsKey(promoPackageName);
		} else {
			return;
		} 
		
		installedReward = getInstalledReward(TARGET_PRICE_REWARD);

		// On first sight, a game that is already installed is only marked INSTALLED, with no
		// reward. Otherwise the popup shows and the current UTC time is stored.
		if(!isPromoNotified) { //notify for the first time
			if(gameInstalled) {
				App.Player.networkPromo.Add(promoPackageName, INSTALLED);
			} else {
				App.Player.networkPromo.Add(promoPackageName, DateTime.UtcNow.ToString());

				GameOfTheWeekWindow window = ConnectionlessPopupManager.EnableWindow<GameOfTheWeekWindow>(WindowType.GAME_OF_THE_WEEK, true);
				window.init(name, asset, promoPackageName, installedReward);
				checkInstallation = true;
			}
			App.Player.SaveState();
		} else {
			string val = App.Player.networkPromo[promoPackageName];
			// Entries already marked INSTALLED are final: nothing changes and nothing is saved.
			if(val != INSTALLED) {
				if(gameInstalled) {
					App.Player.networkPromo[promoPackageName] = INSTALLED;
					addInsatalledReward(installedReward);
				} else {
					// The stored time comes from DateTime.ToString; one the same culture can't read
					// back counts as long ago.
					DateTime lastTime;
					DateTime.TryParse(val, out lastTime);
					TimeSpan span = DateTime.UtcNow - lastTime;

					// The popup shows again at most once per 24 hours. One shown 30 hours ago
					// shows again and its time is restamped; one shown 5 hours ago does not.
					if(span.TotalDays >= 1) {
						App.Player.networkPromo[promoPackageName] = DateTime.UtcNow.ToString();

						GameOfTheWeekWindow window = ConnectionlessPopupManager.EnableWindow<GameOfTheWeekWindow>(WindowType.GAME_OF_THE_WEEK, true);
						window.init(name, asset, promoPackageName, installedReward);
						checkInstallation = true;
					}
				}
				App.Player.SaveState();
			}
			
		}
	}

	/// <summary>
	/// Returns the credits of the credits package nearest the target price, or 0 when the store
	/// returns none.
	/// </summary>
	private decimal getInstalledReward(float targetPrice) {
		List<PurchaseModel> models = StoreController.GetNearestPackagesToPrice(Consumable.credits,targetPrice,1);
		if (models.Count > 0) {
			PurchaseModel pm = models[0];
			return pm.Credits;
		}
		return new decimal(0);
	}


	/// <summary>
	/// Unity calls this with false when the app resumes. If the promoted game was installed while
	/// the app was away, it is marked and rewarded; later checks then see INSTALLED and don't
	/// reward it again.
	/// </summary>
	public void OnApplicationPause(bool pauseStatus) {
        if (checkInstallation && pauseStatus == false) {
            if (promoPackageName == null) return;
			bool gameInstalled = InstalledAppsPlugin.IsInstalled(promoPackageName);
			string val = App.Player.networkPromo[promoPackageName];
			if(gameInstalled && val != null && val != INSTALLED) {
				App.Player.networkPromo[promoPackageName] = INSTALLED;
				addInsatalledReward(installedReward);
			}
        }
	}

	private void addInsatalledReward(decimal installedReward) {
		// Capped at int.MaxValue, then the cast drops any fraction, e.g. 12500.7 becomes 12500.
		int reward = (int)Math.Min(installedReward,int.MaxValue);
		
		List<ConsumableAmountPair> pairs = new List<ConsumableAmountPair>();
		ConsumableAmountPair reward1 = new ConsumableAmountPair(Consumable.credits, (decimal)reward,1,ReceiptType.AWARD);
		pairs.Add(reward1);

		App.Player.AddCredits((decimal)reward, true);
		App.Player.SaveState();
		
		StoreViewUI.Instance.ShowReceipts(pairs, true);
	}
}
