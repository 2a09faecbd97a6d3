using UnityEngine;

[System.Serializable]
public class Boss2Travel {
	public float angularVelDelta;	// The delta in angular velocity to apply over the travel period
	public float t; // Amount of time for this travel segment
	public Vector2 target; // Target positiion for Boss2TravelMode.GoingToTarget
	public Boss2TravelMode travelMode;	// The travel mode to use while traveling to next position
	public int gridPlacement;
}
