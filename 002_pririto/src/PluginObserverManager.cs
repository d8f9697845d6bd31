/// <summary>
/// Shared plugin status. isPurchaseValidationWorking is set from the server's answer to each purchase
/// validation and stays false until one is validated.
/// </summary>
public static class PluginObserverManager
{
	public enum ObserverType
	{
		PurchaseBridge
	}

	public static bool isPurchaseValidationWorking;
}
