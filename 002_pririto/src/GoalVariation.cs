/// <summary>
/// Sub types of the daily goals, per goal type.
/// </summary>
public static class GoalVariation
{
	/// <summary>Sub types sent with GoalType.Purchase: buying a collection item with coins (2).</summary>
	public enum PurchaseType
	{
		GetItem = 2
	}
}
