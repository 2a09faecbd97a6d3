/*
 * Serializable per-segment record of position, direction, target and velocity-direction values.
 */
using UnityEngine;

[System.Serializable]
public class SegmentHistory {
	public Vector2 pos;
	public float dir;
	public Vector2 vTarget;
	public Vector2 vVelDir;
	public float velDirAngle;
}
