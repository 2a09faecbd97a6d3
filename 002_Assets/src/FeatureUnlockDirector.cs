using System;
using UnityEngine;

[Serializable]
public class FeatureUnlockDirector : MonoBehaviour
{
	// Every unlockable feature is available without its achievement (a feature code's cheat)
	public static bool AllFeaturesUnlocked()
	{
		return CheatDirector.IsCheatEnabled("AllFeatures");
	}

	// Sends a feature code to the feature-code server; the address is a setting, by default the server on this machine.
	// The answer is "_RESPONSE" followed by the property of the cheat the code enables (see UnlocksMenuGUI).
	public static WWW SubmitFeatureUnlockCode(string code)
	{
		string url = PlayerPrefs.GetString("FeatureCodeServerURL", "http://127.0.0.1:8765/featurecode");
		// The code is percent-escaped so that spaces, '&' or '#' can't break the query string.
		return new WWW(url + "?code=" + Uri.EscapeDataString(code));
	}
}
