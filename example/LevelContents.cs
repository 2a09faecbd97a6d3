// The level contents that LevelDirector instantiates, one a level: each with its LevelContentDirector (level mode
// and goal) and the directors its mode needs, as children found by name (EnemySpawnDirector, the hazard directors,
// ContentBallBoosters, BossStageDirector). Normal game: 20 levels, planetary bosses every 5th; boss run: 10 bosses;
// endurance: one content with endless enemies (LevelContent/EnduranceContent).
using System;
using UnityEngine;

public static class LevelContents
{
	// Wired into LevelDirector.levelContents and bossRunLevelContents
	public static GameObject[] Normal, BossRun;

	public static void Register ()
	{
		if (null != Normal)
			return;
		EnemyPrefabs.Register ();
		BossPrefabs.Register ();

		GameObject cube = EnemyPrefabs.Cube, pyramid = EnemyPrefabs.Pyramid, sphere = EnemyPrefabs.Sphere, octa = EnemyPrefabs.Octa,
			diamond = EnemyPrefabs.Diamond, wheel = EnemyPrefabs.Wheel, cylinder = EnemyPrefabs.Cylinder, gengon = EnemyPrefabs.Gengon;
		GameObject reflector = EnemyPrefabs.Reflector, invader = EnemyPrefabs.SpaceInvader, trifecta = EnemyPrefabs.Trifecta;
		GameObject[] all = { cube, pyramid, octa, diamond, wheel, cylinder, gengon }, tricks = { reflector, invader, trifecta }, none = { };
		const LevelMode kill = LevelMode.KillEmUp, points = LevelMode.Points, bonus = LevelMode.Bonus;

		// Hazards: A asteroids, B black holes, P power-ups, S bonus spirals too
		Normal = new GameObject[] {
			Level ("Level01", kill, 10, new[] { cube }, none, "", 0),
			Level ("Level02", points, 15000, new[] { cube, pyramid }, new[] { reflector }, "", 0),
			Level ("Level03", bonus, 15, new[] { sphere, cube }, none, "", 0),
			Level ("Level04", kill, 15, new[] { cube, pyramid, octa }, new[] { reflector, invader }, "A", 0),
			BossLevel ("Level05", EnemyPrefabs.CentipedeHead, 0, "EnemyCentipede", 11),
			Level ("Level06", points, 20000, new[] { pyramid, diamond }, new[] { trifecta }, "P", 0.1f),
			Level ("Level07", kill, 20, new[] { octa, diamond, sphere }, new[] { reflector, trifecta }, "B", 0.1f),
			Level ("Level08", bonus, 20, new[] { sphere, wheel }, none, "PS", 0),
			Level ("Level09", points, 30000, new[] { wheel, diamond, cube }, new[] { invader }, "AP", 0.2f),
			BossLevel ("Level10", BossPrefabs.StarIsland, 1, "", 10),
			Level ("Level11", kill, 25, new[] { cylinder, octa, cube }, new[] { invader, trifecta }, "B", 0.2f),
			Level ("Level12", points, 40000, new[] { cylinder, wheel, gengon }, new[] { reflector }, "AP", 0.2f),
			Level ("Level13", bonus, 25, new[] { gengon, sphere }, none, "PS", 0),
			Level ("Level14", kill, 30, new[] { gengon, diamond, cylinder }, new[] { reflector, trifecta }, "AB", 0.3f),
			BossLevel ("Level15", BossPrefabs.TurretBoss, 2, "", 2),
			Level ("Level16", points, 50000, all, tricks, "AP", 0.3f),
			Level ("Level17", kill, 35, all, tricks, "BP", 0.3f),
			Level ("Level18", bonus, 30, new[] { sphere, gengon, wheel }, none, "PS", 0),
			Level ("Level19", kill, 40, all, tricks, "ABP", 0.4f),
			// The final centipedes, then the final boss and its win sequence
			BossLevel ("Level20", BossPrefabs.FinalCentipede, 0, "EnemyCentipede", 11, go => {
				BossStageDirector stage = go.transform.Find ("BossStageDirector").GetComponent<BossStageDirector> ();
				stage.isFinalStage = true;
				stage.centipedeShootRate = 3;
				stage.sndFinalBossSpawn = Build.Sound ("final_boss_spawn");
				Build.Obj ("FinalBossStageDirector", go.transform).AddComponent<FinalBossStageDirector> ();
				Build.Obj ("FinalBossWinDirector", go.transform).AddComponent<FinalBossWinDirector> ().sndFinalExplosion = Build.Sound ("final_boss_explosion");
			}),
		};

		// Alpha plays 1-10, Bravo 6-10; boss N is level N (the bulletin says "Boss " + level), the centipede is the third
		BossRun = new GameObject[] {
			BossLevel ("BossRun01", BossPrefabs.Boss1, 3, "Boss1Core", 8),
			BossLevel ("BossRun02", BossPrefabs.Boss2, 0, "Enemy", 16),
			BossLevel ("BossRun03", EnemyPrefabs.CentipedeHead, 0, "EnemyCentipede", 11),
			BossLevel ("BossRun04", BossPrefabs.Boss4, 3, "Boss4Core", 1),
			// The points race: regular enemies score in a boss run only on its 5th level (EnemySimple.Detonate)
			BossLevel ("BossRun05", BossPrefabs.Boss5, 3, "Boss5Core", 1, go => Spawner (go, LevelMode.Boss, 0, new[] { cube, pyramid, octa }, none, 0)),
			BossLevel ("BossRun06", BossPrefabs.Boss6, 3, "Boss6Core", 5),
			// Beat the clock counts the detonations of regular enemies
			BossLevel ("BossRun07", BossPrefabs.Boss7, 3, "boss7core", 20, go => Spawner (go, LevelMode.Boss, 0, new[] { cube, pyramid, octa }, none, 0)),
			BossLevel ("BossRun08", BossPrefabs.Boss8, 3, "Boss8Core", 20),
			BossLevel ("BossRun09", BossPrefabs.Boss9, 3, "Boss9Core", 10),
			BossLevel ("BossRun10", BossPrefabs.Boss10, 3, "Boss10Core", 100),
		};

		Level ("LevelContent/EnduranceContent", kill, 0, all, tricks, "ABP", 0.2f);
	}

