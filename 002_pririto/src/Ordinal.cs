/// <summary>
/// English ordinal suffixes.
/// </summary>
public static class Ordinal
{
	/// <summary>
	/// The suffix for a number: 1 -> "st", 2 -> "nd", 3 -> "rd", 11-13 and others -> "th".
	/// </summary>
	public static string AddOrdinal(int number)
	{
		int lastTwo = System.Math.Abs(number) % 100;
		if (lastTwo >= 11 && lastTwo <= 13) return "th";
		switch (lastTwo % 10)
		{
			case 1: return "st";
			case 2: return "nd";
			case 3: return "rd";
			default: return "th";
		}
	}
}
