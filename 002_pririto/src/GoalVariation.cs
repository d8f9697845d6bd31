/// <summary>
/// Sub types of the daily goals, per goal type.
/// </summary>
public static class GoalVariation
{
	/// <summary>Sub types sent with GoalType.Purchase: any purchase (0), buying a collection item with coins (2).</summary>
	public enum PurchaseType
	{
		Any = 0,
		GetItem = 2
	}
}
