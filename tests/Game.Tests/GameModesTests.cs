using System.Linq;
using UnityEngine;
using Xunit;

public class GameModesTests
{
	static bool Drawn (string text)
	{
		// Matches the first line of a control's text only; controls with no text are skipped.
		return Host.Controls.Any (c => null != c.Text && c.Text.Split ('\n') [0] == text);
	}

	static string Text (string path)
	{
		return GameObject.Find (path).GetComponent<TextMesh> ().text;
	}

	// The ball in the lane is fired
	static Session Launch (Session session)
	{
		return session.Do ("hold Launch Ball", "wait 1", "release Launch Ball", "wait 1");
	}

	// The ball hits the turn-th enemy in play (some take more than a hit), or the turn waits for one
	static void HitAnEnemy (Session session, int turn)
	{
		GameObject[] enemies = GameObject.FindGameObjectsWithTag ("Enemy");
		// turn % length cycles through the enemies in play; with none in play the turn is only a
		// wait.
		session.Do (enemies.Length > 0 ? "hit " + enemies [turn % enemies.Length].name : "wait 0.5");
	}

	// The ball hits the enemies in play, one a turn, until the portal opens; then it goes through the portal's nexus
	static void ClearLevel (Session session)
	{
		// At most 40 turns; the portal is entered whether or not it opened, and the caller's
		// asserts catch a failure.
		for (int i = 0; i < 40 && null == GameObject.Find ("Portal"); i++)
			HitAnEnemy (session, i);
		EnterPortal (session);
	}

	// No walls stop the ball here: it is held still at the nexus, which pulls it in
	static void EnterPortal (Session session)
	{
		// Waits up to 50 × 0.2 = 10 seconds for the nexus to appear.
		for (int i = 0; i < 50 && null == GameObject.Find ("Nexus"); i++)
			session.Do ("wait 0.2");
		Commands.FindBall ().rigidbody.velocity = Vector3.zero;
		session.Do ("enter Nexus", "wait 1");
	}

