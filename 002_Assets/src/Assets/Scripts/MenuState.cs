/*
 * Names each screen or step the menu can be in.
 */
using System;

[Serializable]
public enum MenuState
{
    Main,
    Unlocks,
    Options,
    Warp,
    WarpDrillDown,
    FollowUs,
    EnteringComment,
    Submitting
}
