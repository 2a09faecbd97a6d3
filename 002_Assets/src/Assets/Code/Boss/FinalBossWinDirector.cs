/*
 * Plays the final boss's death. Start records the camera's resting position. StartWinSequence
 * strips the boss's attack components, recolours it red, removes black holes and halts the balls,
 * and Update then runs a timeline from the elapsed time. For three seconds the camera shakes ever
 * harder; on the first frame past three seconds the boss explodes and the background turns white.
 * The shake then fades until four seconds, after which the camera is restored, an achievement is
 * unlocked and the exit portal opens, once.
 */
using UnityEngine;

[System.Serializable]
public class FinalBossWinDirector : MonoBehaviour
{
	public AudioClip sndFinalExplosion;
	bool winInProgress;
	bool hasBossExploded;
	bool hasSpawnedPortal;
	Vector3 originalCamPosition;
	float quakeAmplitude;
	float maxQuakeAmplitude = 10;
	float totalTimeElapsed;
	Player playerScript;

	public virtual void Start ()
	{
		GameObject playerObj = GameObject.Find("Player");
		playerScript = (Player)playerObj.GetComponent("Player");
		// Shake offsets are applied to this saved position, so Start must run before the win
		// sequence begins.
		originalCamPosition = Camera.main.transform.position;
	}

	public virtual void StartWinSequence ()
	{
		winInProgress = true;

		GameObject finalBossObj = GameObject.Find("EnemyFinalBossMain");
		FreezeFinalBoss(finalBossObj.transform);

		GameObject[] blackHoles = GameObject.FindGameObjectsWithTag("BlackHole");
		foreach(GameObject blackHole in blackHoles)
		{
			Destroy(blackHole.gameObject);
		}

		GameObject[] balls = GameObject.FindGameObjectsWithTag("Ball");
		foreach (GameObject ball in balls)
		{
			ball.rigidbody.useGravity = false;
			ball.rigidbody.velocity = new Vector3(0,0,0);
		}
	}

	void FreezeFinalBoss(Transform t)
	{
		// Recurses into the children before handling the node itself, so the whole hierarchy is
		// frozen.
		foreach(Transform child in t)
		{
			FreezeFinalBoss(child);
		}

		if (null != t.GetComponent("EnemyTrickFinalCentipedeFlail"))
		{
			Destroy(t.GetComponent("EnemyTrickFinalCentipedeFlail"));
		}

		if (null != t.GetComponent("EnemyTrickFinalCentipedeBallCollider"))
		{
			Destroy(t.GetComponent("EnemyTrickFinalCentipedeBallCollider"));
		}

		if (null != t.GetComponent("EnemyTrickFinalCentipedeShooter"))
		{
			Destroy(t.GetComponent("EnemyTrickFinalCentipedeShooter"));
		}

		EnemyBase baseComp = (EnemyBase)t.GetComponent("EnemyBase");
		if (null != baseComp)
		{
			baseComp.ChangeColor(new Color(1,0,0,1));
		}
	}
	
	void DestroyFinalBoss(Transform t)
	{
		// Nodes with EnemyBase explode and go through DestroyEnemy; any other node is destroyed
		// directly.
		foreach(Transform child in t)
		{
			DestroyFinalBoss(child);
		}

		EnemyBase baseComp = (EnemyBase)t.GetComponent("EnemyBase");
		if (null != baseComp)
		{
			ExplosionDirector.Create(ExplosionType.POLY_EXPLOSION_THIN, t.position, new Color(1,1,1,1));
			baseComp.DestroyEnemy();
			Destroy(GameObject.Find("EnemyTrickFinalBlackHole"));
		}
		else
		{
			Destroy(t.gameObject);
		}
	}

	public virtual void Update ()
	{
		if (winInProgress)
		{
			totalTimeElapsed += Time.deltaTime;
			if (totalTimeElapsed < 3)
			{
				// Amplitude ramps from 0 to 10 over three seconds; at 1.5 s it is 5, giving x and
				// y offsets in -2.5..2.5.
				quakeAmplitude = Mathf.Lerp(0, maxQuakeAmplitude, totalTimeElapsed/3);
				Camera.main.transform.position = originalCamPosition + new Vector3((-quakeAmplitude/2 + quakeAmplitude*Random.value), (-quakeAmplitude/2 + quakeAmplitude*Random.value), 0);
			}
			else if (!hasBossExploded)
			{
				SFXDirector.Play(sndFinalExplosion, new Vector3(0,0,0), 1);
				GameObject finalBossObj = GameObject.Find("EnemyFinalBossMain");
				DestroyFinalBoss(finalBossObj.transform);

				GameObject backObj = GameObject.Find("Background");
				Background backgroundScript = (Background)backObj.GetComponent("Background");
				backgroundScript.SetTargetColor(new Color(1,1,1,1));
				// The flag confines the explosion to a single frame.
				hasBossExploded = true;
			}
			else if (totalTimeElapsed < 4)
			{
				// Ramps back from 10 to 0 during the fourth second, e.g. 5 at 3.5 s.
				quakeAmplitude = Mathf.Lerp(maxQuakeAmplitude, 0, (totalTimeElapsed-3));
				Camera.main.transform.position = originalCamPosition + new Vector3((-quakeAmplitude/2 + quakeAmplitude*Random.value), (-quakeAmplitude/2 + quakeAmplitude*Random.value), 0);
			}
			else if (!hasSpawnedPortal)
			{
				AchievementDirector.UnlockAchievement("Hyperspace Hero");
				// Set first so the portal opens only once while Update keeps running.
				hasSpawnedPortal = true;
				Camera.main.transform.position = originalCamPosition;
				GameObject levelDirInst = GameObject.Find("LevelDirector");
				LevelDirector levelDirector = (LevelDirector)levelDirInst.GetComponent("LevelDirector");
				levelDirector.levelContentDirector.BeginOpenPortal();
			}
		}
	}
}
