using UnityEngine;

/// <summary>
/// allows user to call restore transactions manually on iOS
/// </summary>
public class ButtonRestoreTransactions : MonoBehaviour {
	void Start () {
		// Always false after the next assignment, so Start always hides the button.
		bool util_isIos = true;

		util_isIos = false;
		//only allow restore transaction button on iOS
		if(! util_isIos || UnityEngine.PlayerPrefs.GetInt ("player_restored", 1) != 1) {
			Hide();
		}else {
			App.DataHandler.setIngamePurchaseCallback(Purchased);
		}
	}

	void Purchased(string package) {
		// Only a restored package whose name contains "removeads" marks the restore as done. The
		// flag is written at once so it survives a quit.
		if (package.IndexOf ("removeads") > -1) {
			PlayerPrefs.SetInt ("player_restored", 2); //already restored
			PlayerPrefs.Save();
			Hide ();
		}
	}
	
	//calls procedure to restore transacitons
	void OnClick() {
		App.Purchases.RestorePreviousPurchases();
	}
	
	//called once the process succeeds
	void Hide() {
		NGUITools.SetActive(this.gameObject, false);
	}
}
