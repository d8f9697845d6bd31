/*
 * Holds one sale offer and round-trips it through a JSON dictionary. Encode writes every field,
 * and Decode reads back whichever keys are present. Whether the sale is still valid is worked out
 * from its start time plus duration against the current UTC clock.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// A sale offer: a bundle (normal_sale) or a timed perk (the TimedSale types), offered at
/// pricePoint for durationInMinutes from startDate (UTC). packageIndex is the credits package
/// the offer is built on.
/// </summary>
public class Sale
{
	public SaleType saleType = SaleType.none;
	public float pricePoint;
	public int packageIndex;
	public bool seen;
	public DateTime startDate = DateTime.UtcNow;
	public int durationInMinutes;

	public bool IsTimedSale
	{
		// Relies on the enum's declaration order: every SaleType declared at or after
		// TimedSale1_extraBalls counts as timed.
		get { return saleType >= SaleType.TimedSale1_extraBalls; }
	}

	public TimeSpan RemainingTime
	{
		get
		{
			TimeSpan left = startDate.AddMinutes(durationInMinutes) - DateTime.UtcNow;
			// Clamped so an expired sale reports zero instead of a negative span; Valid treats
			// zero as expired.
			return left > TimeSpan.Zero ? left : TimeSpan.Zero;
		}
	}

	public bool Valid
	{
		get { return saleType != SaleType.none && RemainingTime > TimeSpan.Zero; }
	}

	public string Encode()
	{
		Dictionary<string, object> d = new Dictionary<string, object>();
		d.Add("saleType", (int)saleType);
		d.Add("pricePoint", (double)pricePoint);
		d.Add("packageIndex", packageIndex);
		d.Add("seen", seen);
		// Saved as a tick count in text; Decode reads it back with Convert.ToInt64 and marks it
		// UTC.
		d.Add("startDate", startDate.Ticks.ToString());
		d.Add("durationInMinutes", durationInMinutes);
		return Json.Serialize(d);
	}

	public void Decode(Dictionary<string, object> d)
	{
		if (d == null)
			return;
		// Each key is optional: a missing key leaves the field at its current value, so seen stays
		// false when it was not saved.
		if (d.ContainsKey("saleType")) saleType = (SaleType)Convert.ToInt32(d["saleType"]);
		if (d.ContainsKey("pricePoint")) pricePoint = Convert.ToSingle(d["pricePoint"]);
		if (d.ContainsKey("packageIndex")) packageIndex = Convert.ToInt32(d["packageIndex"]);
		if (d.ContainsKey("seen")) seen = Convert.ToBoolean(d["seen"]);
		if (d.ContainsKey("startDate")) startDate = new DateTime(Convert.ToInt64(d["startDate"]), DateTimeKind.Utc);
		if (d.ContainsKey("durationInMinutes")) durationInMinutes = Convert.ToInt32(d["durationInMinutes"]);
	}
}
