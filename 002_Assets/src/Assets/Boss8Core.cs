/*
 * Boss controller that lifts itself to y 10, asks every grandchild brick to move one grid cell
 * each second, and sets shrinkBricks from the height of the first ball in play. It registers with
 * the level director as a detonation sink; each OnDetonation call removes one hitpoint and
 * destroys the boss at zero.
 */
using UnityEngine;

public class Boss8Core : MonoBehaviour {
	public EnemyHitpoints enemyHitpoints;
	
	public bool shrinkBricks = false;
	
	private LevelDirector levelDirector;
	private Player player;

	public virtual void Start () {
		InvokeRepeating("OnMigrateBricks", 1.0f, 1.0f);
		
		player = Player.Get();
		levelDirector = LevelDirector.Get();
		levelDirector.AddDetonationNotificationSink( gameObject );

		int height = 10;
		Vector3 pos = transform.position;
		pos.y = height;
		transform.position = pos;
	}
	
	public virtual void Update () {
		if (player.ballsInPlay.Length > 0) {
			if ( null != player.ballsInPlay[0] ) {
				// Hysteresis: shrinking starts above 60 and stops below 15, and between the two
				// the flag keeps its last value.
				if (player.ballsInPlay[0].transform.position.y > 60) {
					SetShrinkBricks(true);
				} else if (player.ballsInPlay[0].transform.position.y < 15) {
					SetShrinkBricks(false);
				}
			}
		} else {
			SetShrinkBricks(false);
		}
	}
	
	private void SetShrinkBricks( bool value ) {
		shrinkBricks = value;
	}
	
	public virtual void OnMigrateBricks() {
		foreach ( Transform child in transform ) {
			foreach ( Transform grandchild in child ) {
				Boss8Obj boss8 = (Boss8Obj)grandchild.GetComponent("Boss8Obj");
				boss8.Migrate();
			}
		}
	}
	
	public virtual void OnDetonation() {
		enemyHitpoints.Add(-1);
		levelDirector.OnBossHealthChanged();
		if (enemyHitpoints.GetHitpoints() <= 0) {
			Destroy(gameObject);
		}
	}
}
