/*
 * Peg enemy that gives its EnemySimple 2 hitpoints, spins 20 degrees per second on every axis,
 * pulses on ball hits and explodes after 8 seconds.
 */
using UnityEngine;

public class Peg : MonoBehaviour {
	private float tHit;
	private EnemyBase enemyBase;
	private Player gamePlayer;
	private float tElapsed;
	private Vector3 originalAngles, originalScale;

	void Start () {
		enemyBase = (EnemyBase) GetComponent(typeof(EnemyBase));
		GameObject gameObject = (GameObject) GameObject.Find ("Player");
		this.gamePlayer = (Player) gameObject.GetComponent("Player");
		originalAngles = transform.localEulerAngles;
		originalScale = transform.localScale;

		EnemySimple enemySimple = (EnemySimple) GetComponent("EnemySimple");
		enemySimple.SetHitpoints(2);

		// OnSelfDestruct cancels all invokes on this script, so it runs once, 8 seconds after
		// Start.
		InvokeRepeating("OnSelfDestruct", 8, 0);
	}

	public void OnSelfDestruct() {
		CancelInvoke();
		ExplosionDirector.Create(ExplosionType.HEXAGON, transform.position, enemyBase.vectorColor);
		enemyBase.DestroyEnemy();
	}

	void OnCollisionEnter(Collision collisionInfo) {
		if(collisionInfo.gameObject.tag == "Ball") {
			tHit = 1.0f;
		}
	}
	void FixedUpdate() {
		if(tHit > 0) {
			// tHit falls from 1 to 0 in about 1/12 second; scale is 1 + 0.25*sin(pi*(1 - tHit)),
			// peaking at 1.25 times when tHit is 0.5.
			tHit -= Time.deltaTime*12;
			if(tHit < 0)
				tHit = 0;

			float xVal = 1 - tHit;
			float yVal = Mathf.Sin(xVal*Mathf.PI);

			float increment = 1 + 0.25f*yVal;

			transform.localScale = originalScale*increment;
		}

		tElapsed += Time.deltaTime*20.0f;
		transform.localEulerAngles = originalAngles + new Vector3(tElapsed, tElapsed, tElapsed);
	}
}
