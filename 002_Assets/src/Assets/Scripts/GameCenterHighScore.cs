using System;

// The online score boards (All: the platform totals)
[Serializable]
public enum GameCenterHighScore
{
    Standard,
    Endurance,
    EnduranceKills,
    BossRun,
    BossRunNormal,
    All,
    // Player.cs spells the endurance boards this way
    HighScoreEndurance = Endurance,
    HighScoreEnduranceKills = EnduranceKills
}
