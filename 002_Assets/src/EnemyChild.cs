using UnityEngine;

// A part of a boss (a ship's wings, an armoured shell, the core inside it) that passes the ball's contacts on
// to its parent, as EnemyTrigger does for strong balls: OnChildCollisionEnter, or OnChildTriggerEnter when the
// part is a trigger.
public class EnemyChild : MonoBehaviour {
	void OnCollisionEnter(Collision collisionInfo) {
		if(collisionInfo.gameObject.tag == "Ball")
			transform.parent.SendMessage("OnChildCollisionEnter", collisionInfo, SendMessageOptions.DontRequireReceiver);
	}

	void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag == "Ball")
			transform.parent.SendMessage("OnChildTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
	}
}
