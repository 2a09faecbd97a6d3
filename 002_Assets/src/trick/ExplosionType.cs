using System;

// The style of an explosion made by ExplosionDirector.Create.
// Files from several versions name the same style differently; those names are aliases.
[Serializable]
public enum ExplosionType
{
    // Spark where something is hit
    Small,
    kSmall = Small,
    Regular = Small,
    HEXAGON = Small,
    Sparks = Small,

    // Two sparks: a hit that did damage
    Double,

    // Burst of sparks, an ordinary enemy destroyed
    Big,
    BigSparks = Big,
    ET_Bigspark = Big,
    CIRCLE = Big,
    Enemy = Big,
    Collision = Big,

    // A bigger enemy or a boss part destroyed
    Large,
    kLarge = Large,
    ET_Detonation = Large,
    BIGGER_CIRCLE = Large,
    POLY_EXPLOSION_THIN = Large,

    // A boss destroyed
    Huge,

    // Flame thrown out along the enemy's path
    DirectionalFlame,

    // Bumper, bonus letter or bonus spiral hit
    Bumper,

    // The replay (ball save) gate opening or closing
    ReplayGateExplosion,

    // A ball taken off the playfield (stuck ball, tilt)
    ReplayStuckBallExplosion
}
