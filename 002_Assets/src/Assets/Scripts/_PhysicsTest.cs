/*
 * Spawns one ball from ballPrefab at Start, at a fixed position with the prefab's scale, and names
 * it "Ball". It then disables physics collisions between that ball and both BallReleaseGate and
 * BallReleaseGate2.
 */
using System;
using UnityEngine;

[Serializable]
public class _PhysicsTest : MonoBehaviour
{
    public GameObject ballPrefab;

    public virtual void Start()
    {
        ReleaseBall();
    }

    public virtual void ReleaseBall()
    {
        GameObject newBall =
            (GameObject) Instantiate(ballPrefab, new Vector3(62.70164f, -45.26075f, 0.0f), Quaternion.identity);
        // Copies the prefab's scale onto the ball.
        newBall.transform.localScale = ballPrefab.transform.localScale;
        newBall.name = "Ball";
        GameObject ballReleaseGate = GameObject.Find("BallReleaseGate");
        Physics.IgnoreCollision(newBall.collider, ballReleaseGate.collider);
        ballReleaseGate = GameObject.Find("BallReleaseGate2");
        Physics.IgnoreCollision(newBall.collider, ballReleaseGate.collider);
    }
}
