using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One reward tier (medal) of a GameEvent: reached when the event's soft currency
/// softCurrencyName gets to softCurrencyTarget; pays amount credits and extraParam power-ups.
/// bet is the ticket price per card while this tier is the current one.
/// </summary>
public class GameEventReward
{
	public enum Completion
	{
		NotCompleted,
		InProgress,
		Completed
	}

	public string softCurrencyName = string.Empty;
	public decimal softCurrencyTarget;
	public decimal amount;
	public decimal extraParam;
	public decimal bet;
	public Completion completion = Completion.NotCompleted;
	// First winners of this tier, with their avatar ids.
	public List<string> winners = new List<string>();
	public List<int> avatars = new List<int>();

	public GameEventReward()
	{
	}

	public GameEventReward(Dictionary<string, object> data)
	{
		softCurrencyName = GameEvent.read(data, "softCurrencyName", string.Empty);
		softCurrencyTarget = GameEvent.readDecimal(data, "softCurrencyTarget");
		amount = GameEvent.readDecimal(data, "amount");
		extraParam = GameEvent.readDecimal(data, "extraParam");
		bet = GameEvent.readDecimal(data, "bet");
		completion = (Completion)(int)GameEvent.readDecimal(data, "completion");
		if (data.ContainsKey("winners") && data["winners"] is IList)
		{
			foreach (object o in (IList)data["winners"])
				winners.Add(Convert.ToString(o));
		}
		if (data.ContainsKey("avatars") && data["avatars"] is IList)
		{
			foreach (object o in (IList)data["avatars"])
				avatars.Add(Convert.ToInt32(o));
		}
	}

	public Dictionary<string, object> Encode()
	{
		Dictionary<string, object> d = new Dictionary<string, object>();
		d.Add("softCurrencyName", softCurrencyName);
		d.Add("softCurrencyTarget", (double)softCurrencyTarget);
		d.Add("amount", (double)amount);
		d.Add("extraParam", (double)extraParam);
		d.Add("bet", (double)bet);
		d.Add("completion", (int)completion);
		d.Add("winners", new List<object>(winners.ConvertAll(w => (object)w)));
		d.Add("avatars", new List<object>(avatars.ConvertAll(a => (object)a)));
		return d;
	}
}
