/*
 * Divides by 1000 until the value is under 1000 or the suffixes run out, then appends the suffix;
 * 1,234,567 becomes "1.23M".
 */
using UnityEngine;

public class NumbersConverter
{
	public static string ConvertNumberToString (float number, bool returnInt)
	{
		string[] digitAbbrev = new string[]{ "", "K", "M", "B", "T", "q", "Q", "s", "S", "O", "N", "d", "U", "D" };

		int digitNumber = 0;
		float numberInAbbrevs = number;

		while (digitNumber < digitAbbrev.Length - 1) 
		{
			if (numberInAbbrevs < 1000) 
				break;
			
			numberInAbbrevs /= 1000f;
			digitNumber++;
		}

		// Only unscaled values are truncated to whole numbers; scaled values keep GetNumber's
		// rounding.
		if (returnInt && digitNumber == 0)
			return (int)numberInAbbrevs + digitAbbrev [digitNumber];
		else 
			return GetNumber(numberInAbbrevs) + digitAbbrev [digitNumber];
	}

	private static float GetNumber(float rawNumber)
	{
		// Keeps about three significant digits: 123.4 becomes 123, 12.34 becomes 12.3, and 1.234
		// becomes 1.23.
		if (rawNumber >= 100)
			return Mathf.Round (rawNumber);
		else 
		{
			if(rawNumber >= 10)
				return Mathf.Round(rawNumber * 10)/10f;
			else
				return Mathf.Round(rawNumber * 100)/100f;
		}
	}
}
