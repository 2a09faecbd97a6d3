/*
 * While an attractor is set, each physics step aims velocity straight at it, proportional to the
 * current distance.
 */
using UnityEngine;

public class EnemyPortalAttractee : MonoBehaviour {
	public GameObject portalEnemyAttractor = null;
	public Rigidbody r;

	// Use this for initialization
	void Start () {
		r = rigidbody;
	}

	void FixedUpdate () {
		if(null != portalEnemyAttractor) {
			Vector3 v = transform.position - portalEnemyAttractor.transform.position;
			r.velocity = -v;
		}
	}
}
