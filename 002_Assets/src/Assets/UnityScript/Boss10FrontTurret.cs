/*
 * Launches a simple enemy from this turret on a repeating timer. A launch happens only while the
 * boss core is Idle and fewer than 14 objects are tagged Enemy. Each spawn is tied to the player
 * and the ball manager, tinted orange, and thrown with a random force and spin.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Boss10FrontTurret : MonoBehaviour
{
	public float initialDelay;

	public float delay;

	public Boss10Core boss10Core;

	public GameObject spawnPrefab;

	private Player playerScript;

	public void Start()
	{
		playerScript = Player.Get();
		InvokeRepeating("SpawnEnemyTimeElapsed", initialDelay, delay);
	}

	public void SpawnEnemyTimeElapsed()
	{
		if (boss10Core.mode == Boss10Mode.Idle && GameObject.FindGameObjectsWithTag("Enemy").Length < 14)
		{
			GameObject spawned = (GameObject)UnityEngine.Object.Instantiate(spawnPrefab, transform.position, Quaternion.identity);
			EnemySimple enemySimple = (EnemySimple)spawned.AddComponent("EnemySimple");
			enemySimple.playerScript = playerScript;
			enemySimple.ballManager = BallManager.Get();
			EnemyBase enemyBase = (EnemyBase)spawned.GetComponent("EnemyBase");
			enemyBase.ChangeColor(new Color(1f, 0.8f, 0f, 1f));
			// The force has x in [1100, 5100) and y in [500, 2000). The signs are flipped below,
			// so a turret at positive x or y throws toward the centre.
			UnityEngine.Vector3 force = new UnityEngine.Vector3(1100f + UnityEngine.Random.value * 4000f, 500f + UnityEngine.Random.value * 1500f, 0f);
			if (transform.position.x > 0f)
			{
				force.x = -force.x;
			}
			if (transform.position.y > 0f)
			{
				force.y = -force.y;
			}
			spawned.rigidbody.AddForceAtPosition(force, spawned.transform.position);
			spawned.rigidbody.AddRelativeTorque(new UnityEngine.Vector3(100f + UnityEngine.Random.value * 1500f, 100f + UnityEngine.Random.value * 1500f, 100f + UnityEngine.Random.value * 1500f));
		}
	}
}
