/*
 * Emits star particles through the object's particle emitter: baseStarCount stars at once, then
 * one star on each repeat. Each star gets a random size, speed and colour within the configured
 * ranges. In normal mode stars start along a line at y 95 spanning x from -70 to 70, move up the y
 * axis and live particleLifetime seconds. In spray mode they start inside a rectangle around the
 * origin, fly outward and live 5 seconds.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class Starfield : MonoBehaviour
{
    public float minSize;
    public float maxSize;
    public float minSpeed;
    public float maxSpeed;
    public Color baseColor;
    public float particleLifetime = 35f;
    public int baseStarCount = 40;
    public float starSpawnRate = 0.8f;
    public bool sprayTowardCamera;
    public Vector3 sprayTowardCameraEllipse = new Vector3(40f, 40f, 0f);
    public bool randomColors;
    public bool required;

    public virtual void Start()
    {
        // The first stars at once, then one every starSpawnRate seconds
        for (int i = 0; i < baseStarCount; i++)
        {
            StarfieldTimeElapsed();
        }
        InvokeRepeating("StarfieldTimeElapsed", starSpawnRate, starSpawnRate);
    }

    /// <summary>
    /// With randomColors off, one random offset is added to all three channels and each is clamped
    /// at 1. For example, base (0.2, 0.5, 0.9) with offset 0.3 gives (0.5, 0.8, 1).
    /// </summary>
    public virtual Color GetRandomColor()
    {
        Color c = new Color();

        if (randomColors)
        {
            c = new Color(Random.value, Random.value, Random.value, 1.0f);
        }
        else
        {
            float rv = Random.value;
            Color bc = baseColor;
            c = new Color(bc.r + rv, bc.g + rv, bc.b + rv, 1.0f);
            if (c.r > 1)
            {
                c.r = 1;
            }
            if (c.g > 1)
            {
                c.g = 1;
            }
            if (c.b > 1)
            {
                c.b = 1;
            }
        }

        return c;
    }

    public virtual void StarfieldTimeElapsed()
    {
        if (sprayTowardCamera)
        {
            // The point lies in a rectangle of half-width x and half-height y. With the default
            // (40, 40, 0), x and y each range from -40 to 40.
            Vector3 randomTargetPoint =
                new Vector3(-sprayTowardCameraEllipse.x + Random.value*sprayTowardCameraEllipse.x*2f,
                    -sprayTowardCameraEllipse.y + Random.value*sprayTowardCameraEllipse.y*2f, 0);
            // The direction points from the origin through the spawn point, so stars move outward.
            // A point at the origin normalizes to a zero vector and stays still.
            Vector3 targetDir = randomTargetPoint;
            targetDir.Normalize();
            particleEmitter.Emit(
                randomTargetPoint,
                targetDir*(minSpeed + Random.value*(maxSpeed - minSpeed)),
                minSize + Random.value*(maxSize - minSize),
                5,
                GetRandomColor());
        }
        else
        {
            particleEmitter.Emit(new Vector3(-70 + Random.value*140, 95, 0),
                new Vector3(0, minSpeed + Random.value*(maxSpeed - minSpeed), 0),
                minSize + Random.value*(maxSize - minSize), particleLifetime, GetRandomColor());
        }
    }
}
