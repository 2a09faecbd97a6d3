/*
 * Keeps a particle trail on the first ball in play and sprays particles away from the boss core.
 * The spray thins as the ball moves farther from the core, and it stops when no ball exists.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Boss1BallTrail : MonoBehaviour
{
	public ParticleEmitter emitter;

	private Player player;

	private Transform core;

	public void Start()
	{
		GameObject found = GameObject.Find("Player");
		player = (Player)found.GetComponent("Player");
		found = GameObject.Find("Boss1Core");
		core = found.transform;
	}

	public void Update()
	{
		if (player.ballsInPlay.Length == 0)
		{
			emitter.emit = false;
		}
		else if (player.ballsInPlay[0] == null)
		{
			emitter.emit = false;
		}
		else
		{
			// The offset is measured before the trail moves onto the ball, so it uses last frame's
			// position.
			UnityEngine.Vector3 offset = transform.position - core.transform.position;
			float distance = UnityEngine.Vector3.Magnitude(offset);
			float emission = 80f;
			// The rate is 80 within 20 units, then drops by 2 per extra unit. At distance 35 the
			// rate is 50, and from 60 on it is 0.
			if (distance > 20f)
			{
				emission = 80f - (distance - 20f) * 2f;
				if (emission < 0f)
				{
					emission = 0f;
				}
			}
			transform.position = player.ballsInPlay[0].transform.position;
			// Particles fly away from the core at 60 units/s, with sideways jitter scaled to their
			// vertical speed.
			emitter.worldVelocity = UnityEngine.Vector3.Normalize(offset) * 60f;
			emitter.rndVelocity = new UnityEngine.Vector3(emitter.worldVelocity.y * 0.3f, 0f, 0f);
			emitter.minEmission = emitter.maxEmission = emission;
			emitter.emit = true;
		}
	}
}
