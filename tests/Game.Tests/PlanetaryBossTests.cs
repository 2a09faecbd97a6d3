using UnityEngine;
using Xunit;

// The normal game's planetary bosses (levels 5, 10, 15 and 20), reached by resuming a game saved at their level
public class PlanetaryBossTests
{
	/// <summary>
	/// Each resume takes two sessions. The first wipes the settings file and resets the game's
	/// statics. The save written next is then the only one, and the second session starts on it as
	/// after a restart.
	/// </summary>
	static Session Resume (int level)
	{
		new Session ();
		PlayerPrefs.SetInt ("SaveGameValid", 1);
		PlayerPrefs.SetInt ("SaveGameLevelID", level);
		PlayerPrefs.SetInt ("SaveGameBallsRemaining", 3);
		PlayerPrefs.SetInt ("SaveGameDifficulty", 1);
		return new Session (keepSettings: true).Do ("click Resume", "wait 8");
	}

	static int Count (string tag)
	{
		return GameObject.FindGameObjectsWithTag (tag).Length;
	}

	static int BossHealth ()
	{
		return LevelContentDirector.Get ().BossHealth;
	}

	[Fact]
	public void TheCentipedeGrowsFollowsItsHeadSpitsTheBallAndSplitsUntilItIsGone ()
	{
		// The centipede starts with 11 segments tagged EnemyCentipede.
		Session session = Resume (5);
		Assert.Equal (11, Count ("EnemyCentipede"));
		Transform head = GameObject.Find ("EnemyTrickCentipedeHead").transform;
		Transform second = head.GetComponent<EnemyTrickCentipede> ().childNode.transform;
		Vector3 headWas = head.position;
		session.Do ("wait 0.2");
		// After 0.2 s the segment behind the head stands within 2 units of where the head was, so
		// it trails the head.
		Assert.True (Vector3.Distance (headWas, second.position) < 2);

		// The mouth holds the ball, then spits it down
		session.Do ("enter Mouth", "wait 1");
		Assert.Equal (head.Find ("Mouth").position, Commands.FindBall ().transform.position);
		session.Do ("wait 1.5");
		Assert.True (Commands.FindBall ().rigidbody.velocity.y < 0);

		// A hit on the segment behind the head takes the head (too short alone) and a tail segment;
		// the rest goes on under a new head
		session.Do ("wait 1", "hit EnemyTrickCentipede");
		// The head has been destroyed. Unity's overloaded == reports a destroyed object as null,
		// but Assert.Null would still see the live reference.
		Assert.True (null == head);
		Assert.NotNull (GameObject.Find ("EnemyTrickCentipedeHead"));
		// The hit takes the head and one tail segment: 11 - 2 = 9.
		Assert.Equal (9, Count ("EnemyCentipede"));
		// The loop is capped at 10 hits so a split that never empties cannot loop forever.
		for (int i = 0; i < 10 && Count ("EnemyCentipede") > 0; i++)
			session.Do ("hit EnemyTrickCentipede");
		session.Do ("wait 1.5");
		Assert.Equal (0, BossHealth ());
		Assert.NotNull (GameObject.Find ("Portal"));
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void TheStarIslandBringsItsRingsAndDetonatesOnTheTenthHitOnItsArms ()
	{
		Session session = Resume (10);
		// The count adds up all three groups of island enemies: 6 + 10 + 12 = 28.
		Assert.Equal (6 + 10 + 12, Object.FindObjectsOfType (typeof(EnemyTrickIslandEnemy)).Length);
		for (int i = 0; i < 9; i++)
			session.Do ("hit StarArm");
		// Nine arm hits bring the health down to 1, so only the tenth detonates the island.
		Assert.Equal (1, BossHealth ());

		session.Do ("hit StarArm", "wait 1.5");
		Assert.Null (GameObject.Find ("EnemyTrickStarIsland"));
		Assert.Equal (0, BossHealth ());
		Assert.Contains ("boss_destroy", session.Printed);
		Assert.NotNull (GameObject.Find ("Portal"));
		Assert.Empty (Host.Errors);
	}

	// Waits until the bullet to reach the head next (the host's contact: the first one found) is the turret's
	static void NextBulletFrom (Session session, int turret)
	{
		// This gives up after 40 waits of 0.1 s, about 4 s of game time.
		for (int i = 0; i < 40 && turret != Commands.FindNamed ("EnemyTurretBullet").GetComponent<EnemyTurretBullet> ().turretID; i++)
			session.Do ("wait 0.1");
	}

	[Fact]
	public void TheTurretBossHeadFallsOnlyToABulletFromEachTurret ()
	{
		Session session = Resume (15);
		Transform turret = GameObject.Find ("Turret1").transform;
		Vector3 angle = turret.localEulerAngles;
		session.Do ("hit TurretBarrel1", "wait 1", "hit BossHead");
		// One barrel hit turns the turret by 90 degrees, checked to one decimal place.
		Assert.Equal (angle.z + 90, turret.localEulerAngles.z, 1);
		// The ball on the head does not count: two turrets still owe a bullet each.
		Assert.Equal (2, BossHealth ());

		// Two bullets from turret 0 leave it one short; one from turret 1 ends it
		for (int i = 0; i < 2; i++) {
			NextBulletFrom (session, 0);
			session.Do ("hit BossHead with EnemyTurretBullet");
			// A second bullet from the same turret leaves the health where it was.
			Assert.Equal (1, BossHealth ());
		}
		NextBulletFrom (session, 1);
		session.Do ("hit BossHead with EnemyTurretBullet", "wait 1.5");
		Assert.Null (GameObject.Find ("EnemyTurretBoss"));
		Assert.Equal (0, BossHealth ());
		Assert.NotNull (GameObject.Find ("Portal"));
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void TheFinalBossFallsToEightBallsInItsMouthAndTheWinSceneFollows ()
	{
		// The single-shot centipede: only its lit node takes the hit, the head for the first 2 of every 11 seconds
		Session session = Resume (20).Do ("wait " + (11.5f - Time.time % 11));
		// This hit comes 2.5 s into the cycle, past the head's 2 s, so no segment is lost.
		session.Do ("wait 2", "hit EnemyTrickCentipedeHead");
		Assert.Equal (11, Count ("EnemyCentipede"));
		// This hit comes 11.5 s later, 0.5 s into the next cycle, while the head is lit, and one
		// hit clears all 11 segments.
		session.Do ("wait 9", "hit EnemyTrickCentipedeHead");
		Assert.Equal (0, Count ("EnemyCentipede"));

		// With the ball back down at the flippers the final boss comes, shows itself and starts shooting
		session.Do ("hit LeftFlipper", "wait 8");
		Assert.NotNull (GameObject.Find ("EnemyTrickFinalBlackHole"));
		Assert.NotNull (Commands.FindNamed ("EnemyTurretBullet"));
		for (int i = 0; i < 10; i++)
			session.Do ("hit BossFlailingArm", "hit BossShootingArm");
		Assert.Null (GameObject.Find ("BossFlailingArm"));
		Assert.Null (GameObject.Find ("BossShootingArm"));
		for (int i = 0; i < 8; i++)
			session.Do ("enter EnemyFinalBossMouth");
		Assert.Equal (0, BossHealth ());

		// The win sequence blows the boss and its black hole away and opens the portal, the way to the win scene
		session.Do ("wait 6.5");
		Assert.Null (GameObject.Find ("EnemyFinalBossMain"));
		Assert.Null (GameObject.Find ("EnemyTrickFinalBlackHole"));
		Assert.True (AchievementDirector.HasAchievement ("Hyperspace Hero"));
		session.Do ("enter Nexus", "wait 1");
		Assert.Equal ("WinGame", Application.loadedLevelName);
		Assert.Empty (Host.Errors);
	}
}