	[Fact]
	public void TheDifficultyChosenInTheMenuChangesTheKillTargetAndHardBringsTrickEnemies ()
	{
		Session session = new Session ().Do ("click Easy", "click Play", "wait 2");

		// Easy is stored as 0.
		Assert.Equal (0, PlayerPrefs.GetInt ("Difficulty"));
		Assert.Equal (MenuItemGameDifficulty.Easy, ConfigurationDirector.GetCurrentDifficulty ());
		// Level 1 asks for 10 kills, four fifths of them on Easy
		Assert.Equal (8, LevelContentDirector.Get ().killsToAdvance);

		session.Do ("click Menu", "click Quit", "wait 1", "click Hard", "click Play", "wait 2");
		Assert.Equal (MenuItemGameDifficulty.Hard, ConfigurationDirector.GetCurrentDifficulty ());
		Assert.Equal (10, LevelContentDirector.Get ().killsToAdvance);
		// One spawn in five on Hard is a trick shooter or spinner
		Launch (session);
		// Up to 200 rounds; only cubes are hit, and the loop stops at the first trick shooter or
		// spinner.
		for (int i = 0; i < 200 && null == GameObject.Find ("EnemyTrickShooter") && null == GameObject.Find ("EnemyTrickSpinner"); i++) {
			GameObject enemy = GameObject.FindGameObjectsWithTag ("Enemy").FirstOrDefault (e => e.name.StartsWith ("EnemyCube"));
			session.Do (null != enemy ? "hit " + enemy.name : "wait 0.5");
		}
		Assert.True (null != GameObject.Find ("EnemyTrickShooter") || null != GameObject.Find ("EnemyTrickSpinner"));
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void ANormalGameIsSavedAtEachLevelAndResumedAfterTheProgramStartsAgain ()
	{
		Session session = Launch (new Session ().Do ("click Play", "wait 2"));
		session.Do ("enter B", "enter HazardSwitch1");
		// Seven loops: the fifth shows the sphere. Taking it restarts the count, so the two loops
		// after it leave LoopCount at 2.
		for (int i = 0; i < 7; i++)
			session.Do ("hit LeftFlipper", "enter LeftLoop", "wait 0.5");
		// The fifth loop shows the enhancement sphere; taking it raises the enhancement level and starts the loops again
		session.Do ("enter Enhancement", "wait 1", "hit LeftFlipper", "enter LeftLoop", "wait 0.5", "hit LeftFlipper", "enter LeftLoop");
		ClearLevel (session);
		Assert.Equal (2, LevelDirector.Get ().currentLevel);
		// The flying ball may knock down more switches than the one it was put on
		int score = Player.Get ().GetScore (), switches = HazardDirector.Get ().SwitchesMask;
		// Bit 0 is the first switch; other bits may also be set, so only that bit is checked.
		Assert.Equal (1, switches & 1);
		Assert.True (SaveGameDirector.IsSavedGameValid ());

		session.Do ("click Menu", "click Quit", "wait 1");
		Assert.True (Drawn ("Resume"));
		session = new Session (keepSettings: true).Do ("click Resume", "wait 2");

		Assert.Equal ("2", Text ("HUD/LevelNumber"));
		Assert.Equal (score, Player.Get ().GetScore ());
		// The B, the first hazard switch, two loops and the first enhancement
		Assert.Equal (1, Player.Get ().GetBonusMask ());
		Assert.Equal (switches, HazardDirector.Get ().SwitchesMask);
		Assert.Equal (2, BallBoosterManager.Get ().LoopCount);
		Assert.Equal (1, EnhancementManager.Get ().EnhancementLevel);
		Assert.Equal ("3", Text ("HUD/BallsRemaining/BallCount"));

		// Game over forgets it
		for (int i = 0; i < 4; i++)
			session.Do ("enter BallEnemyCatch", "wait 2");
		session.Do ("wait 5");
		Assert.True (LevelDirector.Get ().isGameOver);
		Assert.False (SaveGameDirector.IsSavedGameValid ());
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void EnduranceHidesTheLevelPartsAndKeepsItsHighScoreAndKillRecord ()
	{
		Session session = Launch (new Session ().Do ("click Endurance", "click Play", "wait 2"));

		Assert.Contains ("GameBulletin: Endurance / Mode", session.Printed);
		Assert.Null (GameObject.Find ("Enhancement"));
		foreach (string part in new[] { "LColon", "LevelNumber", "BallsRemaining/BallCount", "BallsRemaining/BallCountIcon", "PowerProgress/Bar", "LoopProgress/Bar", "LevelProgress/Bar" })
			Assert.False (GameObject.Find ("HUD/" + part).renderer.enabled, part);

		// Up to 40 turns, or until five kills.
		for (int i = 0; i < 40 && LevelDirector.Get ().GetEnemiesDestroyed () < 5; i++)
			HitAnEnemy (session, i);
		Assert.True (Player.Get ().GetScore () > 0);
		Assert.Equal (Player.Get ().GetScore (), PlayerPrefs.GetInt ("EnduranceHighScore"));
		Assert.True (LevelDirector.Get ().GetEnemiesDestroyed () >= 5);
		Assert.Equal (LevelDirector.Get ().GetEnemiesDestroyed (), PlayerPrefs.GetInt ("EnduranceKillRecord"));
		// The Normal game's high score is left untouched.
		Assert.Equal (0, PlayerPrefs.GetInt ("HighScore"));
		// The fifth loop would show the enhancement sphere, which Endurance has none of
		for (int i = 0; i < 5; i++)
			session.Do ("hit LeftFlipper", "enter LeftLoop", "wait 0.2");
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void TheBossRunIsTimedFromTheFirstLaunchAndAnUnwarpedWinKeepsItsBestTime ()
	{
		new Session ();
		// A best time of 1:30.50 from an earlier run, kept in hundredths
		PlayerPrefs.SetInt ("BossRunBestTime", 9050);
		Session session = new Session (keepSettings: true).Do ("click Alpha Boss Run", "click Play", "wait 3");

		Assert.Equal ("BossRunBestTime", Player.GetHighScorePrefName ());
		Assert.Contains ("GameBulletin: Boss 1", session.Printed);
		// The HUD shows minutes and seconds: 9050 / 6000 = 1 and 9050 / 100 % 60 = 30, so 1:30.
		Assert.Equal ("1:30", Text ("HUD/HighScore"));
		Assert.Equal ("0:00", Text ("HUD/Score"));
		// The lane's curved top (no walls here) sends the ball out to the left
		Launch (session);
		Commands.FindBall ().rigidbody.velocity = new Vector3 (-50, 0, 0);
		// The clock reads 3 or 4 after this 4-second wait, so the time in the menu and the launch
		// is not counted.
		session.Do ("exit BallReleaseLock", "wait 4");
		// The clock is shown once a second
		Assert.Contains (Text ("HUD/Score"), new[] { "0:03", "0:04" });

		// The Bravo Boss Run, opened by that time, starts at boss 6; played from its start, unwarped, its win keeps its time
		Launch (session.Do ("click Menu", "click Quit", "wait 1", "click Bravo Boss Run", "click Play", "wait 8"));
		session.Do ("exit BallReleaseLock left");
		// Taken just after the ball leaves the lock, which is where the run's clock starts.
		float start = Time.time;
		// One target set for each boss from 6 to 10, in order.
		foreach (string[] targets in new[] { new[] { "Core" }, new[] { "EnemyCube", "EnemyPyramid", "EnemyOcta" }, new[] { "Boss8Obj" }, new[] { "EnemyTrickBallCatch" }, new[] { "PowerSource" } }) {
			for (int i = 0; i < 80 && null == GameObject.Find ("Portal"); i++)
				session.Do ("hit " + targets [i % targets.Length], "wait 0.4");
			EnterPortal (session);
		}
		Assert.Equal ("WinBossRun", Application.loadedLevelName);
		Assert.Contains ("WinGameSong", session.Printed);
		// In hundredths; the last boss's nexus took the ball in the last second
		int best = PlayerPrefs.GetInt ("BossRunBravoBestTime");
		// The saved time lies between one second less than the elapsed time and the elapsed time,
		// both in hundredths.
		Assert.InRange (best, (int)((Time.time - start - 1) * 100), (int)((Time.time - start) * 100));
		// The Bravo win leaves the Alpha best time as it was.
		Assert.Equal (9050, PlayerPrefs.GetInt ("BossRunBestTime"));
		// The next Bravo run shows it as the best
		session.Do ("click Exit", "wait 1", "click Bravo Boss Run", "click Play", "wait 1");
		// For example, 8123 hundredths is 8123 / 6000 = 1 minute and 8123 / 100 % 60 = 21 seconds,
		// so 1:21.
		Assert.Equal (best / 6000 + ":" + (best / 100 % 60).ToString ("00"), Text ("HUD/HighScore"));
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void ClearingTheHalfWayLevelOnEasyWinsAndTheEndOfTheNarrativeReturnsToTheMenu ()
	{
		new Session ();
		// A game saved on Easy at the start of its last level, the half way point
		foreach (string[] pref in new[] { new[] { "Valid", "1" }, new[] { "LevelID", "10" }, new[] { "Difficulty", "0" }, new[] { "BallsRemaining", "3" } })
			PlayerPrefs.SetInt ("SaveGame" + pref [0], int.Parse (pref [1]));
		Session session = new Session (keepSettings: true).Do ("click Resume", "wait 8");
		Assert.Equal ("10", Text ("HUD/LevelNumber"));

		// The star island falls to ten hits on its arms
		Launch (session);
		for (int i = 0; i < 10; i++)
			session.Do ("hit StarArm");
		session.Do ("wait 1.5");
		EnterPortal (session);
		Assert.Equal ("WinGameEasyMode", Application.loadedLevelName);
		Assert.Contains ("Narrative: Good work!", session.Printed);
		Assert.Contains ("WinGameSong", session.Printed);

		// The narrative scrolls out of sight: the save is gone and the main menu sends the scores
		int submit = 0;
		// The pref is read as each level loads, so after the wait it holds the value seen at the
		// last load.
		System.Action<string> loaded = name => submit = PlayerPrefs.GetInt ("MainMenuSubmitScores");
		Host.LevelLoaded += loaded;
		session.Do ("wait 41");
		// Unsubscribed so the handler does not run in later tests.
		Host.LevelLoaded -= loaded;
		Assert.Equal ("Main", Application.loadedLevelName);
		Assert.Equal (1, submit);
		Assert.False (Drawn ("Resume"));
		Assert.Empty (Host.Errors);
	}
}
