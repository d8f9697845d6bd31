using System;

/// <summary>
/// The one random source of the slot maths. It is seeded from UnityEngine.Random on first use, so a
/// seeded engine repeats its spins; assigning rand (e.g. new System.Random(42)) reseeds it.
/// </summary>
public static class SlotsRNGGod
{
	static Random _rand;

	public static Random rand
	{
		get
		{
			if (_rand == null)
			{
				_rand = new Random(UnityEngine.Random.Range(0, int.MaxValue));
			}
			return _rand;
		}
		set { _rand = value; }
	}
}
