using UnityEngine;

public class VipRecognitionFeedback : MonoBehaviour {
	#region Public Exposed
	[SerializeField]
	private bool debug = false;
	#endregion	
	#region Private Members
	private bool isInitialized;
	#endregion

	#region Properties
	/// <summary>
	/// Any stored value of 1 or more counts as prompted; setting false stores 0.
	/// </summary>
	static public bool HasPromptedFeedback {
		get {
			return PlayerPrefs.GetInt ("vip_feedback", 0) >= 1;
		}
		set {
			int val = value ? 1 : 0;

			PlayerPrefs.SetInt ("vip_feedback", val);
		}
	}	
	#endregion Properties

	#region Monobehaviour Methods
	void Awake() {
		NotificationCenter.DefaultCenter.AddObserver (this, "OnDataReady");
	}
	#endregion
	
	#region Initialization
	/// <summary>
	/// Raises the data ready event.
	/// </summary>
	void OnDataReady() {
		Initialize();
	}
	
	/// <summary>
	/// Initialize this game object.
	/// </summary>
	private void Initialize() {
		if (isInitialized) {
			return;
		}

		App.Purchases.addPurchaseListener (OnPurchaseCompleted, OnPurchaseFailed);

		isInitialized = true;
	}
	#endregion

	#region Purchasing
	/// <summary>
	/// Raises the purchase completed event.
	/// </summary>
	/// <param name="purchased">Purchased data</param>
	private void OnPurchaseCompleted(NativePurchase purchased) {
		string sku = purchased.Sku;
		DoCheckFeedback ();
	}
	
	/// <summary>
	/// Raises the purchase failed event.
	/// </summary>
	/// <param name="purchaseFailed">Purchase details</param>
	public void OnPurchaseFailed(NativePurchase purchaseFailed) {
	}
	#endregion

	#region Checking for feedback
	/// <summary>
	/// Shown after any completed purchase, but only to whales who have not yet been asked.
	/// </summary>
	private void DoCheckFeedback() {
		if (VipRecognitionManager.PlayerIsWhale) {
			if (!HasPromptedFeedback) {
				ConnectionlessPopupManager.EnableWindow<VipFeedbackPopup>(128,true);
			}
		}
	}
	#endregion
}
