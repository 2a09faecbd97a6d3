using UnityEngine;
using Xunit;

public class Bosses7To10Tests
{
	// The boss run started at a boss through the Warp menu (offered once a boss run was beaten), the boss in
	static Session Warp (int level)
	{
		new Session ();
		PlayerPrefs.SetInt ("BossRunBestTime", 9000);
		return new Session (keepSettings: true).Do ("click Warp", "click Alpha Boss Run", "click Level " + level, "wait 6");
	}

	// Hits the named objects in turn until the boss is gone
	static void Fight (Session session, string boss, params string[] targets)
	{
		// At most 80 rounds, cycling through the targets by i % length; the assert below fails the
		// test if the cap is reached.
		for (int i = 0; i < 80 && null != GameObject.Find (boss); i++)
			session.Do ("hit " + targets [i % targets.Length], "wait 0.4");
		Assert.Null (GameObject.Find (boss));
		session.Do ("wait 2");
		// The portal is checked after two seconds, not at once.
		Assert.NotNull (GameObject.Find ("Portal"));
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void Boss7TheClockTakesTheBallWhenItRunsOutAndEachDetonationAddsTime ()
	{
		Session session = Warp (7).Do ("hit EnemyCube");
		// The count is taken before the clock runs out, so the loss can be seen.
		int balls = Player.Get ().GetAvailableBallCount ();
		session.Do ("wait 16");
		Assert.Contains ("ball_destroy", session.Printed);
		Assert.True (Player.Get ().GetAvailableBallCount () < balls);

		Fight (session, "boss7core", "EnemyCube", "EnemyPyramid", "EnemyOcta");
		Assert.Contains ("Sec: 17", session.Printed);
	}

	[Fact]
	public void Boss8BricksShrinkAwayFromAHighBallAndTwentyBrickHitsBeatIt ()
	{
		Session session = Warp (8).Do ("hit FrameTop", "wait 1", "hit Boss8Obj");
		Assert.Contains ("simple_enemy_ricochet", session.Printed);
		Assert.Equal (20, GameObject.FindGameObjectsWithTag ("Enemy").Length);

		session.Do ("hit Bumper", "wait 1");
		Fight (session, "Boss8Core", "Boss8Obj");
	}

	[Fact]
	public void Boss9SendsBallCatchersAndAMultiballWhoseLossCostsNoBall ()
	{
		Session session = Warp (9).Do ("wait 3");
		Assert.Equal ("Ball", GameObject.Find ("Multiball").tag);
		int balls = Player.Get ().GetAvailableBallCount ();
		session.Do ("enter BallEnemyCatch", "wait 1");
		// Losing the multiball leaves the count unchanged.
		Assert.Equal (balls, Player.Get ().GetAvailableBallCount ());
		Assert.Equal ("Multiball", Commands.FindBall ().name);

		// Catchers come while a ball named "Ball" is in play: the multiball is lost too, and the next ball fights
		session.Do ("enter BallEnemyCatch", "wait 3");
		Fight (session, "Boss9Core", "EnemyTrickBallCatch");
	}

	[Fact]
	public void Boss10TakesTwoForTheHullAndFifteenForThePowerSourceAndEndsTheBossRun ()
	{
		Session session = Warp (10).Do ("enter LeftTrigger");
		Boss10Core core = GameObject.Find ("Boss10Core").GetComponent<Boss10Core> ();
		Assert.Equal (Boss10Mode.DodgeBall, core.mode);
		session.Do ("wait 2.5", "hit Hull", "hit PowerSource");
		// One hull hit costs 2 and one power source hit costs 15 of 100, so 100 - 2 - 15 = 83.
		Assert.Equal (83, core.hitpoints.GetHitpoints ());
		Assert.Equal (83, LevelDirector.Get ().levelContentDirector.BossHealth);

		Fight (session, "Boss10Core", "PowerSource");
		session.Do ("wait 2", "enter Nexus", "wait 5");
		Assert.Equal ("WinBossRun", Application.loadedLevelName);
		// A run warped into is free play: its win keeps no best time
		Assert.Equal (9000, PlayerPrefs.GetInt ("BossRunBestTime"));
	}
}
