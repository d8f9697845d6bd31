using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A timed event room. The player buys cards with the event's tickets (hardCurrencyAmount),
/// each round adds the won soft currency (bingos, blackouts, turkeys, gifts) and the rewards
/// are medals reached in order. Only one reward is in progress at a time; once collected
/// (closeCompletedReward) the next one starts.
/// </summary>
public class GameEvent
{
	// The values start at 1; popups index their arrays by type minus 1.
	public enum Type
	{
		MultiBingo = 1,
		Blackout = 2,
		Turkey = 3,
		BirthdayParty = 4
	}

	public Type type;
	public DateTime timeEnd;
	public decimal hardCurrencyAmount;
	public decimal restartCost;
	public Dictionary<string, decimal> softCurrencies = new Dictionary<string, decimal>();
	public List<GameEventReward> rewards = new List<GameEventReward>();

	public GameEvent(Dictionary<string, object> data)
	{
		type = (Type)(int)readDecimal(data, "type");
		timeEnd = new DateTime((long)readDecimal(data, "timeEnd"), DateTimeKind.Local);
		hardCurrencyAmount = readDecimal(data, "hardCurrencyAmount");
		restartCost = readDecimal(data, "restartCost");
		if (data.ContainsKey("softCurrencies") && data["softCurrencies"] is IDictionary)
		{
			IDictionary soft = (IDictionary)data["softCurrencies"];
			foreach (DictionaryEntry e in soft)
				softCurrencies[e.Key.ToString()] = Convert.ToDecimal(e.Value);
		}
		if (data.ContainsKey("rewards") && data["rewards"] is IList)
		{
			foreach (object o in (IList)data["rewards"])
			{
				if (o is Dictionary<string, object>)
					rewards.Add(new GameEventReward((Dictionary<string, object>)o));
			}
		}
		foreach (GameEventReward r in rewards)
		{
			if (!softCurrencies.ContainsKey(r.softCurrencyName))
				softCurrencies[r.softCurrencyName] = 0;
		}
		startNextReward();
	}

	public Dictionary<string, object> Encode()
	{
		Dictionary<string, object> d = new Dictionary<string, object>();
		d.Add("type", (int)type);
		d.Add("timeEnd", timeEnd.Ticks);
		d.Add("hardCurrencyAmount", (double)hardCurrencyAmount);
		d.Add("restartCost", (double)restartCost);
		Dictionary<string, object> soft = new Dictionary<string, object>();
		foreach (KeyValuePair<string, decimal> kv in softCurrencies)
			soft.Add(kv.Key, (double)kv.Value);
		d.Add("softCurrencies", soft);
		List<object> list = new List<object>();
		foreach (GameEventReward r in rewards)
			list.Add(r.Encode());
		d.Add("rewards", list);
		return d;
	}

	public bool isActive()
	{
		return timeEnd > DateTime.Now;
	}

	/// <summary>Number of rewards already collected, which is also the index of the current one.</summary>
	public int getCompletedRewards()
	{
		int n = 0;
		foreach (GameEventReward r in rewards)
		{
			if (r.completion == GameEventReward.Completion.Completed)
				n++;
		}
		return n;
	}

	/// <summary>The reward being played for; the last one once all are collected.</summary>
	public GameEventReward getCurrentReward()
	{
		if (rewards.Count == 0)
			return new GameEventReward();
		return rewards[Math.Min(getCompletedRewards(), rewards.Count - 1)];
	}

	/// <summary>Progress towards the reward's target, from 0 to 1.</summary>
	public decimal getProgressForReward(GameEventReward reward)
	{
		if (reward.completion == GameEventReward.Completion.Completed)
			return 1m;
		if (reward.softCurrencyTarget <= 0)
			return 1m;
		decimal have;
		softCurrencies.TryGetValue(reward.softCurrencyName, out have);
		return Math.Min(1m, Math.Max(0m, have / reward.softCurrencyTarget));
	}

	/// <summary>Adds a round's winnings (soft currency name to amount won).</summary>
	public void playRound(Dictionary<string, decimal> won)
	{
		foreach (KeyValuePair<string, decimal> kv in won)
		{
			decimal have;
			softCurrencies.TryGetValue(kv.Key, out have);
			softCurrencies[kv.Key] = have + kv.Value;
		}
		startNextReward();
	}

	/// <summary>Pays the current reward, marks it collected, starts the next one and stores the events.</summary>
	public void closeCompletedReward()
	{
		GameEventReward reward = getCurrentReward();
		if (reward.completion == GameEventReward.Completion.Completed || getProgressForReward(reward) < 1m)
			return;
		reward.completion = GameEventReward.Completion.Completed;
		App.Player.AddCredits(reward.amount, true);
		App.Player.AddPowerups(reward.extraParam, true);
		App.Player.SaveState();
		startNextReward();
		MonoSingleton<GameEventsManager>.Instance.storeData();
	}

	/// <summary>Starts the event over for restartCost tickets: currencies and rewards are reset.</summary>
	public void restartEvent()
	{
		if (hardCurrencyAmount < restartCost)
			return;
		hardCurrencyAmount -= restartCost;
		List<string> names = new List<string>(softCurrencies.Keys);
		foreach (string name in names)
			softCurrencies[name] = 0;
		foreach (GameEventReward r in rewards)
			r.completion = GameEventReward.Completion.NotCompleted;
		startNextReward();
	}

	void startNextReward()
	{
		int current = getCompletedRewards();
		if (current < rewards.Count && rewards[current].completion == GameEventReward.Completion.NotCompleted)
			rewards[current].completion = GameEventReward.Completion.InProgress;
	}

	internal static decimal readDecimal(Dictionary<string, object> data, string key)
	{
		object o;
		if (data == null || !data.TryGetValue(key, out o) || o == null)
			return 0m;
		return Convert.ToDecimal(o, System.Globalization.CultureInfo.InvariantCulture);
	}

	internal static string read(Dictionary<string, object> data, string key, string fallback)
	{
		object o;
		if (data == null || !data.TryGetValue(key, out o) || o == null)
			return fallback;
		return o.ToString();
	}
}
