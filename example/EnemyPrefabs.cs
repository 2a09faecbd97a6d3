// The enemy and hazard prefabs: the spawn warp, the regular enemies the spawn directors bring in (and split into),
// the trick enemies, pegs, asteroids, shields, power-ups, black holes and the bullets the enemies fire.
using UnityEngine;

public static class EnemyPrefabs
{
	public const string Trick = "Prefabs/Enemy/Trick Enemies/";

	// Wired into the level contents' directors and the bosses
	public static GameObject SpawnWarp, Bullet, Spark, BlackHole;
	public static GameObject Cube, Pyramid, Sphere, Octa, Diamond, Wheel, Cylinder, Gengon;
	public static GameObject Reflector, SpaceInvader, Trifecta, CentipedeHead;

	public static void Register ()
	{
		SpawnWarp = Build.Prefab ("Prefabs/SpawnWarp", go => {
			go.AddComponent<MeshRenderer> ();
			go.AddComponent<SpawnWarp> ();
		});
		Build.Prefab ("Prefabs/Shield", go => go.AddComponent<MeshRenderer> ());
		// Kicked by BonusPowerUpDirector; no script of the game gives it an effect
		Build.Prefab ("Prefabs/PowerUp", go => Flyer (Hazard (go, null)));
		BlackHole = Build.Prefab ("Prefabs/BlackHole", go => Hazard (go, "BlackHole").AddComponent<BlackHole> ());
		// A burst of sparks (legacy particles)
		Spark = Build.Prefab ("Spark", go => {
			go.AddComponent<ParticleEmitter> ();
			go.AddComponent<ParticleAnimator> ();
		}, false);
		// The turret bullet; the other enemies' shots are the same burst-on-contact bullet
		Bullet = Build.Prefab ("EnemyTurretBullet", go => {
			go.AddComponent<MeshRenderer> ();
			go.AddComponent<SphereCollider> ();
			Flyer (go).mass = 1;
			go.AddComponent<EnemyTurretBullet> ();
		}, false);

		// Regular enemies, split into copies of their own prefab ("Prefabs/Enemy/" + sourcePrefabName)
		Cube = Enemy ("EnemyCube", "Cube", new Color (0, 1, 1), 0);
		Pyramid = Enemy ("EnemyPyramid", "Pyramid", new Color (1, 1, 0), 0);
		Sphere = Enemy ("EnemySphere", "Sphere", new Color (0, 1, 0), 2);
		Octa = Enemy ("EnemyOcta", "Octa", new Color (1, 0.5f, 0), 0);
		Diamond = Enemy ("EnemyDiamond", "Diamond", new Color (1, 0, 1), 0);
		Wheel = Enemy ("EnemyWheel", "Wheel", new Color (0.5f, 0.5f, 1), 0);
		Cylinder = Enemy ("EnemyCylinder", "Cylinder", new Color (1, 0.3f, 0.3f), 0);
		Gengon = Enemy ("EnemyGengon", "Gengon", new Color (0.6f, 1, 0.6f), 4);
		Enemy ("Asteroid", "Asteroid", new Color (0.7f, 0.6f, 0.5f), 0, "Asteroid");

		// Pegs spawned by EnemyBase carry their own EnemySimple (Peg.Start sets its hit points)
		Build.Prefab ("Prefabs/Enemy/Peg", go => {
			Body (go, "Octa", Color.white, false);
			go.AddComponent<EnemySimple> ();
			go.AddComponent<Peg> ();
		});

		// Trick enemies: in the spawn directors' trick lists, or loaded by them on Hard
		Reflector = Build.Prefab ("EnemyTrickReflector", go => {
			Body (go, "Diamond", Color.white, false).collider.isTrigger = true;
			go.AddComponent<EnemyTrickReflector> ().sndDetonate = Build.Sound ("reflector_destroy");
		}, false);
		SpaceInvader = Build.Prefab ("EnemyTrickSpaceInvader", go => {
			go.transform.position = new Vector3 (0, 55, 0);
			Body (go, "Wheel", new Color (0, 1, 0), false);
			go.AddComponent<EnemyTrickSpaceInvader> ().sndDetonate = Build.Sound ("invader_destroy");
		}, false);
		// Three pyramids that fly apart as enemies on the first hit
		Trifecta = Build.Prefab ("EnemyPyramid_Trifecta", go => {
			go.tag = "Enemy";
			Flyer (go);
			EnemyPyramid_Trifecta trifecta = go.AddComponent<EnemyPyramid_Trifecta> ();
			trifecta.explosionColor = new Color (1, 1, 0);
			trifecta.sndExplosion = Build.Sound ("trifecta_split");
			for (int i = 0; i < 3; i++)
				Body (Build.Obj ("EnemyPyramid", go.transform, new Vector3 (4 * i - 4, 0, 0)), "Pyramid", new Color (1, 1, 0), false);
		}, false);
		Enemy (Trick + "EnemyTrickSpinner", "Wheel", new Color (1, 0, 1), 0).GetComponent<EnemyBase> ().superSpin = true;
		// The shooter puts out pegs (EnemyBase.OnSpawnPeg)
		Enemy (Trick + "EnemyTrickShooter", "Gengon", new Color (1, 0.2f, 0.2f), 0).GetComponent<EnemyBase> ().spawnPegFrequency = 4;

		// The centipede: head (with its mouth) and body segments, colour rippling down the chain
		CentipedeHead = Centipede (Trick + "EnemyTrickCentipedeHead", 1, true);
		Centipede (Trick + "EnemyTrickCentipede", 0, true);
	}

