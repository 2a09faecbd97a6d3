using System;

// What a level content asks of the player (LevelContentDirector.levelMode).
// Older files name the same modes differently; those names are aliases.
[Serializable]
public enum LevelMode
{
    // Destroy enough enemies to open the portal
    KillEmUp,
    Battle = KillEmUp,

    // Score enough points to open the portal
    Points,
    ClassicPinball = Points,

    // Bonus stage: enemies are worth ten times the points
    Bonus,
    BONUS = Bonus,

    // Boss stage: defeat the boss to advance
    Boss,

    // Boss stage followed by a mini boss run
    PostBossMiniBossRun
}
