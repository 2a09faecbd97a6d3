/*
 * Spawns regular enemies through spawn warps. A timer calls DoSpawn, which runs while fewer than
 * maxObjects Enemy-tagged objects exist, chooses between a trick and a simple enemy, and opens a
 * warp at a random spot. OnSpawnWarpOpened then instantiates an enemy of the chosen kind, cycling
 * round-robin through the matching prefab array, and flings it toward the field's centre. The
 * choice passes between the two calls in isSpawningTrickEnemy, so OnSpawnWarpOpened acts on
 * whatever the latest DoSpawn left. Awake reads the difficulty setting: Easy lowers the kills
 * needed, and Hard adds random extra trick enemies.
 */
using UnityEngine;

[System.Serializable]
public class EnemySpawnDirector : MonoBehaviour
{
	public GameObject[] spawnerPrefab;
	public GameObject[] trickspawnerPrefab;
	public bool spawnerActive = true;
	public float initialDelay = 1.0f;
	public float delay = 0.7f;
	public GameObject spawnWarpPrefab;
	public int enemyKillsToAdvance;
	public int maxObjects = 10;
	public float simpleEnemyShieldProbability;
	public float trickEnemyProbability;
	public bool colorCycleAllEnemies;
	public bool forceEnemyColor;
	public Color enemyColorOverride;

	Player playerScript;
	BallManager ballManager;
	int newObjectIndex = 0;
	int newTrickObjectIndex = 0;
	bool isSpawningTrickEnemy = false;
	bool isHardMode;

	GameObject trickSpinnerPrefab;
	GameObject trickShooterPrefab;

	/// <summary>
	/// Returns false when there are no prefabs, the spawner is off, or the Enemy-tagged count has
	/// reached maxObjects.
	/// </summary>
	bool CanSpawn ()
	{
		return !(null == spawnerPrefab || !spawnerActive || (spawnerPrefab.Length == 0 && trickspawnerPrefab.Length == 0) ||
			GameObject.FindGameObjectsWithTag("Enemy").Length >= maxObjects);
	}

	public virtual void SetSpawnerActive (bool value)
	{
		spawnerActive = value;
	}

	public virtual void SetEnemyColorOverride (Color value)
	{
		enemyColorOverride = value;
	}

	public virtual void SetMaxObjects (int value)
	{
		maxObjects = value;
	}

	public virtual void Awake ()
	{
		MenuItemGameDifficulty difficulty = (MenuItemGameDifficulty)PlayerPrefs.GetInt("Difficulty", (int)MenuItemGameDifficulty.Easy);
		if (difficulty == MenuItemGameDifficulty.Easy)
		{
			// Integer math truncates, e.g. 25 becomes 20 and 12 becomes 9.
			enemyKillsToAdvance = enemyKillsToAdvance*4/5;
			Debug.Log("Adjusted enemy kills to advance to "+enemyKillsToAdvance);
		}
		else if(difficulty == MenuItemGameDifficulty.Hard)
		{
			// Hard mode's extra trick enemies are never enabled in the scene named Main.
			if (Application.loadedLevelName != "Main")
			{
				isHardMode = true;
			}
		}

		// These are used only for the Hard-mode extras and are separate from trickspawnerPrefab.
		trickSpinnerPrefab = (GameObject)Resources.Load("Prefabs/Enemy/Trick Enemies/EnemyTrickSpinner");
		trickShooterPrefab = (GameObject)Resources.Load("Prefabs/Enemy/Trick Enemies/EnemyTrickShooter");
	}

	public virtual void Start ()
	{
		Vector.SetCamera3D();
		VectorManager.useDrawLine3D = false;
		playerScript = Player.Get();
		ballManager = BallManager.Get();

		if (initialDelay == 0 && delay == 0)
		{
			while (CanSpawn())
			{
				DoSpawn();
			}
		}
		else
		{
			// The first attempt comes after initialDelay seconds, then one every delay seconds,
			// and each attempt rechecks CanSpawn.
			InvokeRepeating("SpawnEnemyTimeElapsed", initialDelay, delay);
		}
	}

	public virtual void SpawnEnemyTimeElapsed ()
	{
		if (CanSpawn())
		{
			DoSpawn();
		}
	}

