/*
 * Names the phases of a boss's attack and movement behaviour.
 */
using System;

[Serializable]
public enum Boss10Mode
{
    Idle,
    DodgeBall,
    FlyIntoPlayer1,
    FlyIntoPlayer2,
    FlyFromBottomToTop,
    FlyFromTopToIdle,
    ChargeLaser,
    FireLaser
}
