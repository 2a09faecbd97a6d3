/*
 * Schedules bonus pickups: Start loads the three prefabs before any timer can fire, then, if
 * enabled, every 10 s opens a spawn warp for a power-up when none named "PowerUp" exists, and
 * places a bonus spiral at a fixed spot every 20 s after a 15 s wait. OnSpawnWarpOpened, given a
 * warp's transform, places and kicks the power-up there.
 */
using UnityEngine;

[System.Serializable]
public class BonusPowerUpDirector : MonoBehaviour
{
    public bool spawnPowerUps = true;
    public bool spawnBonusSpirals = false;

    private GameObject spawnWarpPrefab;
    private GameObject powerUpPrefab;
    private GameObject bonusSpiralPrefab;

    /// <summary>
    /// Looks the director up by object name; returns null when the scene has none.
    /// </summary>
    public static BonusPowerUpDirector Get()
    {
        GameObject o = GameObject.Find("BonusPowerUpDirector");
        if (null != o)
        {
            return (BonusPowerUpDirector)o.GetComponent("BonusPowerUpDirector");
        }
        else
        {
            return null;
        }
    }

    public virtual void Start()
    {
        powerUpPrefab = (GameObject) Resources.Load("Prefabs/PowerUp");
        spawnWarpPrefab = (GameObject) Resources.Load("Prefabs/SpawnWarp");
        bonusSpiralPrefab = (GameObject)Resources.Load("Prefabs/BonusSpiral");

        if (spawnPowerUps)
            InvokeRepeating("SpawnPowerUpTimeElapsed", 10.0f, 10.0f);

        if (spawnBonusSpirals)
            InvokeRepeating("SpawnBonusSpiralTimeElapsed", 15.0f, 20.0f);
    }

    public virtual void SpawnPowerUpTimeElapsed()
    {
        if (null == GameObject.Find("PowerUp"))
            SpawnPowerUp();
    }

    public virtual void SpawnBonusSpiralTimeElapsed()
    {
        // Only create a spiral if there is no boss playing already.  We had an exception where
        // the spiral started in a boss, was destoryed, and a crash happened.  It seems safer not to
        // create the spiral during a boss.
        if (null == GameObject.Find("ChallengeBoss"))
            Instantiate(bonusSpiralPrefab, new Vector3(-54.76776f, 4.694405f, 0), bonusSpiralPrefab.transform.rotation);
    }

    private void SpawnPowerUp()
    {
        SpawnWarp sw = SpawnWarpDirector.CreateSpawnWarp(gameObject, spawnWarpPrefab, new Vector3(50 - Random.value * 100, Random.value * 60 - 10, 0));
        sw.growLifeSpan = 0.3f;
        sw.shrinkLifeSpan = 0.3f;
    }

    public virtual void OnSpawnWarpOpened(Transform spawnWarp)
    {
        GameObject poInstance = (GameObject)Instantiate(powerUpPrefab, spawnWarp.position, powerUpPrefab.transform.rotation);        
        // Instantiate appends "(Clone)" to the name; restoring the prefab's name lets the Find
        // check in SpawnPowerUpTimeElapsed see this instance and hold off another spawn.
        poInstance.name = powerUpPrefab.name;
        
        // only power-ups with a rigidbody get kicked
        if (null != poInstance.rigidbody)
        {
            // kick it
            Vector3 force = new Vector3(1100 + Random.value * 4000, 500 + Random.value * 1500, 0);
            // Each sign flip points the kick back toward the origin: a warp at (30, -5) sends the
            // power-up left and up.
            if (0 < spawnWarp.position.x) force.x = -force.x;
            if (0 < spawnWarp.position.y) force.y = -force.y;
            poInstance.rigidbody.AddForceAtPosition(force, poInstance.transform.position);
            poInstance.rigidbody.AddRelativeTorque(new Vector3(100 + Random.value * 1500, 100 + Random.value * 1500, 100 + Random.value * 1500));
        }
    }
}
