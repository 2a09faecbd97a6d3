using UnityEngine;
using System;

[Serializable]
public class ConfigurationDirector : MonoBehaviour
{
    // Tells the music and the balls in play that the options were changed
    public virtual void OnConfigurationUpdated()
    {
        MusicDirector musicDirector = MusicDirector.Get();
        if (null != musicDirector) musicDirector.OnConfigurationUpdated();

        foreach (Ball ball in FindObjectsOfType(typeof(Ball)))
        {
            ball.OnConfigurationUpdated();
        }
    }

    // The game type and difficulty chosen in the main menu
    public static GameType GetCurrentGameType()
    {
        return (GameType)PlayerPrefs.GetInt("GameType", (int)GameType.Normal);
    }

    public static MenuItemGameDifficulty GetCurrentDifficulty()
    {
        return (MenuItemGameDifficulty)PlayerPrefs.GetInt("Difficulty",
            (int)MenuItemGameDifficulty.Medium);
    }

    public static bool InBossRunMode()
    {
        GameType gt = GetCurrentGameType();
        return (gt == GameType.BossRun || gt == GameType.BossRunWithBoost);
    }

    // The last level of the level set being played
    public static int GetFinalLevel()
    {
        LevelDirector levelDirector =
            (LevelDirector)FindObjectOfType(typeof(LevelDirector));
        if (null == levelDirector) return 0;

        if (InBossRunMode())
            return levelDirector.bossRunLevelContents.Length;
        else if (FeatureVersionType.Lite == FeatureDirector.Version)
            return levelDirector.litelevelContents.Length;
        else if (MenuItemGameDifficulty.Easy == GetCurrentDifficulty())
            // Easy ends at the half way point
            return levelDirector.levelContents.Length / 2;
        else
            return levelDirector.levelContents.Length;
    }

    public static int GetStartingBallCount()
    {
        return 3;
    }

    // Options menu settings
    public static float GetGameSpeed()
    {
        return PlayerPrefs.GetFloat("Speed", 1.0f);
    }

    public static float GetSFXVolume()
    {
        return PlayerPrefs.GetFloat("SFXVolume", 1.0f);
    }

    public static float GetMusicVolume()
    {
        return PlayerPrefs.GetFloat("MusicVolume", 1.0f);
    }

    // "Special FX": how strongly the playfield flashes
    public static float GetFlashIntensity()
    {
        return PlayerPrefs.GetFloat("FlashIntensity", 1.0f);
    }

    public static bool CanShowRankInGame(GameCenterHighScore type)
    {
        return 0 != PlayerPrefs.GetInt("CanShowRankInGame", 1) &&
            GlobalScoreDirector.IsEnabled;
    }

    // Platform settings: phones get the lighter rendering
    public static bool IsMobile()
    {
        return RuntimePlatform.IPhonePlayer == Application.platform ||
            RuntimePlatform.Android == Application.platform;
    }

    public static bool GetHighQuality()
    {
        return !IsMobile();
    }

    public static bool GetMultiLightAllowed()
    {
        return !IsMobile();
    }

    public static bool GetFlipperMeshAllowed()
    {
        return !IsMobile();
    }

    public static float GetGlobalBackgroundBrightness()
    {
        return 1.0f;
    }

    // Vector line widths are in pixels, so they grow with the screen
    public static float GetWireframeThickness()
    {
        return Mathf.Max(1.0f, Screen.height / 768.0f);
    }
}
