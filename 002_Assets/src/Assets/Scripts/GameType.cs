using System;

// The game mode chosen in the main menu (PlayerPrefs "GameType").
// Older files name the same modes differently; those names are aliases.
[Serializable]
public enum GameType
{
    // The regular game: levels, enhancements, auto-save
    Normal,
    NORMAL = Normal,
    None = Normal,

    // One ball, endless enemies, no levels
    Endurance,

    // Alpha Boss Run: bosses against the clock, best time "BossRunBestTime"
    BossRun,
    AlphaBossRun = BossRun,
    BossRush = BossRun,
    TimeTrial = BossRun,

    // Bravo Boss Run: restarts at level 6, best time "BossRunBravoBestTime"
    BossRunWithBoost,
    BossRushHard = BossRunWithBoost,
    VersusTimeTrial = BossRunWithBoost
}
