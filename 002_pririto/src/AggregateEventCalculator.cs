using System.Globalization;
using UnityEngine;

/// <summary>
/// Keeps a lifetime sum under its name (saved in PlayerPrefs) and reports the new total to App.Tracker
/// as a people property; with asSuperProperty it goes out as a super property as well.
/// </summary>
public class AggregateEventCalculator
{
	private string name;

	public AggregateEventCalculator(string name)
	{
		this.name = name;
	}

	public decimal Calculate(decimal value, bool asSuperProperty = false)
	{
		string key = "aggregate_" + name;
		decimal total;
		if (!decimal.TryParse(PlayerPrefs.GetString(key, "0"), NumberStyles.Any, CultureInfo.InvariantCulture, out total))
			total = 0m;
		total += value;
		PlayerPrefs.SetString(key, total.ToString(CultureInfo.InvariantCulture));
		if (App.Tracker != null)
		{
			string text = total.ToString(CultureInfo.InvariantCulture);
			App.Tracker.peopleProperty(name, text);
			if (asSuperProperty)
				App.Tracker.superProperty(name, text);
		}
		return total;
	}
}
