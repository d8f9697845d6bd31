using System.Globalization;
using UnityEngine;

/// <summary>
/// Keeps a lifetime running average under its name (count and sum saved in PlayerPrefs) and reports
/// the new average to App.Tracker as a people property.
/// </summary>
public class AverageEventCalculator
{
	private string name;

	public AverageEventCalculator(string name)
	{
		this.name = name;
	}

	public float Calculate(float value)
	{
		int count = PlayerPrefs.GetInt("average_" + name + "_count", 0) + 1;
		float sum = PlayerPrefs.GetFloat("average_" + name + "_sum", 0f) + value;
		PlayerPrefs.SetInt("average_" + name + "_count", count);
		PlayerPrefs.SetFloat("average_" + name + "_sum", sum);
		float average = sum / count;
		if (App.Tracker != null)
			App.Tracker.peopleProperty(name, average.ToString(CultureInfo.InvariantCulture));
		return average;
	}
}
