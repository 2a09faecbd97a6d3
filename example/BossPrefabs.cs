// The boss prefabs that the boss levels' BossStageDirector brings in, each with the parts, children, names and
// tags its scripts look up, and the final boss (Prefabs/Enemy/EnemyFinalBossMain).
using UnityEngine;

public static class BossPrefabs
{
	public static GameObject Boss1, Boss2, Boss4, Boss5, Boss6, Boss7, Boss8, Boss9, Boss10, ChallengeBoss, StarIsland, TurretBoss, FinalCentipede;

	public static void Register ()
	{
		// Rings of orbiting enemies around a core that takes 8 hits (its EnemySimple)
		Boss1 = Boss ("Boss1Core", go => {
			EnemyPrefabs.Body (go, "Sphere", new Color (1, 0.5f, 0), false, "BossRunBoss");
			EnemySimple core = go.AddComponent<EnemySimple> ();
			core.isBoss = true;
			core.pointValue = 500;
			Boss1Core boss = go.AddComponent<Boss1Core> ();
			boss.enemyBase = go.GetComponent<EnemyBase> ();
			boss.enemySimple = core;
			boss.spiralPrefab = Build.Prefab ("Boss1Spiral", s => s.AddComponent<MeshRenderer> (), false);
			boss.ballTrailPrefab = Build.Prefab ("Boss1BallTrail", t => t.AddComponent<Boss1BallTrail> ().emitter = t.AddComponent<ParticleEmitter> (), false);
			boss.ringPrefab = new GameObject[] { EnemyPrefabs.Cube, EnemyPrefabs.Pyramid, EnemyPrefabs.Octa };
			boss.ringColor = new Color[] { new Color (0, 1, 1), new Color (1, 1, 0), new Color (1, 0, 1) };
			boss.ringScale = new float[] { 1, 1, 1 };
			boss.ringObjectCount = new int[] { 6, 8, 10 };
			boss.sndDetonate = Build.Sound ("boss_destroy");
		});

		// Waves of ships that fly in and rest in a grid (mirrored pairs); the core goes when no "Enemy" is left
		GameObject ship = Build.Prefab ("Boss2Obj", go => {
			EnemyPrefabs.Body (go, "Pyramid", new Color (0.5f, 1, 0.5f), false);
			EnemyPrefabs.Body (Build.Obj ("Wings", go.transform), "Wheel", new Color (0.5f, 1, 0.5f), false, "Untagged").AddComponent<EnemyChild> ();
			Boss2Obj obj = go.AddComponent<Boss2Obj> ();
			obj.vel = 40;
			obj.travelScript = new Boss2Travel[] {
				new Boss2Travel { angularVelDelta = 120, t = 1.5f, travelMode = Boss2TravelMode.ChangingDirection },
				new Boss2Travel { t = 1.5f, travelMode = Boss2TravelMode.GoingToTarget } };
			obj.bulletPrefab = EnemyPrefabs.Bullet;
			obj.sndDetonate = Build.Sound ("simple_enemy_destroy");
			obj.sndFire = Build.Sound ("enemy_fire");
			obj.sndSwoop = Build.Sound ("enemy_swoop");
		}, false);
		Boss2 = Boss ("Boss2Core", go => {
			Boss2Core core = go.AddComponent<Boss2Core> ();
			core.spawnScript = new Boss2CoreSpawn[] { Wave (ship, 30, new int[] { 0, 1, 2, 3 }), Wave (ship, 50, new int[] { 4, 5, 6, 7 }) };
			core.spawnSFX = Build.Sound ("boss_spawn");
		});

		// Asteroids that split when hit and merge when they touch; the core goes when none is left
		Build.Prefab ("Prefabs/BossRun/Boss4Obj", go => {
			EnemyPrefabs.Body (go, "Asteroid", new Color (0.7f, 0.6f, 0.5f), true, "BossRunBoss");
			Boss4Obj obj = go.AddComponent<Boss4Obj> ();
			obj.enemyBase = go.GetComponent<EnemyBase> ();
			obj.sndDetonate = Build.Sound ("simple_enemy_destroy");
			obj.sndMerge = Build.Sound ("asteroid_merge");
			GameObject trigger = Build.Obj ("Boss4ObjTrigger", go.transform);
			trigger.AddComponent<SphereCollider> ().isTrigger = true;
			trigger.AddComponent<Boss4ObjTrigger> ().boss4Obj = obj;
		});
		Boss4 = Boss ("Boss4Core", go => go.AddComponent<Boss4Core> ());

		// The points race against an enemy ball
		Boss5 = Boss ("Boss5Core", go => {
			Boss5Core core = go.AddComponent<Boss5Core> ();
			core.ballPrefab = Prefabs.Ball;
			core.titleText = Build.Text ("Title", go.transform, new Vector3 (0, 10, 0));
			core.statsText = Build.Text ("Stats", go.transform);
			core.sndBallDestroy = Build.Sound ("ball_destroy");
			core.ballExplosionPrefab = EnemyPrefabs.Spark;
			core.hitpoints = Hitpoints (go, 1);
		});

		// An armoured core: the ball glances off its shell and does its damage in the core inside (the parts pass
		// their contacts on to Boss6Core)
		Boss6 = Boss ("Boss6Core", go => {
			Boss6Core core = go.AddComponent<Boss6Core> ();
			core.enemyHitpoints = Hitpoints (go, 5);
			core.smallSparkPrefab = EnemyPrefabs.Spark;
			core.sndDamage = Build.Sound ("boss_damage");
			core.sndDetonate = Build.Sound ("boss_destroy");
			core.sndRicochet = Build.Sound ("simple_enemy_ricochet");
			EnemyPrefabs.Body (Build.Obj ("Core", go.transform), "Gengon", Color.white, false, "Untagged").collider.isTrigger = true;
			EnemyPrefabs.Body (Build.Obj ("Shell", go.transform), "Sphere", new Color (0.5f, 0.5f, 1), false, "Untagged");
			foreach (Transform part in go.transform)
				part.gameObject.AddComponent<EnemyChild> ();
		});

		// Beat the clock: each detonation is a hit and adds time
		Boss7 = Boss ("boss7core", go => {
			boss7core core = go.AddComponent<boss7core> ();
			core.dotText = Build.Text ("Dot", go.transform);
			core.secText = Build.Text ("Sec", go.transform);
			core.msText = Build.Text ("Ms", go.transform);
			core.enemyHitpoints = Hitpoints (go, 20);
			core.sndTick = Build.Sound ("clock_tick");
		});

		// The brick wall: rows of 5 bricks on a 5x4 grid, migrating one cell a second
		Boss8 = Boss ("Boss8Core", go => {
			go.AddComponent<Boss8Core> ().enemyHitpoints = Hitpoints (go, 20);
			for (int y = 0; y < 4; y++) {
				Transform row = Build.Obj ("Row" + y, go.transform).transform;
				for (int x = 0; x < 5; x++) {
					GameObject brick = EnemyPrefabs.Body (Build.Obj ("Boss8Obj", row, new Vector3 (-44 + x * 22, 20 + y * 8, 0)), "Cube", new Color (1, 0.2f * y, 0.5f), false);
					brick.transform.localScale = new Vector3 (22, 8, 1);
					brick.AddComponent<Boss8Obj> ();
				}
			}
		});

		// Ball catchers brought in through spawn warps, one at a time, drawn to the balls; each one destroyed is a hit.
		// The multiball is a second ball in the middle of the playfield, brought back while one ball is left
		GameObject catcher = EnemyPrefabs.Enemy ("EnemyTrickBallCatch", "Wheel", new Color (1, 0, 0.5f), 0);
		catcher.AddComponent<EnemySimple> ();
		catcher.GetComponent<EnemyBase> ().attractPlayerBalls = true;
		Boss9 = Boss ("Boss9Core", go => {
			Boss9Core core = go.AddComponent<Boss9Core> ();
			core.enemyBallCatchPrefab = catcher;
			core.spawnWarpPrefab = EnemyPrefabs.SpawnWarp;
			core.multiballPrefab = Prefabs.Ball;
			core.enemyHitpoints = Hitpoints (go, 10);
		});

		Boss10 = Boss ("Boss10Core", Boss10Parts);
		// The Ultimate Challenge's boss: one power-source hit kills it (EnhancementManager pays only for a kill)
		ChallengeBoss = Boss ("Boss10Core", go => {
			Boss10Parts (go);
			go.GetComponent<EnemyHitpoints> ().defaultHitpoints = 15;
		});

		// The star island: arms that take the hits (EnemyTrickIslandChild), rings of island enemies around it
		GameObject islandEnemy = Build.Prefab ("EnemyTrickIslandEnemy", go => {
			EnemyPrefabs.Body (go, "Diamond", new Color (1, 0.82f, 0.82f), false);
			go.AddComponent<EnemyTrickIslandEnemy> ();
		}, false);
		StarIsland = Build.Prefab ("EnemyTrickStarIsland", go => {
			EnemyTrickIsland island = go.AddComponent<EnemyTrickIsland> ();
			island.ring1Prefab = island.ring2Prefab = island.ring3Prefab = islandEnemy;
			island.sparkPrefab = EnemyPrefabs.Spark;
			island.sndDamage = Build.Sound ("boss_damage");
			island.sndDetonate = Build.Sound ("boss_destroy");
			for (int i = 0; i < 5; i++) {
				float a = i * Mathf.PI * 0.4f;
				GameObject arm = EnemyPrefabs.Body (Build.Obj ("StarArm", go.transform, new Vector3 (6 * Mathf.Cos (a), 6 * Mathf.Sin (a), 0)), "Pyramid", new Color (1, 0.82f, 0.82f), false, "Untagged");
				arm.AddComponent<EnemyTrickIslandChild> ();
			}
		}, false);

		// Two turrets (0 and 1) the ball spins around; the head dies only to a bullet from each
		TurretBoss = Build.Prefab ("EnemyTurretBoss", go => {
			EnemyTurretBoss head = EnemyPrefabs.Body (Build.Obj ("BossHead", go.transform), "Octa", new Color (0.75f, 0, 0), false, "Untagged")
				.AddComponent<EnemyTurretBoss> ();
			head.sndDetonate = Build.Sound ("boss_destroy");
			head.sndRicochet = Build.Sound ("simple_enemy_ricochet");
			for (int id = 0; id < 2; id++) {
				GameObject turret = EnemyPrefabs.Body (Build.Obj ("Turret" + id, go.transform, new Vector3 (80 * id - 40, 0, 0)), "Cylinder", Color.white, false, "Untagged");
				EnemyTurret script = turret.AddComponent<EnemyTurret> ();
				script.turretID = id;
				script.initialFireDelay = 1 + id;
				script.bulletPrefab = EnemyPrefabs.Bullet;
				script.sndFire = Build.Sound ("turret_fire");
				script.sndSpin = Build.Sound ("turret_spin");
				EnemyPrefabs.Body (Build.Obj ("TurretBarrel" + id, turret.transform, new Vector3 (5, 0, 0)), "Cube", Color.white, false, "Untagged")
					.AddComponent<EnemyTurretChild> ();
			}
		}, false);

		// The final stage's centipede: only the lit node is vulnerable, and it destroys the whole chain
		FinalCentipede = EnemyPrefabs.Centipede ("EnemyTrickFinalCentipede", 1, false, true);
		FinalCentipede.GetComponent<EnemyTrickCentipede> ().totalCentipedeLength = 11;
		FinalBoss ();
	}

