/*
 * Static wrappers that store one saved game in PlayerPrefs. SaveGame reads the level, player,
 * enhancement, booster and hazard singletons and writes their values under SaveGame* keys, setting
 * a validity flag. The getters read those keys back, returning 0 when a key is absent.
 * DeleteSavedGame only clears the flag.
 */
using System;
using UnityEngine;
using Object=UnityEngine.Object;

[Serializable]
public class SaveGameDirector : MonoBehaviour
{
    public static void SaveGame ()
    {
        LevelDirector ld = LevelDirector.Get ();
        Player p = Player.Get ();
        EnhancementManager em = EnhancementManager.Get ();
        BallBoosterManager bbm = BallBoosterManager.Get ();
        HazardDirector hz = HazardDirector.Get ();

        int currentLevel = ld.currentLevel;
        int ballsRemaining = p.GetAvailableBallCount ();
        
        // The saved difficulty comes from the player's menu choice, with Medium as the default.
        int difficultyOption = PlayerPrefs.GetInt ("Difficulty", (int)MenuItemGameDifficulty.Medium);
        
        GameType gameType = ld.GetCurrentGameType ();
        // In AlphaBossRun, levels past the final level minus one interval are saved as Hard. For
        // example, with a final level of 10 and an interval of 5, level 6 and up.
        if ((gameType == GameType.AlphaBossRun) && 
            (ld.currentLevel > (ConfigurationDirector.GetFinalLevel () - LevelDirector.PLANETARY_BOSS_INTERVAL))) {
            difficultyOption = (int)MenuItemGameDifficulty.Hard;
        }

        int score = p.GetScore ();

        PlayerPrefs.SetInt ("SaveGameLevelID", currentLevel);
        PlayerPrefs.SetInt ("SaveGameEnemiesDestroyed", ld.GetEnemiesDestroyed ());
        PlayerPrefs.SetInt ("SaveGameBallsRemaining", ballsRemaining);
        PlayerPrefs.SetInt ("SaveGameDifficulty", difficultyOption);
        PlayerPrefs.SetInt ("SaveGameScore", score);
        PlayerPrefs.SetInt ("SaveGameBonusMask", p.GetBonusMask ());
        // With no BallBoosterManager, the previously stored loop count is left as it was.
        if (null != bbm) {
            PlayerPrefs.SetInt ("SaveGameLoopCount", bbm.LoopCount);
        }
        PlayerPrefs.SetInt ("SaveGameValid", 1);

        PlayerPrefs.SetInt ("SaveGameSwitchesMask", hz.SwitchesMask);
        PlayerPrefs.SetInt ("SaveGameEnhancementLevel", em.EnhancementLevel);
    }

    public static void DeleteSavedGame ()
    {
        Debug.Log ("Deleting saved game");
        // The other keys remain stored, but IsSavedGameValid returns false from now on.
        PlayerPrefs.SetInt ("SaveGameValid", 0);
    }

    public static bool IsSavedGameValid ()
    {
        return 0 != PlayerPrefs.GetInt ("SaveGameValid", 0);
    }

    public static int GetLevelID ()
    {
        return PlayerPrefs.GetInt ("SaveGameLevelID", 0);
    }

    public static int GetEnemiesDestroyed ()
    {
        return PlayerPrefs.GetInt ("SaveGameEnemiesDestroyed", 0);
    }

    public static int GetBallsRemaining ()
    {
        return PlayerPrefs.GetInt ("SaveGameBallsRemaining", 0);
    }

    public static MenuItemGameDifficulty GetDifficulty ()
    {
        // A missing key yields whatever enum member has value 0, not the Medium default used when
        // saving.
        return (MenuItemGameDifficulty)PlayerPrefs.GetInt ("SaveGameDifficulty", 0);
    }

    public static int GetScore ()
    {
        return PlayerPrefs.GetInt ("SaveGameScore", 0);
    }

    public static bool GetReplayEnabled ()
    {
        // Always false and reads nothing from storage.
        return false;
    }

    public static int GetBonusMask ()
    {
        return PlayerPrefs.GetInt ("SaveGameBonusMask", 0);
    }

    public static int GetSwitchMask ()
    {
        return PlayerPrefs.GetInt ("SaveGameSwitchesMask", 0);
    }

    public static int GetLoopCount ()
    {
        return PlayerPrefs.GetInt ("SaveGameLoopCount", 0);
    }

    public static int GetEnhancementLevel ()
    {
        return PlayerPrefs.GetInt ("SaveGameEnhancementLevel", 0);
    }
}
