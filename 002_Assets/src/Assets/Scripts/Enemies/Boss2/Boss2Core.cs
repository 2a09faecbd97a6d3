/*
 * Runs a scripted sequence of spawns from spawnScript, then waits for the wave to be cleared. Each
 * entry spawns its prefab count times, separation seconds apart, and can add a mirrored twin on
 * the opposite side of x = 0. After an entry's last prefab, the next entry starts t seconds later.
 * Scheduling goes through InvokeRepeating with a zero repeat rate, and SpawnNextBatch cancels
 * first, so each call acts as one delayed step. Once every entry has run, VictoryCheck polls every
 * 2 seconds and destroys this object when no "Enemy"-tagged object is left.
 */
using UnityEngine;

[System.Serializable]
public class Boss2Core : MonoBehaviour {

	public Boss2CoreSpawn[] spawnScript;
	public int firstSpawnIndex;
	public AudioClip spawnSFX;
	
	private int nextSpawnIndex;
	private int prefabsSpawned;
	
public void Start () 
{
	// firstSpawnIndex lets the sequence start partway through spawnScript; an index at or past its
	// length goes straight to the victory check.
	nextSpawnIndex = firstSpawnIndex;

	InvokeRepeating("SpawnNextBatch", 0, 0);
}

public void SpawnNextBatch()
{
	// Clears the timer that triggered this call, so scheduling below never leaves two spawn timers
	// pending.
	CancelInvoke();

	if(nextSpawnIndex < spawnScript.Length)
	{
		var i = nextSpawnIndex;
		var spawnedObject = (GameObject)GameObject.Instantiate(spawnScript[i].prefab, spawnScript[i].initialPos, spawnScript[i].prefab.transform.localRotation);
		spawnedObject.transform.localEulerAngles = spawnScript[i].initialRot;
		
		var boss2Obj = spawnedObject.GetComponent("Boss2Obj") as Boss2Obj;
		// gridPlacements is indexed by how many prefabs this entry has spawned, so it needs at
		// least count elements.
		boss2Obj.gridPlacement = spawnScript[i].gridPlacements[prefabsSpawned];
		
		// The spawn sound plays only for the first prefab of each entry.
		if(0 == prefabsSpawned && null != spawnSFX)
			SFXDirector.Play(spawnSFX, new Vector3(0,0,0), 1.0f);
		
		if(spawnScript[i].mirror)
		{
			var initialPos = spawnScript[i].initialPos;
			initialPos.x = -initialPos.x;
			var mirrorObject = (GameObject)GameObject.Instantiate(spawnScript[i].prefab, initialPos, spawnScript[i].prefab.transform.localRotation);
			
			boss2Obj = mirrorObject.GetComponent("Boss2Obj") as Boss2Obj;
			// The twin stores its partner so its Update can copy the partner's motion with x
			// negated.
			boss2Obj.mirrorObject = spawnedObject.GetComponent("Boss2Obj") as Boss2Obj;
			// Mirrored slots sum to 19: placement 3 gets a twin at 16.
			boss2Obj.gridPlacement = 19 - boss2Obj.mirrorObject.gridPlacement;
		}
		
		prefabsSpawned++;
		
		// Example: count 3, separation 0.5 spawns at 0, 0.5 and 1.0 s; the next entry follows t
		// seconds after the third.
		if(prefabsSpawned < spawnScript[i].count)
			InvokeRepeating("SpawnNextBatch", spawnScript[i].separation, 0);
		else
		{
			prefabsSpawned = 0;
			nextSpawnIndex++;
			InvokeRepeating("SpawnNextBatch", spawnScript[i].t, 0);
		}
	}
	else
	{
	  // Victory Check
		InvokeRepeating("VictoryCheck", 2, 2);
	}
}

void VictoryCheck()
{
	var enemies = GameObject.FindGameObjectsWithTag("Enemy");
	if (enemies.Length == 0)
		Destroy(gameObject);
}

public void Update () 
{
	// Editor-only debug key that detonates one enemy; the root object it walks up to must carry
	// Boss2Obj.
	if(Application.isEditor && Input.GetKeyDown("/"))
	{
		var enemies = GameObject.FindGameObjectsWithTag("Enemy");
		if (enemies.Length > 0)
		{
			// Trickle up to the parent object. This will often be the only (i.e. inner-most)
			// component or the prefab template used to instantiate this object during level runs.
			var xform = enemies[0].transform;
			while(null != xform.parent)
				xform = xform.parent;
		
			var boss2Object = xform.gameObject.GetComponent("Boss2Obj") as Boss2Obj;
			boss2Object.Detonate();
		}		
	}
}
}
