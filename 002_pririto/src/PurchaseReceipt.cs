using UnityEngine;

/// <summary>
/// Receipt view that switches itself off whenever it is enabled.
/// </summary>
public class PurchaseReceipt : MonoBehaviour {
	
	public int amount;
	public UILabel amountLabel;
	
	/// <summary>
	/// Any enable, including a clone's, immediately deactivates the object again.
	/// </summary>
	void OnEnable()
	{
		// this is needed for Purchase Receipt (Clone) go away. Because coroutines.
		NGUITools.SetActive(this.gameObject, false);
	}
}
