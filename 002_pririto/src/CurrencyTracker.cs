using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Tracks the virtual-currency economy: for each registered event it keeps the running total of the
/// registered property (e.g. "Amount"), labelled with the economy version.
/// </summary>
public class CurrencyTracker : Tracker
{
	private string economyVersion = string.Empty;
	private Dictionary<string, decimal> totals = new Dictionary<string, decimal>();

	public void initEconomyVersion(string version)
	{
		economyVersion = version ?? string.Empty;
	}

	public string EconomyVersion
	{
		get { return economyVersion; }
	}

	/// <summary>
	/// Running total per event name since start; an event never seen gives 0.
	/// </summary>
	public decimal Total(string eventName)
	{
		decimal total;
		return totals.TryGetValue(eventName, out total) ? total : 0m;
	}

	public override void trackEvent(string eventName, string propertyName, string propertyValue)
	{
		decimal amount;
		if (!decimal.TryParse(propertyValue, NumberStyles.Any, CultureInfo.InvariantCulture, out amount))
			amount = 0m;
		totals[eventName] = Total(eventName) + amount;
		Record("currency[" + economyVersion + "]", eventName, propertyName + "=" + amount + " total=" + totals[eventName]);
	}

	/// <summary>
	/// An event without the registered property counts as one unit.
	/// </summary>
	public override void trackEvent(string eventName, Dictionary<string, object> data)
	{
		totals[eventName] = Total(eventName) + 1m;
		Record("currency[" + economyVersion + "]", eventName, "total=" + totals[eventName]);
	}
}
