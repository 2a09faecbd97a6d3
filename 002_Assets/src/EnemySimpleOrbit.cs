using UnityEngine;

public class EnemySimpleOrbit : MonoBehaviour {
	// This control's the enemy's rotation about its own axis.
	public Vector3 localAngularVel = new Vector3(0, 0, 0);

	// This control's the position on the x,y plane of where the enemy orbits
	public float worldAngularVel = 0;
	public Transform centerTransform = null;
	public float centerDistance = 20;
	public float worldPhase = 0f;
	public float ringAmplitude = 0.0f;
	public float ringFrequency = 2.0f;

	private Vector3 localAngle = new Vector3(0, 0, 0);
	private float worldAngle = 0;
	private float currentDistance = 0;
	private Vector3 centerPosition = new Vector3(0, 0, 0);
	private Transform xform;

	// Use this for initialization
	void Start () {
		xform = transform;
		centerPosition = xform.position;
	}
	void FixedUpdate () {
		// Angles come from the absolute time rather than accumulated steps. localAngularVel is in
		// degrees per second.
		localAngle = localAngularVel * Time.time;
		xform.localEulerAngles = localAngle;

		// Without a centre transform, the orbit centre is the start position.
		if(null != centerTransform) {
			centerPosition = centerTransform.position;
		}

		// worldAngularVel is in radians per second, since it feeds Cos and Sin directly.
		worldAngle = worldAngularVel * Time.time;

		// Smooths out the approach of the new centerDistance
		currentDistance = (currentDistance*99 + centerDistance) / 100;
		float finalDistance = currentDistance + ringAmplitude*Mathf.Sin(Time.time*ringFrequency);

		xform.position = new Vector3(centerPosition.x + finalDistance * Mathf.Cos(worldPhase + worldAngle),
									 centerPosition.y + finalDistance * Mathf.Sin(worldPhase + worldAngle),
									 centerPosition.z);
	}
}
