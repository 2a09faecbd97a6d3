using System;
using UnityEngine;

// Made by PortalDirector at the open portal. It pulls one enemy at a time
// (through the enemy's EnemyPortalAttractee) and swallows it on arrival.
[Serializable]
public class PortalEnemyAttractor : MonoBehaviour {
	public GameObject attractedEnemy = null;
	public float swallowDistance = 3.0f;

	void Update () {
		if(null == attractedEnemy) {
			foreach(GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy")) {
				EnemyPortalAttractee attractee = (EnemyPortalAttractee) enemy.GetComponent("EnemyPortalAttractee");
				if(null != attractee && null == attractee.portalEnemyAttractor) {
					attractee.portalEnemyAttractor = gameObject;
					attractedEnemy = enemy;
					break;
				}
			}
		} else if(Vector3.Distance(attractedEnemy.transform.position, transform.position) < swallowDistance) {
			EnemyBase enemyBase = (EnemyBase) attractedEnemy.GetComponent("EnemyBase");
			if(null != enemyBase) {
				ExplosionDirector.Create(ExplosionType.CIRCLE, transform.position, enemyBase.vectorColor);
				enemyBase.DestroyEnemy();
			} else {
				Destroy(attractedEnemy);
			}
			attractedEnemy = null;
		}
	}
}
