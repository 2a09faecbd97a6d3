/*
 * Boss controller that runs two repeating timers and loses one hitpoint per detonation, destroying
 * itself at zero. The spawn timer opens a warp at a random point, but only when the prefab is set,
 * spawning is active, an object named Ball exists and no EnemyTrickBallCatch exists.
 * OnSpawnWarpOpened receives a warp's transform, instantiates the catcher there and flings it with
 * random force and spin. The multiball timer creates a Multiball when exactly one ball is in play
 * and none exists yet.
 */
using System;
using UnityEngine;

public class Boss9Core : MonoBehaviour
{
	public GameObject enemyBallCatchPrefab;
	public bool spawnerActive = true;
	public GameObject spawnWarpPrefab;
	public GameObject multiballPrefab;
	
	public float initialDelay = 1.0f;
	public float delay = 0.7f;

	public float multiballInitialDelay = 5.0f;
	public float multiballDelay = 10.0f;
	
	private bool CanSpawn(){
		return (null != enemyBallCatchPrefab) && spawnerActive;
	}
	
	public EnemyHitpoints enemyHitpoints;

	private LevelDirector levelDirector;
	private Player player;
	
	public virtual void Start () {
		levelDirector = LevelDirector.Get();
		levelDirector.AddDetonationNotificationSink( gameObject );
		player = Player.Get();
		
		InvokeRepeating( "OnSpawnEnemyTimeElapsed", initialDelay, delay );
		InvokeRepeating( "OnSpawnMultiball", multiballInitialDelay, multiballDelay );
	}
	
	public virtual void OnSpawnEnemyTimeElapsed(){
		if (CanSpawn()) DoSpawn();
	}
	
	public virtual void OnSpawnMultiball() {
		if (player.ballsInPlay.Length == 1 && null == GameObject.Find("Multiball") ) {
			GameObject newObject = (GameObject) Instantiate(multiballPrefab, new Vector3(0,0,0), multiballPrefab.transform.rotation);
			newObject.name = "Multiball";
		}
	}

	private void DoSpawn(){
		GameObject ballObject = GameObject.Find("Ball");
		if (ballObject == null) return;

		GameObject trickSubject = GameObject.Find("EnemyTrickBallCatch");
		if (trickSubject != null) return;
		
		// Random.value spans 0 to 1, so x lands between -50 and 50 and y between -10 and 50.
		SpawnWarpDirector.CreateSpawnWarp( gameObject, spawnWarpPrefab, new Vector3(50 - UnityEngine.Random.value * 100, UnityEngine.Random.value * 60 - 10, 0) );
	}
	
	public virtual void OnSpawnWarpOpened( Transform spawnWarp )
	{
		GameObject trickCatchObj = SpawnTrickEnemy( spawnWarp );
		if (null != trickCatchObj && null != trickCatchObj.rigidbody) {
			Vector3 push = new Vector3(1100 + UnityEngine.Random.value * 4000, 500 + UnityEngine.Random.value * 1500, 0);
			// The signs point the push toward the origin: a warp right of centre pushes left, and
			// one above centre pushes down.
			if (spawnWarp.position.x > 0) push.x = -push.x;
			if (spawnWarp.position.y > 0) push.y = -push.y;
			trickCatchObj.rigidbody.AddForceAtPosition(push, trickCatchObj.transform.position);
			trickCatchObj.rigidbody.AddRelativeTorque(new Vector3(100 + UnityEngine.Random.value * 1500, 100 + UnityEngine.Random.value * 1500, 100 + UnityEngine.Random.value * 1500));
		}
	}
	
	private GameObject SpawnTrickEnemy( Transform spawnWarp ) {
		GameObject newObject = (GameObject) Instantiate(enemyBallCatchPrefab, spawnWarp.position, Quaternion.identity);
		// Dropping the clone suffix lets DoSpawn's lookup by name find this object, provided the
		// prefab is named EnemyTrickBallCatch.
		newObject.name = enemyBallCatchPrefab.name;
		return newObject;
	}
	
	public virtual void OnDetonation() {
		enemyHitpoints.Add(-1);
		levelDirector.OnBossHealthChanged();
		if (enemyHitpoints.GetHitpoints() <= 0) {
			Destroy(gameObject);
		}
	}
}
