/// <summary>
/// A purchase handler that accepts no purchase id and does nothing when a purchase fails.
/// </summary>
public class GeneralPurchaseFailedHandler : SpecialPurchaseHandler 
{
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject _purchaseFailedWindow;

	public override void HandlePurchaseFailed()
	{
	}

	public override bool CanHandlePurchase(string id)
	{
		return false;
	}

}
