/*
 * Tests for the Game scene. Each test drives the game through Session command lines ("click",
 * "hit", "enter", "wait") and reads the result from the level directors, HUD text meshes, the
 * printed log and Host.Errors. Resume writes save-game prefs between two sessions, so a test can
 * begin at any level the way a player resuming a saved game would. Every test ends by asserting
 * that no errors were recorded.
 */
using UnityEngine;
using Xunit;

// The enemies and the level's progress in the Game scene: hits, the portal to the next level, trick enemies,
// hazards, the enhancement sphere and the hazard challenge
public class EnemyTests
{
	/// <summary>
	/// Fetched again on every read, so it follows whatever LevelDirector.Get returns at that
	/// moment, including after the ball has warped to a new level.
	/// </summary>
	static LevelContentDirector Content {
		get { return LevelDirector.Get ().levelContentDirector; }
	}

	/// <summary>
	/// This is the HUD text exactly as displayed, with thousands separators: a single cube kill
	/// reads "20", and the challenge boss reads "25,000".
	/// </summary>
	static string Score {
		get { return GameObject.Find ("HUD/Score").GetComponent<TextMesh> ().text; }
	}

	// A game saved at that level, resumed from the main menu
	static Session Resume (int level)
	{
		// This first session exists only so that the prefs below can be written. The second
		// session is built with keepSettings, so it finds them when Resume is clicked.
		new Session ();
		PlayerPrefs.SetInt ("SaveGameValid", 1);
		PlayerPrefs.SetInt ("SaveGameLevelID", level);
		// PlayerPrefs holds only ints here, so the difficulty enum is stored as its integer value.
		PlayerPrefs.SetInt ("SaveGameDifficulty", (int)MenuItemGameDifficulty.Medium);
		PlayerPrefs.SetInt ("SaveGameBallsRemaining", 3);
		return new Session (keepSettings: true).Do ("click Resume", "wait 2");
	}

