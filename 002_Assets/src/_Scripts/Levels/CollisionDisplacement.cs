/*
 * Serializable holder for a push vector, a push magnitude and a float t.
 */
using System;
using UnityEngine;
using Object=UnityEngine.Object;

[Serializable]
public class CollisionDisplacement
{
    public Vector3 unitPush;
    public float unitPushMagnitude;
    public float t = 0;
}
