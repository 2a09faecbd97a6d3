// Tuning constants of the table. Forces are given once (ForceMode.Force) to a
// ball of mass 1, so a force F changes the ball's speed by F * 0.02 (one fixed step).
public static class PinballPhysics
{
    // Plunger: full pull (about 350 pixels of touch drag * 8.5) sends the ball
    // up the lane at 60 units/s; shorter touch pulls do nothing
    public static float BallReleaseMaxStrength = 3000.0f;
    public static float BallReleaseMinStrength = 600.0f;

    // Ball saved by the replay gate is shot back up the table at 40 units/s
    public static float ReplayReleaseStrength = 2000.0f;

    // Applied every fixed step at a 40000 unit lever, so it acts as a torque
    public static float FlipperStrength = 10.0f;

    // Scales each booster's boostImpulse
    public static float BallBoosterMultiplier = 1.0f;

    // Spinning enemies knock the ball by up to 15 units/s on each axis
    public static float EnemyKickbackStrength = 750.0f;

    // The centipede spits a caught ball towards the flippers at 30 units/s
    public static float CentipedeMouthStrength = 1500.0f;
}
