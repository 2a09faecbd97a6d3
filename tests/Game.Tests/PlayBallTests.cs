/*
 * Drives the pinball table with a Session's typed commands (click, hold, release, press, enter,
 * exit, hit, wait) and checks the results in HUD text, ball and flipper rigidbodies, renderers,
 * saved PlayerPrefs and the printed log. Each test starts from a fresh Session. Tests that need
 * saved state write PlayerPrefs first and then start a second Session with keepSettings, so the
 * game reads those values. The helpers read HUD text by object path and cut the printed log down
 * to what one group of commands produced. Every test ends by requiring Host.Errors to be empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayBallTests
{
	/// <summary>
	/// Finds the object by its hierarchy path, such as "HUD/Score", and returns the text its
	/// TextMesh shows.
	/// </summary>
	static string Text (string path)
	{
		return GameObject.Find (path).GetComponent<TextMesh> ().text;
	}

	static int Score ()
	{
		// The HUD shows the score with thousands separators, so "15,590" has its comma removed and
		// parses to 15590.
		return int.Parse (Text ("HUD/Score").Replace (",", ""));
	}

	static Player Player ()
	{
		// The global:: prefix is needed because this class's own method named Player hides the
		// Player type.
		return global::Player.Get ();
	}

	// What was printed by the commands given
	static string Printed (Session session, params string[] lines)
	{
		// Notes how long the log is before the commands run and returns only what was added after
		// that point, so earlier output can't satisfy a Contains or DoesNotContain check.
		int mark = session.Printed.Length;
		return session.Do (lines).Printed.Substring (mark);
	}

	[Fact]
	public void TheLaunchFiresTheBallUpTheLaneAndItsExitToTheLeftClosesTheGates ()
	{
		Session session = new Session ().Do ("click Play", "wait 2");
		Renderer instructions = GameObject.Find ("BallLaunchInstructions").renderer;
		Assert.True (instructions.enabled);

		// Holding the plunger for a second and then releasing it launches the ball, and the extra
		// half second lets it travel up the lane.
		session.Do ("hold Launch Ball", "wait 1", "release Launch Ball", "wait 0.5");
		GameObject ball = Commands.FindBall ();
		Assert.True (ball.rigidbody.velocity.y > 0);
		Assert.False (((Ball)ball.GetComponent ("Ball")).IsReadyToLaunch ());
		Assert.NotNull (ball.transform.Find ("BallRampTrail"));
		Assert.Contains ("sounds: ball_eject", session.Printed);
		Assert.False (instructions.enabled);
		Assert.True (Player ().IsReplayEnabled ());

		// Once the ball leaves the release lock to the left it is in play: the flipper hint is
		// printed and the in-play timer starts.
		session.Do ("enter BallReleaseLock", "exit BallReleaseLock left");
		Assert.Contains ("Left Flipper key", session.Printed);
		Assert.True (LevelDirector.Get ().GetTimeSinceBallsWereInPlay () > 0);
		// After the exit, a hit on the release gate plays the flipper sound.
		Assert.Contains ("ball_hit_flipper", Printed (session, "hit BallReleaseGate"));
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void AFlipperButtonPushesItsFlipperAndShiftsTheBonusLetters ()
	{
		// B is lit before the flipper press, so the test can see the lit letter move.
		Session session = new Session ().Do ("click Play", "wait 2", "enter B");
		Rigidbody right = GameObject.Find ("RightFlipper").rigidbody;
		// The flipper's vertical velocity at rest is the baseline for the press and release
		// checks.
		float restingPush = right.velocity.y;

		Assert.Contains ("flipper", Printed (session, "hold Right Flipper", "wait 0.2"));
		float pressedPush = right.velocity.y;
		Assert.True (pressedPush > restingPush);
		Assert.True (((Flipper)right.GetComponent ("Flipper")).IsGoingToPressedRotation ());
		Assert.False (((Flipper)GameObject.Find ("LeftFlipper").GetComponent ("Flipper")).IsGoingToPressedRotation ());
		// Pressing the right flipper moved the lit letter from B to O.
		Assert.True (Player ().HasBonusLetter ("O"));

		session.Do ("release Right Flipper", "wait 0.2");
		Assert.True (right.velocity.y < pressedPush);
		Assert.False (((Flipper)right.GetComponent ("Flipper")).IsGoingToPressedRotation ());
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void SlotBumperSpiralPegAndBonusLettersScoreUpToAnExtraBall ()
	{
		// Level 8 resumed: its power-up director brings a bonus spiral 15 s in
		new Session ();
		PlayerPrefs.SetInt ("SaveGameValid", 1);
		PlayerPrefs.SetInt ("SaveGameLevelID", 8);
		PlayerPrefs.SetInt ("SaveGameBallsRemaining", 3);
		// The 16-second wait runs one second past the spiral's 15-second mark. The four hits and
		// entries that follow add the 10 + 50 + 10 + 20 checked below.
		Session session = new Session (keepSettings: true).Do ("click Resume", "wait 16", "hit BumperSlot", "enter BumperSlot", "hit Bumper", "hit Bumper");
		Assert.Equal (10 + 50 + 10 + 20, Score ());
		session.Do ("enter BonusSpiral");
		// 590 is the 90 from before plus the spiral's 500, which is also printed as EarnedPoints.
		Assert.Equal (590, Score ());
		Assert.Contains ("EarnedPoints: +500", session.Printed);

		// An enemy puts out a peg, as the shooter does
		GameObject.FindGameObjectsWithTag ("Enemy") [0].GetComponent<EnemyBase> ().OnSpawnPeg ();
		session.Do ("hit Peg", "hit Peg");
		Assert.Null (Commands.FindNamed ("Peg"));
		// This score, after the peg hits, is the baseline for the BONUS payouts.
		int scored = Score ();
		Assert.True (scored > 590);

		// Each BONUS pays 1000 times the multiplier and raises it: 15,000 in five, past 10,000 and 15,000
		for (int i = 0; i < 5; i++)
			session.Do ("enter B", "enter O", "enter N", "enter U", "enter S");
		// Five BONUS words at multipliers 1 to 5 pay 1000 + 2000 + 3000 + 4000 + 5000 = 15000 and
		// leave the multiplier at 6x.
		Assert.Equal (scored + 15000, Score ());
		Assert.Equal (Text ("HUD/Score"), Text ("HUD/HighScore"));
		Assert.Equal ("6x", Text ("HUD/BonusMultiplier"));
		// The ball count rises from the saved 3 to 4.
		Assert.Equal ("4", Text ("HUD/BallsRemaining/BallCount"));
		Assert.True (EnhancementManager.Get ().ShowAtomBombSphere);
		Assert.Empty (Host.Errors);
	}

	static void LoseBalls (Session session, int count)
	{
		// Each loss sends the ball into the drain catch, and the two-second wait lets the next
		// ball come up.
		for (int i = 0; i < count; i++)
			session.Do ("enter BallEnemyCatch", "wait 2");
	}

	[Fact]
	public void TheBallSaveReplaysALostBallForTenSecondsThenBallsAreLostToGameOver ()
	{
		// The ball drains within a second of launch, so the ball save returns it and is then used
		// up.
		Session session = new Session ().Do ("click Play", "wait 2", "press Launch Ball", "wait 1", "enter BallEnemyCatch", "wait 1");
		Assert.Contains ("sounds: replay", session.Printed);
		Assert.NotNull (Commands.FindBall ());
		Assert.False (Player ().IsReplayEnabled ());
		// With the save gone, this loss costs a ball and takes the count from 3 to 2.
		LoseBalls (session, 1);
		Assert.Equal ("2", Text ("HUD/BallsRemaining/BallCount"));
		Assert.True (((Ball)Commands.FindBall ().GetComponent ("Ball")).IsReadyToLaunch ());

		// The next launch's save runs out
		session.Do ("press Launch Ball", "wait 11");
		Assert.False (Player ().IsReplayEnabled ());
		// Three losses cover the ball in play and the two remaining, which ends the game.
		LoseBalls (session, 3);
		Assert.Equal ("0", Text ("HUD/BallsRemaining/BallCount"));
		Assert.Null (Commands.FindBall ());
		Assert.Contains ("GameBulletin: GAME / OVER", session.Printed);

		session.Do ("click Restart", "wait 2");
		Assert.Equal ("3", Text ("HUD/BallsRemaining/BallCount"));
		Assert.Equal ("0", Text ("HUD/Score"));

		// A ball has no ball to ricochet off but itself
		session.Do ("press Launch Ball", "wait 3.5", "hit Ball with Ball");
		Assert.Equal (0, PlayerPrefs.GetInt ("Achievement_Ricochet"));

		// The Replay award (the second enhancement sphere, five loops each; the first is a multiball) taken after a launch
		// outlasts the launch's save; the multiball's balls ricochet off each other
		for (int i = 1; i <= 10; i++)
			session.Do ("hit LeftFlipper", "enter LeftLoop", 0 == i % 5 ? "enter Enhancement" : "wait 0.2");
		Assert.Contains ("GameBulletin: REPLAY", session.Printed);
		// Even after another 11 seconds, past a launch's own save, the Replay award keeps the save
		// on.
		session.Do ("wait 11");
		Assert.True (Player ().IsReplayEnabled ());
		session.Do ("hit Ball with Ball");
		Assert.Equal (1, PlayerPrefs.GetInt ("Achievement_Ricochet"));
		LoseBalls (session, 8);
		session.Do ("click Quit", "wait 1");
		Assert.Equal ("Main", Application.loadedLevelName);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void ShakeNudgesTheBallAndThreeNudgesTiltUnlessTheUnlimitedTiltPerkIsOn ()
	{
		Session session = new Session ().Do ("click Play", "wait 2", "press Launch Ball", "wait 1", "hit Bumper");
		Rigidbody ball = Commands.FindBall ().rigidbody;
		float sideways = ball.velocity.x;
		// The nudge sound is printed, and the next assertion checks that the ball's sideways
		// velocity changed.
		Assert.Contains ("sounds: nudge", Printed (session, "press Shake"));
		Assert.NotEqual (sideways, ball.velocity.x);

		// Two more shakes make three nudges in total, which tilts the game: the ball is removed
		// and TILT is shown.
		session.Do ("press Shake", "press Shake", "wait 2");
		Assert.Null (Commands.FindBall ());
		Assert.Contains ("GameBulletin: TILT!", session.Printed);
		session.Do ("wait 7");
		Assert.Equal ("Main", Application.loadedLevelName);

		PlayerPrefs.SetInt ("Achievement_Ricochet", 1);
		// Both flags are written before a keepSettings session so that the new game reads them.
		// With UnlockUnlimitedTilt set, the same three shakes do not tilt.
		PlayerPrefs.SetInt ("UnlockUnlimitedTilt", 1);
		new Session (keepSettings: true).Do ("click Play", "wait 2", "press Launch Ball", "wait 1", "hit Bumper", "press Shake", "press Shake", "press Shake", "wait 2");
		Assert.False (Player ().isTilting);
		Assert.NotNull (Commands.FindBall ());
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void HitsFlashThePlayfieldLayersBonusLettersLightTheirOverlaysAndStarsFall ()
	{
		Session session = new Session ().Do ("click Play", "wait 2");
		Renderer layer = GameObject.Find ("LevelContent/Background/BackLayer").renderer;
		// The red channel of the back layer's colour is its dim level before any hit.
		float dim = layer.material.color.r;
		session.Do ("hit Bumper");
		Assert.True (layer.material.color.r > dim);
		session.Do ("wait 2");
		// Within two seconds the flash fades back to the dim level, to three decimal places.
		Assert.Equal (dim, layer.material.color.r, 3);

		Color lit = new Color (0.5f, 0.5f, 1, 1);
		Assert.NotEqual (lit, GameObject.Find ("BonusLetters/B").renderer.material.color);
		session.Do ("enter B");
		// Entering B lights the B in all three letter sets with the same colour, while O stays
		// unlit.
		foreach (string letters in new[] { "BonusLetters", "BonusSlots", "BonusLetters2D" })
			Assert.Equal (lit, GameObject.Find (letters + "/B").renderer.material.color);
		Assert.NotEqual (lit, GameObject.Find ("BonusLetters/O").renderer.material.color);

		Assert.True (GameObject.Find ("Starfield").GetComponent<Starfield> ().IsInvoking ("StarfieldTimeElapsed"));
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void ThePhysicsTestPutsABallAtThePlungerPastTheGatesAndAgainWhenItDrains ()
	{
		Session session = new Session ();
		// The PhysicsTest scene is loaded directly, without going through the menu.
		Host.LoadLevelNow ("PhysicsTest");
		session.Do ("wait 1", "hold Launch Ball", "wait 1", "release Launch Ball", "wait 0.5");
		GameObject ball = Commands.FindBall ();
		Assert.True (ball.rigidbody.velocity.y > 0);
		Assert.Contains ("sounds: ball_eject", session.Printed);
		// In this scene neither gate plays the flipper sound.
		Assert.DoesNotContain ("ball_hit_flipper", Printed (session, "hit BallReleaseGate", "hit BallReleaseGate2"));

		session.Do ("enter BallEnemyCatch", "wait 0.5");
		GameObject next = Commands.FindBall ();
		// After the drain a different ball object is waiting at the plunger.
		Assert.NotSame (ball, next);
		Assert.True (((Ball)next.GetComponent ("Ball")).IsReadyToLaunch ());
		Assert.Empty (Host.Errors);
	}
}
