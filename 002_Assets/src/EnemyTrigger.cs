/*
 * Keeps the list of balls that count as hits when they enter this trigger; EnemySimple.Start fills
 * it per ball. A listed ball entering is passed to the parent's EnemySimple.HandleBallCollision,
 * or else sent to the parent as OnChildTriggerEnter.
 */
using UnityEngine;
using System.Collections;

public class EnemyTrigger : MonoBehaviour {
	private ArrayList ballsToDetect;

	public EnemyTrigger() {
		ballsToDetect = new ArrayList();
	}
	
	/// <summary>
	/// Adding a ball already in the list does nothing; removing deletes only the first match.
	/// </summary>
	public virtual void SetHandleCollisions(GameObject obj, bool value) {
		int i;
		if(false == value) {
			for(i = 0; i < ballsToDetect.Count; ++i) {
				if(ballsToDetect[i] == obj) {
					ballsToDetect.RemoveAt(i);
					break;
				}
			}
		} else {
			for(i = 0; i < ballsToDetect.Count; ++i) {
				if(ballsToDetect[i] == obj) {
					return; // already added
				}
			}
			ballsToDetect.Add(obj);
		}
	}

	void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag == "Ball") {
			foreach(Object obj in ballsToDetect) {
				if(obj == other.gameObject) {
					EnemySimple script = (EnemySimple) transform.parent.GetComponent("EnemySimple");;
					if(null != script)
						script.HandleBallCollision(other.gameObject, other.transform.position);
					else
						transform.parent.SendMessage("OnChildTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
					break;
				}
			}
		}
	}
}
