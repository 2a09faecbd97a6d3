/*
 * Creates spawn warps through one scene object named "SpawnWarpDirector", made on demand. Each
 * warp comes from the given prefab, else from a cached default, and carries the owner it will
 * notify.
 */
using UnityEngine;

// Opens spawn warps: small rifts through which enemies, bosses and power-ups
// enter the playfield. The owner is sent "OnSpawnWarpOpened(Transform)" when
// its warp is fully open.
[System.Serializable]
public class SpawnWarpDirector : MonoBehaviour
{
	public GameObject defaultSpawnWarpPrefab;

	public static SpawnWarpDirector Get()
	{
		// Found by name on every call; when absent, an object with this component is created, so
		// the result is not null.
		GameObject go = GameObject.Find("SpawnWarpDirector");
		if (null == go)
		{
			go = new GameObject("SpawnWarpDirector");
			go.AddComponent("SpawnWarpDirector");
		}
		return (SpawnWarpDirector)go.GetComponent("SpawnWarpDirector");
	}

	public static SpawnWarp CreateSpawnWarp(GameObject owner, GameObject spawnWarpPrefab, Vector3 position)
	{
		SpawnWarpDirector director = Get();
		if (null == spawnWarpPrefab)
		{
			if (null == director.defaultSpawnWarpPrefab)
			{
				// Loaded from Resources only while no default is held; later calls reuse the
				// stored prefab.
				director.defaultSpawnWarpPrefab = (GameObject)Resources.Load("Prefabs/SpawnWarp");
			}
			spawnWarpPrefab = director.defaultSpawnWarpPrefab;
		}

		// Without any prefab, a bare object is made and gets a SpawnWarp with default life spans
		// below.
		GameObject warpObject = (null != spawnWarpPrefab) ?
			(GameObject)Instantiate(spawnWarpPrefab, position, Quaternion.identity) : new GameObject();
		warpObject.name = "SpawnWarp";
		warpObject.transform.position = position;

		SpawnWarp warp = (SpawnWarp)warpObject.GetComponent("SpawnWarp");
		if (null == warp)
		{
			warp = (SpawnWarp)warpObject.AddComponent("SpawnWarp");
		}
		warp.owner = owner;
		return warp;
	}
}
