/*
 * Runs a boss stage. Start either opens a spawn warp for the boss or, with a nonzero test code,
 * spawns a centipede boss at once, and then CheckForVictory is polled every second. A normal stage
 * counts as won when none of the named boss objects and no BossRunBoss-tagged object remain; it
 * then unlocks an optional achievement and opens the exit portal. A final stage instead spawns the
 * final boss once the ball has dropped low enough. GetBossHealth picks a health source by
 * bossHealthCalcType, and the centipede callbacks push the inspector tuning onto the boss.
 */
using UnityEngine;

[System.Serializable]
public class BossStageDirector : MonoBehaviour
{
	public GameObject spawnWarpPrefab;
	public GameObject bossPrefab;
	public LevelDirector levelDirector;
	public int centipedeNodeHitpoints = 1;
	public int centipedeLength = 10;
	public float centipedeSpeed = 50;
	public float centipedeTurnSpeed = 3;
	public int centipedeSegmentHistorySize = 10;
	public float centipedeShootRate;
	public bool isFinalStage;
	public Vector3 bossSpawnLocation = new Vector3(0, 30, 0);
	public AudioClip sndSpawn;
	public AudioClip sndWarpOpened;
	public AudioClip sndFinalBossSpawn;
	public string achievementName = string.Empty;
	public bool useSpawnWarp = true;
	public float backColorRed = 1.5f;
	public float backColorGreen = 0;
	public float backColorBlue = 0;
	public int bossHealthCalcType;
	public string bossHealthCalcTag;
	public float bossHealthMax;
	public int testCode;
	
	Background backgroundScript;
	bool hasSpawnedFirstCentipedeHead;
	
	public virtual float GetMaxBossHealth() { return bossHealthMax; }
	
	/// <summary>
	/// The final boss head, when present, takes priority over bossHealthCalcType; otherwise the
	/// type picks the source, and every branch that finds nothing returns 0.
	/// </summary>
	public virtual float GetBossHealth ()
	{
		GameObject finalBossHeadObj = GameObject.Find("EnemyFinalBossHead");
		if (finalBossHeadObj != null)
		{
			EnemyTrickFinalCentipedeHead centipedeHead = (EnemyTrickFinalCentipedeHead)finalBossHeadObj.GetComponent("EnemyTrickFinalCentipedeHead");
			return centipedeHead.GetHitpoints();
		}
		else if (bossHealthCalcType == 0)
		{
			// Type 0 counts the live objects carrying bossHealthCalcTag, e.g. three tagged parts
			// left gives a health of 3.
			return GameObject.FindGameObjectsWithTag(bossHealthCalcTag).Length;
		}
		else if (1 == bossHealthCalcType)
		{
			GameObject starIslandObj = GameObject.Find("EnemyTrickStarIsland");
			if (starIslandObj != null)
			{
				EnemyTrickIsland starIsland = (EnemyTrickIsland)starIslandObj.GetComponent("EnemyTrickIsland");
				return starIsland.GetHitpoints();
			}
			return 0;
		}
		else if (2 == bossHealthCalcType)
		{
			GameObject headObj = GameObject.Find("BossHead");
			if (headObj != null)
			{
				EnemyTurretBoss boss = (EnemyTurretBoss)headObj.GetComponent("EnemyTurretBoss");
				return boss.GetHitPoints();
			}
		}
		else if (3 == bossHealthCalcType)
		{
			// Type 3 uses bossHealthCalcTag as an object name, not a tag, and checks components in
			// order: EnemyHitpoints, then EnemySimple, then Boss4Core.
			GameObject bossObj = GameObject.Find(bossHealthCalcTag);
			if (bossObj != null)
			{
				EnemyHitpoints hitPointsComp = (EnemyHitpoints)bossObj.GetComponent("EnemyHitpoints");
				if (hitPointsComp != null)
				{
					return hitPointsComp.GetHitpoints();
				}
				EnemySimple enemySimple = (EnemySimple)bossObj.GetComponent("EnemySimple");
				if (enemySimple != null)
				{
					return enemySimple.GetHitpoints();
				}
				Boss4Core boss4 = (Boss4Core)bossObj.GetComponent("Boss4Core");
				if (boss4 != null)
				{
					GameObject[] bossRunBosses = GameObject.FindGameObjectsWithTag("BossRunBoss");
					// Reports full health while more than one BossRunBoss-tagged object remains,
					// and 0 once one or none is left.
					return bossRunBosses.Length > 1 ? bossHealthMax : 0;
				}
				return 0;
			}
			return 0;
		}
		else if (4 == bossHealthCalcType)
		{
			return GetMaxBossHealth();
		}
		return 0;
	}
	
	public virtual void OnCentipedeHeadSpawned(EnemyTrickCentipede headNode)
	{
		// Only the first head reported gets the inspector settings; the flag is never cleared, so
		// later heads keep their own values.
		if (!hasSpawnedFirstCentipedeHead)
		{
			hasSpawnedFirstCentipedeHead = true;
			headNode.childNodeCount = centipedeLength;
			headNode.speed = centipedeSpeed;
			headNode.turnSpeed = centipedeTurnSpeed;
			headNode.segmentHistorySize = centipedeSegmentHistorySize;
			headNode.shootRate = centipedeShootRate;
		}
	}
	
	public virtual void OnEnemyCentipedeFullySpawned(EnemyTrickCentipede headNode)
	{
		// Walks the childNode chain from the head to the last node, giving every node the same
		// hitpoints and maximum.
		while (null != headNode)
		{
			headNode.maxHitpoints = headNode.hitpoints = centipedeNodeHitpoints;
			headNode = headNode.childNode;
		}
	}
	
