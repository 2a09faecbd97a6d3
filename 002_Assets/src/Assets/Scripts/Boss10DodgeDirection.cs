/*
 * Names the two sides a boss can dodge toward.
 */
using System;

[Serializable]
public enum Boss10DodgeDirection
{
    Left,
    Right
}