	// A boss whose root counts for BossStageDirector's victory check (tag "BossRunBoss")
	static GameObject Boss (string name, System.Action<GameObject> build)
	{
		return Build.Prefab (name, go => {
			go.tag = "BossRunBoss";
			build (go);
		}, false);
	}

	static EnemyHitpoints Hitpoints (GameObject go, int hitpoints)
	{
		EnemyHitpoints h = go.AddComponent<EnemyHitpoints> ();
		h.defaultHitpoints = hitpoints;
		return h;
	}

	// A wave of 4 ship pairs entering from above, turning into the grid
	static Boss2CoreSpawn Wave (GameObject ship, float x, int[] grid)
	{
		return new Boss2CoreSpawn { prefab = ship, initialPos = new Vector3 (-x, 90, 0), initialRot = new Vector3 (0, 0, -90),
			count = 4, separation = 0.4f, gridPlacements = grid, t = 4 };
	}

	// The big ship: hull and power source forward the ball's hits, side triggers make it dodge,
	// a front turret sends enemies, a back turret fires, a laser sweeps its column
	static void Boss10Parts (GameObject go)
	{
		Boss10Core core = go.AddComponent<Boss10Core> ();
		core.hitpoints = Hitpoints (go, 100);
		GameObject laser = Build.Shape ("Laser", go.transform);
		laser.renderer.enabled = false;
		core.laser = laser.transform;
		core.laserChargeEmitter = Build.Obj ("LaserCharge", go.transform).AddComponent<ParticleEmitter> ();
		core.laserChargeEmitter.emit = false;
		core.chaserPrefab = Build.Prefab ("Boss10Chaser", c => {
			EnemyPrefabs.Body (c, "Diamond", new Color (1, 0.5f, 0), false);
			c.AddComponent<Boss10Chaser> ().enemyBase = c.GetComponent<EnemyBase> ();
		}, false);
		core.multiballPrefab = Prefabs.Ball;
		core.flyIntoPlayerInterval = 8;
		core.flyIntoPlayerChance = 0.5f;
		core.chargeLaserInterval = 6;
		core.chargeLaserIntervalChance = 0.5f;
		core.multiballInitialDelay = 5;
		core.multiballDelay = 10;
		core.sndExplosion = Build.Sound ("boss_destroy");
		core.sndDamage = Build.Sound ("boss_damage");
		core.sndCoreDamage = Build.Sound ("boss_core_damage");
		core.sndFlyIntoPlayer2 = core.sndFlyBottomToTop = Build.Sound ("boss_fly");
		core.sndChargeLaser = Build.Sound ("laser_charge");
		core.sndSuperLaser = Build.Sound ("laser_fire");
		foreach (string side in new string[] { "LeftTrigger", "RightTrigger" }) {
			GameObject trigger = Build.Obj (side, go.transform, new Vector3 ("LeftTrigger" == side ? -25 : 25, -10, 0));
			trigger.AddComponent<SphereCollider> ().isTrigger = true;
			trigger.AddComponent<Boss10Trigger> ();
		}
		EnemyPrefabs.Body (Build.Obj ("Hull", go.transform), "Cube", new Color (0.6f, 0.6f, 1), false, "Untagged").AddComponent<Boss10Solid> ();
		EnemyPrefabs.Body (Build.Obj ("PowerSource", go.transform, new Vector3 (0, -8, 0)), "Sphere", new Color (1, 1, 0), false, "Untagged").AddComponent<Boss10PowerSource> ();
		Boss10FrontTurret front = Build.Obj ("FrontTurret", go.transform, new Vector3 (0, -12, 0)).AddComponent<Boss10FrontTurret> ();
		front.boss10Core = core;
		front.spawnPrefab = EnemyPrefabs.Cube;
		front.initialDelay = 2;
		front.delay = 3;
		GameObject back = Build.Obj ("BackTurret", go.transform, new Vector3 (20, 10, 0));
		Boss10BackTurret turret = back.AddComponent<Boss10BackTurret> ();
		turret.boss10Core = core;
		turret.projectilePrefab = EnemyPrefabs.Bullet;
		turret.pipe = Build.Shape ("Pipe", back.transform, new Vector3 (-40, 0, 0)).transform;
		turret.fireInitialDelay = 2;
		turret.fireDelay = 2;
		turret.sndFire = Build.Sound ("turret_fire");
	}

