/*
 * Chooses whether a rank display shows current or next rank.
 */
using System;

[Serializable]
public enum RankAppearanceType
{
    CurrentRank,
    ToRank
}