	[Fact]
	public void ABallHitDetonatesAnEnemyFromASpawnWarpForPointsAndAKill ()
	{
		Session session = new Session ().Do ("click Play", "wait 2");
		GameObject enemy = Commands.FindNamed ("EnemyCube");
		Assert.NotNull (enemy.GetComponent<EnemySimple> ());

		session.Do ("hit EnemyCube");
		// Unity's overloaded == makes a destroyed object compare equal to null while the C#
		// reference is still set. Assert.Null would see the live reference, which is why this
		// check uses ==.
		Assert.True (null == enemy);
		Assert.Equal ("20", Score);
		Assert.Contains ("EarnedPoints: +20", session.Printed);
		Assert.Equal (1, Content.EnemiesDestroyed);
		// The progress bar counts kills, so one kill gives 1.
		Assert.Equal (1, LevelDirector.Get ().levelProgressBar.Value);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void TheKillsToAdvanceOpenThePortalWhoseNexusWarpsToTheNextLevelAndSavesTheGame ()
	{
		// Easy asks four fifths of level 1's 10 kills
		Session session = new Session ().Do ("click Easy", "click Play", "wait 2");
		// On Easy the target is 8 kills. Seven kills leave the portal shut, and the eighth kill
		// opens it.
		for (int i = 0; i < 7; i++)
			session.Do ("hit EnemyCube", "wait 1");
		Assert.Null (GameObject.Find ("Portal"));
		session.Do ("hit EnemyCube");
		Assert.NotNull (GameObject.Find ("Portal"));

		// Once open, the nexus pulls the ball in, or the ball is sent into it
		session.Do ("wait 2.5", "enter Nexus", "wait 1");
		Assert.Contains ("GameBulletin: Level 2", session.Printed);
		Assert.Equal ("2", GameObject.Find ("HUD/LevelNumber").GetComponent<TextMesh> ().text);
		Assert.Equal (15000, LevelDirector.Get ().levelProgressBar.Maximum);
		// Reaching level 2 is what writes the save, so by now the save must be valid and point at
		// level 2.
		Assert.True (SaveGameDirector.IsSavedGameValid ());
		Assert.Equal (2, SaveGameDirector.GetLevelID ());
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void TheSpaceInvaderMarchesInAndAHitScoresItAsAKill ()
	{
		// Level 9's trick enemy, among wheels, diamonds and cubes
		Session session = Resume (9);
		// Ordinary enemies are killed until the invader shows up, for at most 20 rounds. If it
		// never appears, the Find below returns null and the test fails there.
		for (int i = 0; i < 20 && null == GameObject.Find ("EnemyTrickSpaceInvader"); i++)
			session.Do ("hit EnemyWheel", "hit EnemyDiamond", "hit EnemyCube", "wait 1");
		GameObject invader = GameObject.Find ("EnemyTrickSpaceInvader");
		// The position is sampled, then sampled again half a second later; the two must differ,
		// which shows the invader is moving.
		float x = invader.transform.position.x;
		int kills = Content.EnemiesDestroyed;
		session.Do ("wait 0.5");
		Assert.NotEqual (x, invader.transform.position.x);

		session.Do ("hit EnemyTrickSpaceInvader");
		// The == check against null is used for the same destroyed-object reason as in the first
		// test.
		Assert.True (null == invader);
		Assert.Contains ("EarnedPoints: +500", session.Printed);
		Assert.Equal (kills + 1, Content.EnemiesDestroyed);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void AnAsteroidSplitsIntoFour ()
	{
		Session session = Resume (9).Do ("wait 9");

		session.Do ("hit Asteroid");
		Assert.Equal (4, GameObject.FindGameObjectsWithTag ("Asteroid").Length);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void FiveLoopsLightTheEnhancementSphereWhichGivesMultiball ()
	{
		Session session = new Session ().Do ("click Play", "wait 2", "hold Launch Ball", "wait 1", "release Launch Ball", "wait 0.5");
		for (int i = 0; i < 5; i++)
			session.Do ("hit LeftFlipper", "enter LeftLoop", "wait 0.2");
		// Each pass through the left loop adds 1 to the loop bar, so five passes give 5.
		Assert.Equal (5, LevelDirector.Get ().loopProgressBar.Value);
		Assert.Contains ("PowerText: Multiball", session.Printed);

		session.Do ("enter Enhancement", "wait 0.5");
		Assert.Contains ("GameBulletin: MULTIBALL", session.Printed);
		Assert.Equal (3, GameObject.FindGameObjectsWithTag ("Ball").Length);
		// Taking the sphere empties the loop bar back to 0 and raises the enhancement level from 0
		// to 1.
		Assert.Equal (0, LevelDirector.Get ().loopProgressBar.Value);
		Assert.Equal (1, EnhancementManager.Get ().EnhancementLevel);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void TheHazardSwitchesStartTheChallengeAndItsBossKilledGives25000 ()
	{
		// Two switches are not enough to start anything; the challenge boss appears only once the
		// third is entered.
		Session session = new Session ().Do ("click Play", "wait 2", "enter HazardSwitch1", "enter HazardSwitch2");
		Assert.Null (GameObject.Find ("ChallengeBoss"));
		session.Do ("enter HazardSwitch3", "wait 3");
		Assert.Contains ("GameBulletin: Hazard / Challenge", session.Printed);
		// While the challenge runs, the level cannot advance and the switch mask is cleared to 0.
		// Killing the boss makes advancing possible again.
		Assert.False (Content.CanAdvanceLevel);
		Assert.Equal (0, HazardDirector.Get ().SwitchesMask);

		session.Do ("hit PowerSource", "wait 1");
		Assert.Null (GameObject.Find ("ChallengeBoss"));
		Assert.Equal ("25,000", Score);
		Assert.Contains ("GameBulletin: +25,000 / Points", session.Printed);
		Assert.True (Content.CanAdvanceLevel);
		Assert.Empty (Host.Errors);
	}
}