	// A regular level: enemies through spawn warps, the level's hazards and ball boosters
	static GameObject Level (string path, LevelMode mode, int goal, GameObject[] spawners, GameObject[] trickSpawners, string hazards, float shields)
	{
		return Content (path, mode, go => {
			LevelContentDirector content = go.GetComponent<LevelContentDirector> ();
			if (LevelMode.Points == mode)
				content.pointsToAdvance = goal;
			else
				content.killsToAdvance = goal;
			Spawner (go, mode, goal, spawners, trickSpawners, shields);
			if (hazards.Contains ('A'))
				Build.Obj ("AsteroidSpawnDirector", go.transform, new Vector3 (-60, 0, 0)).AddComponent<AsteroidSpawnDirector> ();
			if (hazards.Contains ('B'))
				Build.Obj ("BlackHoleSpawnDirector", go.transform).AddComponent<BlackHoleSpawnDirector> ();
			if (hazards.Contains ('P'))
				Build.Obj ("BonusPowerUpDirector", go.transform).AddComponent<BonusPowerUpDirector> ().spawnBonusSpirals = hazards.Contains ('S');

			// The playfield's loops stay on (DynamicPlayfieldObjects: "Dyn" + name, at its place)
			Build.Obj ("DynBallBoosters", go.transform);

			// The level's own ball booster, put aside during a challenge
			GameObject booster = Build.Obj ("ContentBooster", Build.Obj ("ContentBallBoosters", go.transform).transform, new Vector3 (-40, 30, 0));
			booster.AddComponent<SphereCollider> ().isTrigger = true;
			BallBoosterTrigger trigger = booster.AddComponent<BallBoosterTrigger> ();
			trigger.boostImpulse = new Vector3 (0, 2500, 0);
			trigger.rampTrailPrefab = Prefabs.BallRampTrail;
			trigger.sndEject = Build.Sound ("ball_boost");
		});
	}

	// A level content with its director and its own "Background" (LevelDirector renames the old one and
	// destroys it with the old content when the next level starts), coloured through its layers
	static GameObject Content (string path, LevelMode mode, Action<GameObject> build)
	{
		return Build.Prefab (path, go => {
			go.AddComponent<LevelContentDirector> ().levelMode = mode;
			GameObject background = Build.Obj ("Background", go.transform, new Vector3 (0, 0, 50));
			background.AddComponent<Background> ();
			Build.Shape ("BackLayer", background.transform).AddComponent<BackLayerColor> ();
			build (go);
		}, path.Contains ("/"));
	}

	static void Spawner (GameObject content, LevelMode mode, int goal, GameObject[] spawners, GameObject[] trickSpawners, float shields)
	{
		EnemySpawnDirector spawn = Build.Obj ("EnemySpawnDirector", content.transform).AddComponent<EnemySpawnDirector> ();
		spawn.spawnerPrefab = spawners;
		spawn.trickspawnerPrefab = trickSpawners;
		spawn.spawnWarpPrefab = EnemyPrefabs.SpawnWarp;
		// Read back by LevelContentDirector (adjusted for Easy)
		spawn.enemyKillsToAdvance = LevelMode.Points == mode ? 0 : goal;
		spawn.trickEnemyProbability = trickSpawners.Length > 0 ? 0.15f : 0;
		spawn.simpleEnemyShieldProbability = shields;
		spawn.colorCycleAllEnemies = LevelMode.Bonus == mode;
	}

	// A boss level: its "BossStageDirector" brings the boss in through a spawn warp and feeds the boss bar
	static GameObject BossLevel (string name, GameObject boss, int healthCalcType, string healthCalcTag, float healthMax, Action<GameObject> more = null)
	{
		return Content (name, LevelMode.Boss, go => {
			BossStageDirector stage = Build.Obj ("BossStageDirector", go.transform).AddComponent<BossStageDirector> ();
			stage.bossPrefab = boss;
			stage.spawnWarpPrefab = EnemyPrefabs.SpawnWarp;
			stage.bossHealthCalcType = healthCalcType;
			stage.bossHealthCalcTag = healthCalcTag;
			stage.bossHealthMax = healthMax;
			stage.sndWarpOpened = Build.Sound ("boss_warp");
			stage.sndSpawn = Build.Sound ("boss_spawn");
			if (null != more)
				more (go);
		});
	}
}
