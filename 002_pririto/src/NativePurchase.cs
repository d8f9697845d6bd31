using System.Collections.Generic;

/// <summary>
/// A store's answer to one purchase, as the billing bridge reports it: the SKU, the outcome and the
/// store's own proof of payment (order id, receipt, signature) for server validation.
/// </summary>
public class NativePurchase
{
	public enum PurchaseState
	{
		Purchased,
		Restored,
		Cancelled,
		Failed
	}

	public string Sku;
	public string Store;
	public PurchaseState State;
	public string OrderId;
	public string Receipt;
	public string Signature;
	public string Error;

	public NativePurchase(string sku, string store)
	{
		Sku = sku;
		Store = store;
	}

	/// <summary>
	/// Adds what the server needs to check this purchase with its store; proof the store did not give
	/// is left out.
	/// </summary>
	public void AddStoreSpecificDataForValidation(ref Dictionary<string, object> data)
	{
		if (data == null)
			data = new Dictionary<string, object>();
		data["store"] = Store;
		data["sku"] = Sku;
		if (!string.IsNullOrEmpty(OrderId))
			data["order_id"] = OrderId;
		if (!string.IsNullOrEmpty(Receipt))
			data["receipt"] = Receipt;
		if (!string.IsNullOrEmpty(Signature))
			data["signature"] = Signature;
	}

	public override string ToString()
	{
		return "[NativePurchase " + Store + " " + Sku + " " + State + (Error == null ? "" : " " + Error) + "]";
	}
}
