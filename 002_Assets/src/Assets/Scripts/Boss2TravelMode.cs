/*
 * Names a boss's movement states, from retargeting to falling.
 */
using System;

[Serializable]
public enum Boss2TravelMode
{
    ChangingDirection,
    GoingToTarget,
    Idle,
    Falling
}
