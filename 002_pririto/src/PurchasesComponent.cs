/// <summary>
/// On the main thread, initializes App.Purchases with the app config's googlePlayKey value, turns
/// on logging, and then queries inventory for the store config's purchase packages, in that order.
/// </summary>
public class PurchasesComponent : AppComponent
{
	public PurchasesComponent(string gameName, string gameObjectName) : base(gameName, gameObjectName)
	{
		componentName = "PurchasesComponent";
	}

	public override bool RunInMainThread
	{
		get { return true; }
	}

	public override void initializeOnMainThread()
	{
		Log("InitPurchasing!");
		
		string	key = getPurchaseKey();
		App.Purchases.Init(key);
		App.Purchases.Logging = true;
		App.Purchases.QueryInventory(App.StoreConfig.PurchasePackages);
	}
	
	private string getPurchaseKey()
	{
		return App.Config.Key("googlePlayKey");
	}
}
