/*
 * Spawns drifting asteroid enemies on a timer: each tick counts objects tagged "Asteroid" and,
 * below the cap of one, calls the static SpawnAsteroid, which builds the enemy, sets its split and
 * hitpoint values, kicks it with a force and spin and randomizes its size.
 */
using UnityEngine;

[System.Serializable]
public class AsteroidSpawnDirector : MonoBehaviour
{
    public float initialDelay = 1;
	public float delay = 0.7f;
	private int maxObjects = 1;

	public virtual void Start()
	{
        InvokeRepeating("SpawnAsteroidTimeElapsed", initialDelay, delay);
	}

    public virtual void SpawnAsteroidTimeElapsed()
    {
        // The spawn y falls in [4, 24) at the director's x; the force pushes +x by 600 to 1300
        // with a vertical part from -300 to 300.
        if (GameObject.FindGameObjectsWithTag("Asteroid").Length < maxObjects)
            SpawnAsteroid(new Vector3(transform.position.x, 4 + Random.value * 20, 0),
                          new Vector3(600 + Random.value * 700, Random.value * 600 - 300, 0));
    }
    
    public static GameObject SpawnAsteroid(Vector3 pos, Vector3 f)
    {    
		// spawn the asteroid, with physics
        GameObject asteroidInstance = (GameObject)Instantiate(Resources.Load("Prefabs/Enemy/Asteroid"), pos, Quaternion.identity);
        EnemySimple es = (EnemySimple)asteroidInstance.AddComponent("EnemySimple");
        es.splitFactor = 4;
        es.horizontalConstrain = false;

        // set hp
        es.SetHitpoints(1);
        es.SetSplitHitpoints(2);

        asteroidInstance.layer = 13;

        // kick it
        asteroidInstance.rigidbody.AddForceAtPosition(f, asteroidInstance.transform.position);
        asteroidInstance.rigidbody.AddRelativeTorque(new Vector3(0, 0, 10 + Random.value * 20));

        // randomize size
		// on low-quality devices, let the meshes stretch themselves
		if (ConfigurationDirector.GetHighQuality())
		{
            // Each axis gets 20 to 30; on low quality the depth is fixed at 8 while width and
            // height still vary.
            asteroidInstance.transform.localScale = new Vector3(20 + Random.value * 10,								
			                								    20 + Random.value * 10, 
						                					    20 + Random.value * 10);
		}
		else
		{
			asteroidInstance.transform.localScale = new Vector3(20 + Random.value * 10,								
			                								    20 + Random.value * 10, 
						                					    8);
		}

        // name it like a child of the spawn director
        asteroidInstance.name = "Asteroid";
    
        return asteroidInstance;
    }
}
