/*
 * Runs a timed boss challenge in Battle and ClassicPinball levels. EnsureBossChallenge stops enemy
 * spawning and spawns a boss with 15 hit points. It hides and records in disabledPlayfieldObjects
 * the active dynamic objects, active icons, the ContentBallBoosters decoration and this object's
 * own children, then turns the playfield red and starts a once-per-second countdown.
 * EnsureNotBossChallenge reverses all this when the countdown expires, the last ball is destroyed
 * or the boss reaches zero hit points. The inBossChallenge flag makes repeated calls to either
 * method do nothing, and the list is created in Start, which both methods rely on.
 */
using UnityEngine;
using System.Collections.Generic;

public class MiniBossChallengeDirector : MonoBehaviour 
{
	public GameBulletin gameBulletin;
	public DynamicPlayfieldObjects dynamicPlayfieldObjects;
	public BallManager ballManager;
	public Vector3 bossSpawnLocation;
	public GameObject loopBossPrefab;
	public TextMesh bonusMultiplierTextMesh;
	public TextMesh timeRemainingTextMesh;
	public Component levelDirector;
	public GameObject[] enhancementIcons;
	public float maxTimeRemaining;

	private List<GameObject> disabledPlayfieldObjects;
	private EnemyHitpoints loopBossHitpoints;
	private string oldBonusMultiplierText;
	private bool inBossChallenge;
	private LevelMode levelMode;
	private GameObject loopBoss;
	private float timeRemaining;

	public bool InMiniBossChallengeLevel
	{
		get {return (levelMode == LevelMode.Battle || LevelMode.ClassicPinball == levelMode);}
	}

	public bool InBossChallenge
	{
		get {return inBossChallenge;}
	}

	public void OnNextLevelStarting(LevelMode newLevelMode)
	{
		levelMode = newLevelMode;
	}

	public void OnBallDestroyed()
	{
		if(ballManager.BallCount == 0)
		{
			EnsureNotBossChallenge();
		}
	}

	public void OnBossHealthChanged()
	{
		// The null check covers calls made while no boss has been spawned or after one was
		// cleared.
		if(null != loopBossHitpoints && 0 >= loopBossHitpoints.GetHitpoints())
		{
			EnsureNotBossChallenge();
		}
	}

	public void EnsureBossChallenge()
	{
		if(InMiniBossChallengeLevel && !inBossChallenge)
		{
			LevelContentDirector levelContentDirector = LevelContentDirector.Get();

			inBossChallenge = true;
			GameUtils.EnableEnemySpawnDirector(false);
			GameObject.Find("LevelDirector").SendMessage("DestroyAllEnemies");
			gameBulletin.SetText("Hazard\nChallenge", 2.0f);
			loopBoss = (GameObject)Instantiate(loopBossPrefab, bossSpawnLocation, Quaternion.identity);
			loopBossHitpoints = loopBoss.GetComponent<EnemyHitpoints>();
			loopBossHitpoints.SetHitpoints(15);
			loopBoss.name = "ChallengeBoss";
			oldBonusMultiplierText = bonusMultiplierTextMesh.text;
			bonusMultiplierTextMesh.text = string.Empty;
			
			//  Disable dynamic playfield objects.
			foreach(GameObject dynObject in dynamicPlayfieldObjects.DynamicObjects)
			{
				// This object is skipped because it hosts the countdown and its renderer is
				// switched on below. Only active objects are recorded, so the restore pass
				// re-enables just what was visible.
				if(dynObject.active && dynObject != this.gameObject)
				{
					disabledPlayfieldObjects.Add(dynObject);
					GameUtils.EnablePlayfieldObjectRecurse(dynObject.transform, false);
				}
			}

			//  Disable icons.
			foreach(GameObject icon in enhancementIcons)
			{
				if(icon.active)
				{
					disabledPlayfieldObjects.Add(icon);
					GameUtils.EnablePlayfieldObjectRecurse(icon.transform, false);
				}
			}

			//  Disable decorations.
			Transform t = levelContentDirector.transform;
			foreach(Transform child in t)
			{
				if("ContentBallBoosters" == child.name)
				{
					disabledPlayfieldObjects.Add(child.gameObject); //  Stick it in the disable list so we can restore it.

					GameUtils.EnablePlayfieldObjectRecurse(child, false);
				}
			}

			//  Disable other playfield objects.
			t = this.transform;
			foreach(Transform child in t)
			{
				disabledPlayfieldObjects.Add(child.gameObject);

				GameUtils.EnablePlayfieldObjectRecurse(child, false);
			}
			
			//  Set red playfield.
			GameUtils.SetPlayfieldColor(new Color(1.0f, 0.0f, 0.0f, 1.0f));
			// Level advancement stays blocked until EnsureNotBossChallenge allows it again.
			levelContentDirector.CanAdvanceLevel = false;

			timeRemaining = maxTimeRemaining;
			timeRemainingTextMesh.text = timeRemaining.ToString() + " sec";
			this.renderer.enabled = true;

			// The first tick comes after one second, then one every second.
			InvokeRepeating("OnCountdown", 1.0f, 1.0f);
		}
	}

	public void EnsureNotBossChallenge()
	{
		if(inBossChallenge)
		{
			LevelContentDirector levelContentDirector = LevelContentDirector.Get();

			inBossChallenge = false;
			CancelInvoke("OnCountdown");
			this.renderer.enabled = false;

			//  Restore playfield color.		
			if(levelContentDirector.usePlayfieldOverrideColor)
			{
				GameUtils.SetPlayfieldColor(levelContentDirector.playfieldOverrideColor);
			}
			else
			{
				GameUtils.RestorePlayfieldColor();
			}

			bonusMultiplierTextMesh.text = oldBonusMultiplierText;

			levelContentDirector.CanAdvanceLevel = true;
			
			//  Restore dynamic playfield objects.
			foreach(GameObject dynObject in disabledPlayfieldObjects)
			{
				GameUtils.EnablePlayfieldObjectRecurse(dynObject.transform, true);
			}
			
			disabledPlayfieldObjects.Clear();

			GameUtils.EnableEnemySpawnDirector(true);

			GameObject.Find("Player").SendMessage("EnableTimedReplay", 10f);

			// A boss with hit points left means time ran out or no balls remain, so it is blown
			// up. Otherwise, including when loopBoss is null, the else branch pays the 25,000
			// bonus.
			if(null != loopBoss && 0 < loopBossHitpoints.GetHitpoints())	//  The player has lost before defeating the boss.
			{
				GameObject.Find("LevelDirector").SendMessage("DestroyAllEnemies");
				ExplosionDirector.Create(ExplosionType.BigSparks, bossSpawnLocation, new Color(0.5f, 0.5f, 1.0f, 1.0f));
				loopBoss.SendMessage("DestroyBoss");
				loopBoss = null;
				loopBossHitpoints = null;
			}
			else
			{
				GameObject.Find("Player").SendMessage("AddScoreFlat", 25000);
				gameBulletin.SetText("+25,000\nPoints", 2.0f);
			}
		}
	}

	private void OnCountdown()
	{
		// The decrement comes before the test. With maxTimeRemaining 3, the ticks show "2 sec" and
		// "1 sec", and the third tick reaches 0 and ends the challenge.
		if((timeRemaining -= 1.0f) <= 0.0f)
		{	
			CancelInvoke("OnCountdown");
			EnsureNotBossChallenge();
		}
		else
		{	
			timeRemainingTextMesh.text = timeRemaining.ToString() + " sec";
		}
	}

	private void Start()
	{
		disabledPlayfieldObjects = new List<GameObject>();
		inBossChallenge = false;
	}
}
