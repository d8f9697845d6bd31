using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A bought (or granted) timed perk. It is active for durationInMinutes from startDate (UTC);
/// TimedSalesHandler keeps them sorted by end time, the soonest first, and saves them to
/// PlayerPrefs with Encode/Decode.
/// </summary>
public class TimedSale : Sale, IComparable<TimedSale>
{
	public TimedSale()
	{
	}

	public TimedSale(SaleType type)
	{
		saleType = type;
		startDate = DateTime.UtcNow;
	}

	public bool LimitedTimeActive()
	{
		return RemainingTime > TimeSpan.Zero;
	}

	public TimeSpan GetRemainingActiveTime()
	{
		return RemainingTime;
	}

	public int GetRemainingTimeInMinutes()
	{
		return (int)RemainingTime.TotalMinutes;
	}

	public int CompareTo(TimedSale other)
	{
		if (other == null)
			return 1;
		return startDate.AddMinutes(durationInMinutes).CompareTo(other.startDate.AddMinutes(other.durationInMinutes));
	}
}
