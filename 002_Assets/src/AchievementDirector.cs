using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AchievementDirector : MonoBehaviour
{
	// Every achievement the game awards (boss achievements are named by each BossStageDirector)
	static string[] achievementNames = {
		"10K Points", "50K Points", "100K Points", "500K Points", "Combo King", "Ricochet",
		"Loop Roller", "Multiball", "Replay", "Furyball", "Jackpot", "Jumbo Ball",
		"5x Multiplier", "Jumbo Fury", "2x Jackpot", "Mystery", "Perfectionist", "Hyperspace Hero"
	};

	// The achievements that unlock a feature, and the feature each one unlocks
	static string[] unlockAchievements = { "Loop Roller", "Jumbo Fury", "Perfectionist", "Ricochet", "Hyperspace Hero" };
	/// <summary>
	/// The unlock arrays are parallel: entry u of each describes unlockAchievements[u], so all five
	/// must keep the same length and order.
	/// </summary>
	static string[] unlockNames = { "Super Trail", "Super Multiball", "Start With Extra Ball", "Unlimited Tilt", "First Person Play" };
	static string[] unlockPlayerPrefNames = { "UnlockSuperTrail", "UnlockSuperMultiball", "UnlockStartWithExtraBall", "UnlockUnlimitedTilt", "UnlockFirstPersonPlay" };
	static AchievementType[] unlockTypes = { AchievementType.Slider, AchievementType.Toggle, AchievementType.Toggle, AchievementType.Toggle, AchievementType.Toggle };
	// The extra ball only counts when a game starts
	static bool[] unlockConfigurableInGame = { true, true, false, true, true };

	// Pop-ups still to show, oldest first
	static List<string> popups = new List<string>();
	/// <summary>
	/// -1 means the front pop-up has not started yet, and RenderGUI stamps its start time on the
	/// first frame it draws it.
	/// </summary>
	float popupStartTime = -1;
	float popupDuration = 3.0f;

	public static void UnlockAchievement(string name)
	{
		// A repeat unlock does nothing. This avoids a duplicate pop-up and keeps the player's
		// feature setting from being reset.
		if (HasAchievement(name))
			return;

		PlayerPrefs.SetInt("Achievement_" + name, 1);
		Debug.Log("Achievement unlocked: " + name);

		// A newly unlocked feature starts switched on
		int u = Array.IndexOf(unlockAchievements, name);
		// A toggle starts on (1). The slider starts at 0.5, which GetSuperTrailLength turns into
		// 0.75.
		if (u >= 0 && AchievementType.Toggle == unlockTypes[u])
			PlayerPrefs.SetInt(unlockPlayerPrefNames[u], 1);
		else if (u >= 0)
			PlayerPrefs.SetFloat(unlockPlayerPrefNames[u], 0.5f);

		// The name is queued and saved before listeners are notified, so they refresh with the new
		// flag already stored.
		popups.Add(name);
		NotifyAchievementsUpdated();
	}

	public static bool HasAchievement(string name)
	{
		return 0 != PlayerPrefs.GetInt("Achievement_" + name, 0);
	}

	public static int GetAchievementCount()
	{
		return achievementNames.Length;
	}

	public static string GetAchievementName(int index)
	{
		return achievementNames[index];
	}

	public static Texture GetAchievementIcon(int index)
	{
		return Resources.Load("Textures/Achievements/" + achievementNames[index], typeof(Texture2D)) as Texture;
	}

	public static AchievementType GetAchievementType(int index)
	{
		int u = Array.IndexOf(unlockAchievements, achievementNames[index]);
		return (u < 0) ? AchievementType.None : unlockTypes[u];
	}

	public static bool CanConfigureInGame(int index)
	{
		int u = Array.IndexOf(unlockAchievements, achievementNames[index]);
		return u >= 0 && unlockConfigurableInGame[u];
	}

	public static string GetUnlockName(int index)
	{
		int u = Array.IndexOf(unlockAchievements, achievementNames[index]);
		return (u < 0) ? string.Empty : unlockNames[u];
	}

	public static string GetUnlockPlayerPrefName(int index)
	{
		int u = Array.IndexOf(unlockAchievements, achievementNames[index]);
		return (u < 0) ? string.Empty : unlockPlayerPrefNames[u];
	}

	// The only slider is the super trail's length
	public static string GetUnlockSliderMinLabel(int index)
	{
		return (AchievementType.Slider == GetAchievementType(index)) ? "Off" : string.Empty;
	}

	public static string GetUnlockSliderMaxLabel(int index)
	{
		return (AchievementType.Slider == GetAchievementType(index)) ? "Long" : string.Empty;
	}

	// How many unlocked features the Unlocks screen can show (same tests as UnlocksMenuGUI's list)
	public static int GetConfigurableAchievementCount(bool inGame)
	{
		// This must apply the same three tests as the Unlocks screen's list, or the count and the
		// listed rows will disagree.
		int count = 0;
		for (int i = 0; i < achievementNames.Length; ++i)
		{
			if (AchievementType.None == GetAchievementType(i))
				continue;
			if (!HasAchievement(achievementNames[i]) && !FeatureUnlockDirector.AllFeaturesUnlocked())
				continue;
			if (inGame && !CanConfigureInGame(i))
				continue;
			++count;
		}
		return count;
	}

	// An unlocked feature counts when its achievement is earned (or all features are unlocked) and it is switched on
	static bool IsUnlockEnabled(string achievementName)
	{
		// Only names listed in unlockAchievements may be passed here; any other name gives u = -1.
		int u = Array.IndexOf(unlockAchievements, achievementName);
		if (!HasAchievement(achievementName) && !FeatureUnlockDirector.AllFeaturesUnlocked())
			return false;
		return 0 != PlayerPrefs.GetInt(unlockPlayerPrefNames[u], 0);
	}

	public static bool GetStartWithExtraBall()
	{
		return IsUnlockEnabled("Perfectionist");
	}

	public static bool IsUnlimitedTiltEnabled()
	{
		return IsUnlockEnabled("Ricochet");
	}

	public static bool IsSuperMultiballEnabled()
	{
		return IsUnlockEnabled("Jumbo Fury");
	}

	public static bool IsFirstPersonPlayEnabled()
	{
		return IsUnlockEnabled("Hyperspace Hero");
	}

	// Lifetime of the ball's super trail particles; 0 hides the trail
	public static float GetSuperTrailLength()
	{
		if (!HasAchievement("Loop Roller") && !FeatureUnlockDirector.AllFeaturesUnlocked())
			return 0;
		// The stored slider value (0 to 1) becomes 0 to 1.5 seconds; for example, the starting 0.5
		// gives 0.75.
		return PlayerPrefs.GetFloat("UnlockSuperTrail", 0) * 1.5f;
	}

	// Called when the Unlocks screen closes, after the player may have changed the unlocked features
	public virtual void OnConfigurationUpdated()
	{
		NotifyAchievementsUpdated();
	}

	static void NotifyAchievementsUpdated()
	{
		// FindObjectsOfType searches the whole scene, so this runs only on an unlock or a
		// configuration change.
		foreach (Ball ball in FindObjectsOfType(typeof(Ball)))
		{
			ball.OnAchievementsUpdated();
		}
		foreach (HUD hud in FindObjectsOfType(typeof(HUD)))
		{
			hud.OnAchievementsUpdated();
		}
		foreach (CameraDirector cameraDirector in FindObjectsOfType(typeof(CameraDirector)))
		{
			cameraDirector.OnAchievementsUpdated();
		}
	}

	// Draws the pop-up of the latest achievement, one at a time (called by the HUD)
	public virtual void RenderGUI(float sx, float sy)
	{
		if (0 == popups.Count)
			return;
		if (popupStartTime < 0)
			popupStartTime = Time.time;

		float t = Time.time - popupStartTime;
		// After popupDuration (3 s), the front pop-up is dropped and the next one starts on the
		// following call.
		if (t > popupDuration)
		{
			popups.RemoveAt(0);
			popupStartTime = -1;
			return;
		}

		Color c = GUI.color;
		// The fade takes half a second at each end; t = 0.25 gives alpha 0.5, and t = 1.5 clamps
		// to 1.
		GUI.color = new Color(1, 1, 1, Mathf.Clamp01(Mathf.Min(t, popupDuration - t) * 2));

		float h = sy * 0.1f;
		int index = Array.IndexOf(achievementNames, popups[0]);
		// A name not in achievementNames has no icon and shows text only.
		Texture icon = (index < 0) ? null : GetAchievementIcon(index);
		if (null != icon)
			GUI.DrawTexture(new Rect(sx * 0.2f, sy * 0.75f, h, h), icon);
		GUI.Label(new Rect(sx * 0.2f + h * 1.2f, sy * 0.75f, sx * 0.6f, h), "Achievement Unlocked!\n" + popups[0]);

		// The caller's GUI colour is restored so later HUD drawing is not faded.
		GUI.color = c;
	}
}