	// An object drawn as an enemy (EnemyBase) with a collider; "Enemy" unless told
	public static GameObject Body (GameObject go, string vector, Color color, bool physics, string tag = "Enemy")
	{
		go.tag = tag;
		EnemyBase enemyBase = go.AddComponent<EnemyBase> ();
		enemyBase.vectorName = vector;
		enemyBase.vectorColor = color;
		go.AddComponent<SphereCollider> ();
		if (physics)
			Flyer (go);
		return go;
	}

	// Free flight in the playfield plane: the spawn kicks are worth a few units a second
	public static Rigidbody Flyer (GameObject go)
	{
		Rigidbody r = go.AddComponent<Rigidbody> ();
		r.useGravity = false;
		r.mass = 20;
		r.constraints = RigidbodyConstraints.FreezePositionZ;
		return r;
	}

	// A regular enemy prefab registered at its path; the spawner adds EnemySimple (pegs, trick enemies and
	// boss parts that need it get their own). Its "Trigger" child lets strong balls through (EnemyTrigger).
	public static GameObject Enemy (string path, string vector, Color color, float splitFactor, string tag = "Enemy")
	{
		string name = path.Substring (path.LastIndexOf ('/') + 1);
		return Build.Prefab (path.Contains ("/") ? path : "Prefabs/Enemy/" + path, go => {
			Body (go, vector, color, true, tag);
			EnemyBase enemyBase = go.GetComponent<EnemyBase> ();
			enemyBase.sourcePrefabName = name;
			enemyBase.splitFactor = splitFactor;
			if (path.StartsWith (Trick))
				go.AddComponent<EnemySimple> ();
			if ("Enemy" == tag) {
				GameObject trigger = Build.Obj ("Trigger", go.transform);
				trigger.AddComponent<SphereCollider> ().isTrigger = true;
				trigger.AddComponent<EnemyTrigger> ();
			}
		});
	}

	// A thing the ball passes through (trigger)
	static GameObject Hazard (GameObject go, string tag)
	{
		if (null != tag)
			go.tag = tag;
		go.AddComponent<MeshRenderer> ();
		go.AddComponent<SphereCollider> ().isTrigger = true;
		return go;
	}

	// A centipede node (role 1: a head, with the "Mouth" that catches the ball); tagged for Ball's collision
	// switches, with a mesh collider
	public static GameObject Centipede (string path, int role, bool register, bool singleShot = false)
	{
		return Build.Prefab (path, go => {
			go.tag = "EnemyCentipede";
			EnemyBase enemyBase = go.AddComponent<EnemyBase> ();
			enemyBase.vectorName = 1 == role ? "Gengon" : "Octa";
			enemyBase.vectorColor = Color.red;
			go.AddComponent<MeshCollider> ();
			EnemyColorShift shift = go.AddComponent<EnemyColorShift> ();
			shift.colorShiftArray = new Color[] { Color.red, new Color (1, 0.6f, 0), new Color (1, 0, 0.6f) };
			shift.colorShiftSpeed = 1;
			EnemyTrickCentipede node = go.AddComponent<EnemyTrickCentipede> ();
			node.role = role;
			node.enemyColorShift = shift;
			node.fireballPrefab = Bullet;
			node.sndRicochet = Build.Sound ("simple_enemy_ricochet");
			node.sndDetonate = Build.Sound ("centipede_destroy");
			node.sndFire = Build.Sound ("centipede_fire");
			node.isSingleShotCentipede = singleShot;
			if (1 == role) {
				GameObject mouth = Build.Obj ("Mouth", go.transform, new Vector3 (0, 4, 0));
				mouth.AddComponent<SphereCollider> ().isTrigger = true;
				mouth.AddComponent<EnemyTrickCentipedeMouth> ().sndShriek = Build.Sound ("centipede_shriek");
			}
		}, register);
	}
}
