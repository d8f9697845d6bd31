using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Weighted random picker. Each entry is a value with a weight; roll picks one in proportion to
/// its weight and, unless replacement is set, removes it so it cannot come up again. use removes a
/// value without rolling it, reset brings back everything removed, clear empties the set.
/// </summary>
public class RandomSet
{
	class Entry
	{
		public int value;
		public float weight;
		public bool used;
	}

	List<Entry> entries = new List<Entry>();

	// When set, a rolled value stays in the set.
	public bool replacement = false;

	public void add(int value)
	{
		add(value, 1f);
	}

	public void add(int value, float weight)
	{
		Entry e = new Entry();
		e.value = value;
		e.weight = weight;
		entries.Add(e);
	}

	/// <summary>Adds every integer from min to max, both included, with weight 1.</summary>
	public void addIntRange(int min, int max)
	{
		for (int i = min; i <= max; i++)
			add(i, 1f);
	}

	public void clear()
	{
		entries.Clear();
	}

	/// <summary>Puts back every entry removed by roll or use.</summary>
	public void reset()
	{
		foreach (Entry e in entries)
			e.used = false;
	}

	/// <summary>Number of entries that can still be rolled.</summary>
	public int count()
	{
		int n = 0;
		foreach (Entry e in entries)
		{
			if (!e.used && e.weight > 0)
				n++;
		}
		return n;
	}

	/// <summary>Removes the value from the set without rolling it.</summary>
	public void use(int value)
	{
		foreach (Entry e in entries)
		{
			if (e.value == value)
				e.used = true;
		}
	}

	/// <summary>Picks a value by weight; returns -1 when nothing is left.</summary>
	public int roll()
	{
		float total = 0;
		foreach (Entry e in entries)
		{
			if (!e.used && e.weight > 0)
				total += e.weight;
		}
		if (total <= 0)
			return -1;

		float r = Random.value * total;
		Entry picked = null;
		foreach (Entry e in entries)
		{
			if (e.used || e.weight <= 0)
				continue;
			picked = e;
			if (r < e.weight)
				break;
			r -= e.weight;
		}
		if (!replacement)
			picked.used = true;
		return picked.value;
	}

	/// <summary>A single integer from min to max, both included.</summary>
	public static int singleInRange(int min, int max)
	{
		if (max < min)
			return min;
		return Random.Range(min, max + 1);
	}
}
