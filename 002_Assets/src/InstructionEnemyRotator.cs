/*
 * Spins the object about its local y axis at 25 degrees per second.
 */
using UnityEngine;

public class InstructionEnemyRotator : MonoBehaviour {
	void Update () {
		transform.localEulerAngles = new Vector3(0, Time.time*25.0f, 0);
	}
}
