using System;
using UnityEngine;

/**
 * A trigger on a loop or ramp that boosts the ball passing through it
 * (Ball.OnSpeedBoost) and, when it belongs to a ball booster manager, counts
 * a loop there.
 */
[Serializable]
public class BallBoosterTrigger : MonoBehaviour
{
	public bool alwaysBoost;
	public BallBoosterManager ballBoosterManager;
	public Vector3 boostImpulse;
	public float forwardBoostImpulse;
	public GameObject rampTrailPrefab;
	public AudioClip sndEject;

	public virtual void OnTriggerEnter(Collider other)
	{
		if ("Ball" == other.gameObject.tag){
			// DontRequireReceiver lets a tagged ball with no OnSpeedBoost handler pass without an
			// error. The trigger itself is sent as the argument.
			other.gameObject.SendMessage("OnSpeedBoost", this, SendMessageOptions.DontRequireReceiver);
		}
	}
}
