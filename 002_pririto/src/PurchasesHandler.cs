using pririto.storage;

/// <summary>
/// Purchase lookups by store SKU.
/// </summary>
public static class PurchasesHandler
{
	/// <summary>
	/// The sale price of the package with this id; special purchases use their own price list.
	/// </summary>
	public static float GetPriceByPackageId(string packageId)
	{
		JsonDictionary package = PackagesManager.GetPackageById(packageId);
		if (package != null)
			return package.getFloat(PackagesManager.PRICE, 0f);
		return PackagesManager.GetPriceForSpecialPurchase(packageId);
	}
}