	void DoSpawn()
	{
		// A trickEnemyProbability of 0.25 makes about a quarter of attempts trick spawns, provided
		// trick prefabs exist.
		if(Random.value < trickEnemyProbability && null != trickspawnerPrefab && trickspawnerPrefab.Length > 0)
		{
			isSpawningTrickEnemy = true;
		}
		else
		{
			isSpawningTrickEnemy = false;
		}

		if (isSpawningTrickEnemy)
		{
			GameObject ballObj = GameObject.Find("Ball");
			if (null == ballObj)
			{
				return;
			}
			Ball ballScript = (Ball)ballObj.GetComponent("Ball");
			GameObject trickPrefab = trickspawnerPrefab[newTrickObjectIndex];
			// A space invader is skipped while one exists or the ball is waiting to launch, and a
			// reflector while one exists; a skip advances the trick index and spawns nothing this
			// attempt.
			if("EnemyTrickSpaceInvader" == trickPrefab.name && (null != GameObject.Find("EnemyTrickSpaceInvader") || ballScript.IsReadyToLaunch()))
			{
				newTrickObjectIndex = ++newTrickObjectIndex%trickspawnerPrefab.Length;
				return;
			}
			if("EnemyTrickReflector" == trickPrefab.name && null != GameObject.Find("EnemyTrickReflector"))
			{
				newTrickObjectIndex = ++newTrickObjectIndex%trickspawnerPrefab.Length;
				return;
			}
		}
		else if(0 == spawnerPrefab.Length)
		{
			return;
		}

		// x falls in -50..50 and y in -10..50.
		Vector3 spawnPosition = new Vector3(50-Random.value*100.0f, Random.value*60-10, 0);
		SpawnWarpDirector.CreateSpawnWarp(gameObject, spawnWarpPrefab, spawnPosition);
	}
	
	public virtual void OnSpawnWarpOpened(Transform spawnWarp)
	{
		GameObject newObject = null;

		// On Hard, 20% of warps yield a trick shooter or spinner at even odds instead of the
		// planned enemy, and neither prefab index advances.
		if (isHardMode && Random.value < 0.2f)
		{
			if (Random.value < 0.5f)
			{
				newObject = (GameObject)Instantiate(trickShooterPrefab, spawnWarp.position, Quaternion.identity);
				newObject.name = trickShooterPrefab.name;
			}
			else
			{
				newObject = (GameObject)Instantiate(trickSpinnerPrefab, spawnWarp.position, Quaternion.identity);
				newObject.name = trickSpinnerPrefab.name;
			}
		}
		else if(isSpawningTrickEnemy)
		{
			newObject = SpawnTrickEnemy(spawnWarp);
		}
		else
		{
			newObject = SpawnSimpleEnemy(spawnWarp);
		}

		if(null != newObject && null != newObject.rigidbody)
		{
			// Force components are 1100..5100 on x and 500..2000 on y, each sign flipped toward
			// the origin, so a warp at (30, -5) pushes left and up.
			Vector3 dir = new Vector3(1100+Random.value*4000.0f, 500+Random.value*1500.0f, 0);
			if (spawnWarp.position.x > 0)
			{
				dir.x = -dir.x;
			}
			if (spawnWarp.position.y > 0)
			{
				dir.y = -dir.y;
			}
			newObject.rigidbody.AddForceAtPosition(dir, newObject.transform.position);
			newObject.rigidbody.AddRelativeTorque(new Vector3(100+Random.value*1500.0f,100+Random.value*1500.0f,100+Random.value*1500.0f));
		}
	}

	private GameObject SpawnSimpleEnemy(Transform spawnWarp)
	{
		GameObject prefab = spawnerPrefab[newObjectIndex];
		// Advances round-robin, e.g. with three prefabs index 2 wraps to 0.
		newObjectIndex = ++newObjectIndex%spawnerPrefab.Length;

		GameObject actualEnemy = (GameObject)Instantiate(prefab, spawnWarp.position, Quaternion.identity);
		actualEnemy.name = prefab.name;

		// Only Enemy-tagged instances get an EnemySimple, wired to the player and ball manager and
		// copying the EnemyBase splitFactor.
		if(actualEnemy.tag == "Enemy")
		{
			EnemyBase baseComponent = (EnemyBase)actualEnemy.GetComponent("EnemyBase");
			EnemySimple simpleComponent = (EnemySimple)actualEnemy.AddComponent("EnemySimple");
			simpleComponent.splitFactor = baseComponent.splitFactor;
			simpleComponent.playerScript = playerScript;
			simpleComponent.ballManager = ballManager;

			if(forceEnemyColor)
			{
				baseComponent.vectorColor = enemyColorOverride;
			}

			if(simpleComponent.splitFactor <= 1)
			{
				actualEnemy.AddComponent("EnemyPortalAttractee");
			}

			if(null != simpleComponent && Random.value <= simpleEnemyShieldProbability)
			{
				simpleComponent.shieldPoints = 1;
			}

			if(colorCycleAllEnemies)
			{
				baseComponent.colorCycle = true;
				// Each channel's cycle frequency falls in 0.5..1.5.
				baseComponent.colorCycleFreq = new Vector3(0.5f+Random.value, 0.5f+Random.value, 0.5f+Random.value);
			}
		}

		return actualEnemy;
	}

	private GameObject SpawnTrickEnemy(Transform spawnWarp)
	{
		GameObject prefab = trickspawnerPrefab[newTrickObjectIndex];
		newTrickObjectIndex = ++newTrickObjectIndex%trickspawnerPrefab.Length;
		
		GameObject actualEnemy = (GameObject)Instantiate(prefab, spawnWarp.position, Quaternion.identity);
		actualEnemy.name = prefab.name;
		
		if("EnemyTrickSpaceInvader" == prefab.name)
		{
			// Space invaders ignore the warp and keep the prefab's own position.
			actualEnemy.transform.position = prefab.transform.position;
		}
		
		return actualEnemy;
	}
}
