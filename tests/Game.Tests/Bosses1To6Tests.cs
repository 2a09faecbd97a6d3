using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Bosses 1, 2, 4, 5 and 6 of the boss run, each fought with the ball's contacts until the portal opens
public class Bosses1To6Tests
{
	// The boss run started at a level from the Warp menu (offered once a boss run was beaten)
	static Session Warp (int level)
	{
		// A plain session comes first, so the best time set below sits on top of it and is carried
		// into the session that keeps settings.
		new Session ();
		// Any best time offers Warp; in hundredths, 9000 reads as 1:30.
		PlayerPrefs.SetInt ("BossRunBestTime", 9000);
		return new Session (keepSettings: true).Do ("click Warp", "click Alpha Boss Run", "click Level " + level, "wait 8");
	}

	static Session Repeat (Session session, int times, params string[] lines)
	{
		// The times count is only a cap: the loop stops as soon as a Portal exists, so no hits are
		// sent after the boss falls.
		for (int i = 0; i < times && null == GameObject.Find ("Portal"); i++)
			session.Do (lines);
		return session.Do ("wait 2");
	}

	static int Count (System.Type type)
	{
		return Object.FindObjectsOfType (type).Length;
	}

	// The shots the ships fire in ten seconds
	static int Fired (Session session)
	{
		// Only the text printed during this ten-second wait is counted, not earlier shots.
		int mark = session.Printed.Length;
		return Regex.Matches (session.Do ("wait 10").Printed.Substring (mark), "enemy_fire").Count;
	}

	// The portal opened (its nexus may since have pulled the ball in to the next level)
	static void AssertDefeated (Session session)
	{
		Assert.Contains ("portal_open", session.Printed);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void Boss1TakesEightHitsInItsCoreAndItsRingsFlyOutAndFade ()
	{
		Session session = new Session ().Do ("click Alpha Boss Run", "click Play", "wait 6");
		Assert.Equal (24, Count (typeof(Boss1Obj)));

		Repeat (session, 8, "hit Boss1Core");
		// The rings and their trails must both be gone, so the two counts are added.
		Assert.Equal (0, Count (typeof(Boss1Obj)) + Count (typeof(Boss1BallTrail)));
		AssertDefeated (session);
	}

	[Fact]
	public void Boss2GoesWhenAllSixteenShipsAreShotDownWingsOrHull ()
	{
		Session session = Warp (2).Do ("wait 4", "hit Wings");
		// One ship of the sixteen is already down after the Wings hit, leaving 15.
		Assert.Equal (15, Count (typeof(Boss2Obj)));

		// The ships fire no faster after their swoops
		int first = Fired (session);
		session.Do ("wait 60");
		// Twice the first count allows for noise; a real speed-up after the swoops would pass it.
		Assert.True (Fired (session) < 2 * first);

		// One hit for each of the 15 ships left, then extra time for the portal message.
		Repeat (session, 15, "hit Boss2Obj").Do ("wait 2");
		AssertDefeated (session);
	}

	[Fact]
	public void Boss4AsteroidsSplitInTwoUntilNoneIsLeft ()
	{
		Session session = Warp (4).Do ("wait 4", "hit Boss4Obj");
		Assert.Equal (6, Count (typeof(Boss4Obj)));

		Repeat (session, 30, "hit Boss4Obj", "wait 3");
		AssertDefeated (session);
	}

	[Fact]
	public void Boss5IsBeatenByScoringAThousandOnEnemiesBeforeItsEnemyBall ()
	{
		Session session = Warp (5);
		Assert.True (((Ball)GameObject.Find ("EnemyBall").GetComponent ("Ball")).isEnemyBall);

		Repeat (session, 20, "hit EnemyCube", "hit EnemyPyramid", "hit EnemyOcta", "wait 1");
		Assert.Contains ("Title: Race to 1000", session.Printed);
		Assert.Contains ("Stats: You: ", session.Printed);
		Assert.Null (GameObject.Find ("EnemyBall"));
		AssertDefeated (session);
	}

	[Fact]
	public void Boss6ShellGlancesTheBallOffAndItsCoreTakesFiveHits ()
	{
		Session session = Warp (6).Do ("hit Shell");
		Assert.Contains ("sounds: ball_hit_flipper, simple_enemy_ricochet", session.Printed);
		// The Shell hit only glances the ball off, so health stays at its full 5.
		Assert.Equal (5, LevelDirector.Get ().levelContentDirector.BossHealth);

		session.Do ("enter Core");
		Assert.Equal (4, LevelDirector.Get ().levelContentDirector.BossHealth);
		// Four more core entries after the first make the five hits.
		Repeat (session, 4, "enter Core");
		AssertDefeated (session);
	}
}
