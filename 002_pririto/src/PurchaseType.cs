/// <summary>
/// Purchase kinds compared with PurchaseModel.PurchaseType. A PACKAGE is a regular credits package,
/// the only kind a scratch card is rolled for.
/// </summary>
public static class PurchaseType
{
	public const Consumable PACKAGE = Consumable.credits;
}
