/*
 * Runs the boss-4 fight. One size-2 Boss4Obj is spawned each second until five exist, and each
 * splits into smaller pieces when destroyed. Once per second, VictoryCheck looks for any object
 * named "Boss4Obj", a name Spawn assigns. When none is found, this core destroys itself and
 * notifies LevelDirector.
 */
using UnityEngine;

[System.Serializable]
public class Boss4Core : MonoBehaviour {

int spawnedEnemies;

public void Start () 
{
	InvokeRepeating("SpawnEnemy", 1, 1f);
	InvokeRepeating("VictoryCheck", 1f, 1f);
}

public void SpawnEnemy()
{
	// Spawn split size 2
	Spawn(
		gameObject.GetComponent("Boss4Core") as Boss4Core,
		new Vector3(50 - Random.value*100, Random.value*60 - 10, 0),
		Quaternion.identity,
		2
	);

	// Cancel once five objects have been spawned
	if((spawnedEnemies += 1) == 5)
		CancelInvoke("SpawnEnemy");	
}

public static float GetBoss4ObjScale(int splitValue)
{
	// Size 1 gives scale 5, size 2 gives 7, and a merged size 4 gives 11.
	return 3.0f + splitValue * 2;	// Gets bigger as the roid gets bigger
}

public static void Spawn(Boss4Core core, Vector3 p, Quaternion r, int splitValue)
{
	var prefab = Resources.Load("Prefabs/BossRun/Boss4Obj");
	var g = (GameObject)Instantiate(prefab, p, r);
	var obj = g.GetComponent("Boss4Obj") as Boss4Obj;
	obj.boss4Core = core;
	obj.splitValue = splitValue;
	g.name = "Boss4Obj";

	var force = new Vector3(1100 + Random.value*4000, 500 + Random.value*1500, 0);
	// The push always points back toward the origin in each axis: a spawn at x > 0 gets negative x
	// force.
	if(g.transform.position.x > 0)
		force.x = -force.x;
	if(g.transform.position.y > 0)
		force.y = -force.y;

	g.rigidbody.AddForceAtPosition(force, g.transform.position);	
	g.rigidbody.AddRelativeTorque(new Vector3(100 + Random.value*1500, 100 + Random.value*1500, 100 + Random.value*1500));

	var scale = GetBoss4ObjScale(splitValue);
	g.transform.localScale = new Vector3(scale, scale, scale);
}

public void VictoryCheck()
{
	// GameObject.Find only returns active objects and matches on name, so this relies on Spawn
	// renaming every instance.
	var enemy = GameObject.Find("Boss4Obj");
	if(null == enemy)
	{
		// Add a "Doomed" tag so it doesn't show in results of FindGameObjectsWithTag
		gameObject.tag = "Doomed";
		Destroy(gameObject);
		
		var levelDirector = GameObject.Find("LevelDirector");
		var levelDirectorScript = levelDirector.GetComponent("LevelDirector") as LevelDirector;
		levelDirectorScript.OnBossHealthChanged();
	}
}
}
