using System;
using UnityEngine;

[Serializable]
public class CheatDirector : MonoBehaviour
{
	// The cheats a feature code can enable: the property the feature-code server answers with, and the name shown
	static string[] cheatProperties = { "UnlimitedBalls", "AllFeatures" };
	static string[] cheatNames = { "Unlimited Balls", "All Features Unlocked" };

	public static int GetSupportedCheatCount()
	{
		return cheatProperties.Length;
	}

	public static string GetSupportedCheatNameFromIndex(int index)
	{
		// index must be below GetSupportedCheatCount(). The two arrays are parallel and must keep
		// the same length and order.
		return cheatNames[index];
	}

	// string.Empty when the property names no cheat (a refused code)
	public static string GetSupportedCheatNameFromProperty(string property)
	{
		// Trimmed so that an answer with surrounding whitespace or a newline still matches. A null
		// property throws here.
		int index = Array.IndexOf(cheatProperties, property.Trim());
		return (index < 0) ? string.Empty : cheatNames[index];
	}

	public static void EnableCheat(string property)
	{
		PlayerPrefs.SetInt("Cheat_" + property.Trim(), 1);
	}

	public static bool IsCheatEnabled(int index)
	{
		return IsCheatEnabled(cheatProperties[index]);
	}

	internal static bool IsCheatEnabled(string property)
	{
		// A missing key reads as 0, so a cheat stays off until EnableCheat stores 1.
		return 0 != PlayerPrefs.GetInt("Cheat_" + property, 0);
	}

	public static bool UnlimitedBallsEnabled()
	{
		return IsCheatEnabled("UnlimitedBalls");
	}
}
