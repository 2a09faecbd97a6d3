/*
 * Runs the first boss's core. On start it sets its hitpoints, creates a spiral and a ball-trail
 * object, and builds rings of orbiting enemies. Every five seconds it rebuilds any ring with no
 * members left, which it detects by searching for that ring's name, built from a fresh per-spawn
 * ID. OnBossDestroying sends all ring members outward to fade, removes the helper objects and
 * plays the detonation.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Boss1Core : MonoBehaviour
{
	public EnemyBase enemyBase;

	public EnemySimple enemySimple;

	public GameObject spiralPrefab;

	public GameObject ballTrailPrefab;

	public GameObject[] ringPrefab;

	public Color[] ringColor;

	public float[] ringScale;

	public int[] ringObjectCount;

	public int ringCount = 3;

	public int nextRingID = 1;

	public float distanceInterval = 15f;

	public AudioClip sndDetonate;

	private GameObject spiral;

	private GameObject ballFollower;

	/// <summary>
	/// The current ID for each ring index. It stays 0 until that ring is first spawned.
	/// </summary>
	private int[] ringID;

	private string GetRingName(int i)
	{
		return "boss1ring" + ringID[i];
	}

	private void SpawnRings()
	{
		for (int i = 0; i < ringCount; i++)
		{
			if (GameObject.Find(GetRingName(i)) == null)
			{
				// Ring i orbits at distanceInterval × (i + 1), which is 15, 30 and 45 with the
				// defaults.
				SpawnRing(i, distanceInterval * (i + 1));
			}
		}
	}

	private void DeleteExistingRings()
	{
		Boss1Obj[] objects = (Boss1Obj[])UnityEngine.Object.FindObjectsOfType(typeof(Boss1Obj));
		for (int i = 0; i < objects.Length; i++)
		{
			objects[i].OnBoss1ObjSelfDestruct();
		}
	}

	private void SpawnRing(int ringIndex, float distance)
	{
		// A new ID on every spawn gives this ring's objects names that differ from any earlier
		// ring at the same index.
		ringID[ringIndex] = nextRingID;
		nextRingID++;
		for (int i = 0; i < ringObjectCount[ringIndex]; i++)
		{
			GameObject ringObject = (GameObject)UnityEngine.Object.Instantiate(ringPrefab[ringIndex], transform.position, Quaternion.identity);
			UnityEngine.Object.Destroy(ringObject.GetComponent(typeof(Rigidbody)));
			EnemyBase ringEnemyBase = (EnemyBase)ringObject.GetComponent("EnemyBase");
			ringEnemyBase.vectorColor = ringColor[ringIndex];
			ringEnemyBase.transform.localScale = new UnityEngine.Vector3(ringScale[ringIndex], ringScale[ringIndex], ringScale[ringIndex]);
			EnemySimpleOrbit orbit = (EnemySimpleOrbit)ringObject.AddComponent("EnemySimpleOrbit");
			orbit.centerTransform = transform;
			orbit.centerDistance = distance;
			// Members are spaced evenly around the circle. With 8 objects the phase steps by π/4.
			orbit.worldPhase = Mathf.PI * 2f * i / ringObjectCount[ringIndex];
			// Speed grows with the square of the radius and alternates direction by index. Radius
			// 15 at index 0 gives −0.09, 30 at index 1 gives 0.36, and 45 at index 2 gives −0.81.
			orbit.worldAngularVel = distance * distance * 0.0004f * ((ringIndex & 1) == 0 ? -1f : 1f);
			orbit.localAngularVel = new UnityEngine.Vector3(25f + UnityEngine.Random.value * 20f, 25f + UnityEngine.Random.value * 20f, 25f + UnityEngine.Random.value * 20f);
			// Every ring except the outermost gets an amplitude of 4.
			if (ringIndex < ringCount - 1)
			{
				orbit.ringAmplitude = 4f;
			}
			else
			{
				orbit.ringAmplitude = 0f;
			}
			// This reads nextRingID after the increment, so the frequency is 0.4 × (this ring's ID
			// + 1).
			orbit.ringFrequency = 0.4f * nextRingID;
			ringObject.AddComponent("EnemySimple");
			Boss1Obj boss1Obj = (Boss1Obj)ringObject.AddComponent("Boss1Obj");
			boss1Obj.simpleOrbit = orbit;
			boss1Obj.enemyBase = ringEnemyBase;
			ringObject.name = GetRingName(ringIndex);
		}
	}

	public void Start()
	{
		ringID = new int[ringCount];
		for (int i = 0; i < ringCount; i++)
		{
			ringID[i] = 0;
		}
		enemySimple.SetHitpoints(8f);
		spiral = (GameObject)UnityEngine.Object.Instantiate(spiralPrefab, transform.position + new UnityEngine.Vector3(0f, 0f, 4f), spiralPrefab.transform.localRotation);
		ballFollower = (GameObject)UnityEngine.Object.Instantiate(ballTrailPrefab, transform.position, Quaternion.identity);
		SpawnRings();
		InvokeRepeating("OnRingSpawnCheck", 0f, 5f);
	}

	public void OnRingSpawnCheck()
	{
		SpawnRings();
	}

	public void OnBossDestroying()
	{
		DeleteExistingRings();
		UnityEngine.Object.Destroy(spiral);
		UnityEngine.Object.Destroy(ballFollower);
		EnemyBase ownEnemyBase = (EnemyBase)gameObject.GetComponent("EnemyBase");
		ExplosionDirector.Create(ExplosionType.Large, transform.position, ownEnemyBase.vectorColor);
		SFXDirector.PlayWithRandomPitch(sndDetonate, transform.position * 0.02f, 1f);
	}

	public void Update()
	{
		// Editor-only shortcut that destroys the boss at once.
		if (Application.isEditor && Input.GetKeyDown("/"))
		{
			OnBossDestroying();
			enemyBase.DestroyEnemy();
		}
	}
}