	public virtual void CheckForVictoryTimer()
	{
		CheckForVictory(false);
	}
	
	public virtual void CheckForVictory(bool fromLevelDirector)
	{
		GameObject centipedeHead = GameObject.Find("EnemyTrickCentipedeHead");
		GameObject starIsland = GameObject.Find("EnemyTrickStarIsland");
		GameObject turretBoss = GameObject.Find("EnemyTurretBoss");
		GameObject[] bossRunBosses = GameObject.FindGameObjectsWithTag("BossRunBoss");
		if (null == centipedeHead && null == starIsland && null == turretBoss && 0 == bossRunBosses.Length)
		{
			GameObject playerObj = GameObject.Find("Player");
			Player playerScript = (Player)playerObj.GetComponent("Player");
			// Because the timer keeps calling, this is sent on every check until the timer is
			// cancelled.
			playerScript.SendMessage("EnableTimedReplay", 10f);
			
			if (isFinalStage)
			{
				GameObject ballObj = GameObject.Find("Ball");
				// The final boss spawns only from a timer check and only once the ball is at y -40
				// or lower; until then the timer keeps polling.
				if (!fromLevelDirector && null != ballObj)
				{
					if (ballObj.transform.position.y <= -40)
					{
						Debug.Log("Spawning final boss!");
						CancelInvoke("CheckForVictoryTimer");

						SFXDirector.Play(sndFinalBossSpawn, new Vector3(0,0,0), 1);

						GameObject finalBossMain = (GameObject)Resources.Load("Prefabs/Enemy/EnemyFinalBossMain");
						GameObject finalBossMainObj = (GameObject)Object.Instantiate(finalBossMain, new Vector3(0,90,0), finalBossMain.transform.rotation);
						finalBossMainObj.name = "EnemyFinalBossMain";

						// Relies on the new instance containing an object named
						// EnemyFinalBossHead; its hitpoints become the new maximum, so current and
						// maximum health start equal.
						GameObject finalBossHeadObj = GameObject.Find("EnemyFinalBossHead");
						EnemyTrickFinalCentipedeHead finalBossHead = (EnemyTrickFinalCentipedeHead)finalBossHeadObj.GetComponent("EnemyTrickFinalCentipedeHead");
						bossHealthMax = finalBossHead.GetHitpoints();
						levelDirector.OnBossHealthChanged();
					}
				}
			}
			else
			{
				if (achievementName != string.Empty)
				{
					AchievementDirector.UnlockAchievement(achievementName);
				}
				
				Debug.Log("Level over!");
				
				// When the level director made this call, it is not notified back.
				if(!fromLevelDirector)
				{
					levelDirector.OnBossHealthChanged();
				}
				
				// Cancelling stops the achievement and the portal from firing again on the next
				// tick.
				CancelInvoke("CheckForVictoryTimer");
				levelDirector.levelContentDirector.BeginOpenPortal();
			}
		}
	}
	
	public virtual void SpawnBossWarp ()
	{
		// Also cancels the SpawnBossWarp schedule set in Start, so the warp is created only once.
		CancelInvoke();

		if (useSpawnWarp)
		{
			if(null != sndWarpOpened)
			{
				// The sound position is the spawn point scaled by 0.02, e.g. (0, 30, 0) becomes
				// (0, 0.6, 0).
				SFXDirector.Play(sndWarpOpened, bossSpawnLocation*0.02f, 1);
			}
			SpawnWarp warp = SpawnWarpDirector.CreateSpawnWarp(gameObject, spawnWarpPrefab, bossSpawnLocation);
			warp.growLifeSpan = 2.0f;
			warp.holdLifeSpan = 2.0f;
			warp.shrinkLifeSpan = 2.0f;
			warp.maxGrowSize = 6.0f;
		}
		else
		{
			// Without a warp the boss spawns at once; OnSpawnWarpOpened ignores its argument, so
			// null is accepted.
			OnSpawnWarpOpened(null);
		}

		// Victory checks start after 4 seconds and repeat every second.
		InvokeRepeating("CheckForVictoryTimer", 4, 1);
	}

	public virtual void OnSpawnWarpOpened(Transform spawnWarp)
	{
		GameObject boss = (GameObject)Instantiate(bossPrefab, bossSpawnLocation, Quaternion.identity);
		// Renaming drops Unity's "(Clone)" suffix, so name-based GameObject.Find lookups can match
		// the instance.
		boss.name = bossPrefab.name;
		if(null != sndSpawn)
		{
			SFXDirector.Play(sndSpawn, boss.transform.position*0.02f, 1);
		}
	}
	
	public virtual void Start ()
	{
		GameObject bossObj = null;

		GameObject backObj = GameObject.Find("Background");
		backgroundScript = (Background)backObj.GetComponent("Background");
		
		GameObject director = GameObject.Find("LevelDirector");
		levelDirector = (LevelDirector)director.GetComponent("LevelDirector");
		
		// A nonzero testCode skips the warp: the boss prefab must carry EnemyTrickCentipede and
		// receives the test code and centipede settings directly.
		if (testCode != 0)
		{
			bossObj = (GameObject)Instantiate(bossPrefab, new Vector3(0, 30, 0), Quaternion.identity);
			bossObj.name = bossPrefab.name;
			EnemyTrickCentipede bossCentipede = (EnemyTrickCentipede)bossObj.GetComponent("EnemyTrickCentipede");
			bossCentipede.testCode = testCode;
			OnCentipedeHeadSpawned(bossCentipede);
			
			InvokeRepeating("CheckForVictoryTimer", 4, 1);
		}
		else
		{
			InvokeRepeating("SpawnBossWarp", 1, 0);
		}
	}
}
