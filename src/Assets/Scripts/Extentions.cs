/*
 * Static helpers that turn numbers and modes into display text: track names, finishing places,
 * times and Roman numerals.
 */
using UnityEngine;

public static class Extentions {

	public static bool IntToBool (int value)
	{
		// Any non-zero value, negative included, is true.
		return value != 0;
	}

	public static string TrackNameConverter (int track)
	{
		switch (track)
		{
		case 0: return "LANROMEX ARENA";
		case 1: return "SULTANAHMET";
		case 2: return "KADIKOY";
		case 3: return "HARBOR";
		default: return "COMING SOON";
		}
	}

	public static string TrackNameConverter (SelectionDataHolder.SelectedMode mode)
	{
		// For example, vs_AI becomes "VS AI".
		return mode.ToString().Replace("_", " ").ToUpper();
	}

	public static string FinishPosNameConverter (int position)
	{
		switch (position)
		{
		case 1: return "1ST";
		case 2: return "2ND";
		case 3: return "3RD";
		// Any other position gets "TH" appended, for example 4 gives "4TH".
		default: return position + "TH";
		}
	}

	// minutes.seconds.milliseconds, as "0.00.000"
	public static string FloatToReadableTime (float time)
	{
		// The sign is dropped. For example, 83.5 s is 83500 ms, shown as "1.23.500".
		int milliseconds = (int)Mathf.Abs(time * 1000);
		return string.Format("{0}.{1:00}.{2:000}", milliseconds / 60000, milliseconds / 1000 % 60, milliseconds % 1000);
	}

	public static string NumberToRomen (int number)
	{
		string[] numerals = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
		int[] values = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
		string romen = string.Empty;
		for (int i = 0; i < values.Length; i++)
		{
			// Greedily takes each value as often as it fits, so 1994 gives MCMXCIV. Zero or a
			// negative number gives an empty string.
			for (; number >= values[i]; number -= values[i])
			{
				romen += numerals[i];
			}
		}
		return romen;
	}
}
