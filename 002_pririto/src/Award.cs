using System;
using System.Collections;
using System.Globalization;

/// <summary>
/// A pending server award: its id, the kind of currency (a Consumable name, or "coins") and the
/// amount. Read from the "awards" list of the server's answer.
/// </summary>
public class Award
{
	public string id;
	public string kind;
	public decimal amount;

	public Award(string id, string kind, decimal amount)
	{
		this.id = id;
		this.kind = kind;
		this.amount = amount;
	}

	/// <summary>
	/// Builds an award from {"id", "kind", "amount"}; returns null without an id.
	/// </summary>
	public static Award FromData(IDictionary data)
	{
		if (data == null || data["id"] == null)
		{
			return null;
		}
		decimal amount = 0;
		if (data["amount"] != null)
		{
			decimal.TryParse(Convert.ToString(data["amount"], CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out amount);
		}
		return new Award(data["id"].ToString(), data["kind"] == null ? null : data["kind"].ToString(), amount);
	}
}
