/*
 * Shortens numbers with K, M, B or T suffixes. The first method returns one string with
 * colour-tagged suffixes; the second returns the number and a plain suffix letter separately.
 */
using System;
using UnityEngine;

public static class MetricSystem {

	private static string[] affix = {
		"",
		"[ccbbaa] K[-]", // K
		"[bbbbcc] M[-]", // M
		"[ffcc77] B[-]", // B = billion
		"[99bbff] T[-]", // T
	};

	public static string ConvertCurrencyToMetric(decimal number, int maxDecimals = 2,int minDecimals = 0, int minDigits = 2, int condenseAfter = 10) {

		if(number == 0) return "0";

		string metric = "error";
		int trailingZeroesBeforeDecimal = 0;
		int decimalIndex = 0;
		// Counts the digits before the decimal point and, separately, the trailing zeros that run
		// unbroken from the right; it also scales number below 1. Inputs under 1, negatives
		// included, skip the loop and get no suffix.
		while(number >= 1) {
			if(number%10 == 0 && trailingZeroesBeforeDecimal == decimalIndex)
				trailingZeroesBeforeDecimal++;
			number /= 10;
			decimalIndex++;
		}

		int affixMetric = Math.Min((trailingZeroesBeforeDecimal+maxDecimals)/3, affix.Length - 1);	// get the index of the affix
		// Example: 1500000 has 7 digits and 5 trailing zeros, so the index is (5+2)/3 = 2 (M).
		// That leaves 1 digit, fewer than minDigits 2, so it drops to K and prints "1,500" with K.
		if(decimalIndex-affixMetric*3 < minDigits)
			affixMetric--;
		while(decimalIndex-affixMetric*3 > condenseAfter) 
			affixMetric++;

		affixMetric = Math.Max(Math.Min(affixMetric, affix.Length - 1),0);
		decimalIndex -= affixMetric*3;
		while(decimalIndex>0) {
			number *= 10;
			decimalIndex--;
		}

		number = Math.Round(number, maxDecimals);

		string formatString = "#,###.";
		for(int i = 0; i < maxDecimals; i++) {
			formatString += (i < minDecimals) ? "0" : "#";
		}
		
		metric = number.ToString(formatString) + affix[affixMetric];

		return metric;

	}

	public static string[] GetSplitConversion(float number) {
		
		string[] splitString = new string[2];
		float threshold = 10;
		// Finds the digit count i as the first power of ten above number. For example, 45600 gives
		// i = 5, so "45.6" with "K". Numbers of 10^15 or more leave both entries null.
		for(int i = 1; i < 16; i++) {
			
			if(number >= threshold)
				threshold *= 10;
			else
			{
				if(i <= 3) {
					splitString[0] = number.ToString();
					splitString[1] = string.Empty;
					break;
				}
				else if(i > 12) {
					splitString[0] = (number/Mathf.Pow(10,12)).ToString("###.#");
					splitString[1] = "T";
					break;
				}
				else if(i > 9) {
					splitString[0] = (number/Mathf.Pow(10,9)).ToString("###.#");
					splitString[1] = "B";
					break;
				}
				else if(i > 6) {
					splitString[0] = (number/Mathf.Pow(10,6)).ToString("###.#");
					splitString[1] = "M";
					break;
				}
				else if(i > 3) {
					splitString[0] = (number/Mathf.Pow(10,3)).ToString("###.#");
					splitString[1] = "K";
					break;
				}
			}
			
		}
		
		return splitString;
		
	}
}