	// The final boss, brought in once the final centipedes are gone: a body whose head ("EnemyFinalBossHead")
	// opens its mandibles to fire black holes and takes 8 balls in its mouth; a flailing arm on the head and a
	// shooting arm on the body keep the mouth closing while they last
	static void FinalBoss ()
	{
		GameObject finalBlackHole = Build.Prefab ("EnemyTrickFinalBlackHole", go => go.AddComponent<MeshRenderer> (), false);
		Build.Prefab ("Prefabs/Enemy/EnemyFinalBossMain", go => {
			Transform body = Part (Build.Obj ("EnemyFinalBossBody", go.transform), "Cube", 10).transform;
			GameObject head = Part (Build.Obj ("EnemyFinalBossHead", body, new Vector3 (0, -20, 0)), "Gengon", 0);
			EnemyTrickFinalCentipedeHead script = head.AddComponent<EnemyTrickFinalCentipedeHead> ();
			script.blackHolePrefab = EnemyPrefabs.BlackHole;
			script.enemyTrickFinalBlackHolePrefab = finalBlackHole;
			Part (Build.Obj ("LeftMandibles", head.transform, new Vector3 (-6, -6, 0)), "Pyramid", 10);
			Part (Build.Obj ("RightMandibles", head.transform, new Vector3 (6, -6, 0)), "Pyramid", 10);
			GameObject mouth = Build.Obj ("EnemyFinalBossMouth", head.transform, new Vector3 (0, -10, 0));
			mouth.AddComponent<SphereCollider> ().isTrigger = true;
			mouth.AddComponent<EnemyTrickFinalCentipedeMouth> ();
			Arm ("BossFlailingArm", head.transform, new Vector3 (-20, 0, 0));
			GameObject hand = Arm ("BossShootingArm", body, new Vector3 (20, 0, 0));
			EnemyTrickFinalCentipedeShooter shooter = hand.AddComponent<EnemyTrickFinalCentipedeShooter> ();
			shooter.fireballPrefab = EnemyPrefabs.Bullet;
			shooter.shootRate = 3;
		});
	}

	// A part of the final boss: drawn, hit by the ball for points
	static GameObject Part (GameObject go, string vector, int points)
	{
		// Hidden until the head reveals the body from the top down
		EnemyPrefabs.Body (go, vector, new Color (1, 0, 0, 0), false, "Untagged").GetComponent<EnemyBase> ().canFadeIn = false;
		go.AddComponent<EnemyTrickFinalCentipedeBallCollider> ().pointValue = points;
		return go;
	}

	// An arm: a chain of flail segments from its root (named as the head looks it up) to its head (the hand)
	static GameObject Arm (string name, Transform parent, Vector3 position)
	{
		GameObject segment = null;
		for (int i = 0; i < 3; i++) {
			segment = Part (Build.Obj (0 == i ? name : "ArmSegment", null == segment ? parent : segment.transform, 0 == i ? position : new Vector3 (0, -8, 0)), "Cylinder", 10);
			EnemyTrickFinalCentipedeFlail flail = segment.AddComponent<EnemyTrickFinalCentipedeFlail> ();
			flail.isRoot = 0 == i;
			flail.isHead = 2 == i;
		}
		return segment;
	}
}
