/*
 * Starts games from the main menu and checks the first level's opening state and the pause menu.
 * One test checks the score, ball count, the level bulletin and a ball ready to launch. The other
 * checks that time freezes while paused, that quitting returns to Main with the time scale at 1,
 * and that a new game started afterwards scores normally.
 */
using UnityEngine;
using Xunit;

public class StartGameTests
{
	static string Text (string path)
	{
		return GameObject.Find (path).GetComponent<TextMesh> ().text;
	}

	[Fact]
	public void PlayStartsLevelOneWithABallWaitingInThePlungerLane ()
	{
		Session session = new Session ().Do ("click Play", "wait 2");

		Assert.Equal ("Game", Application.loadedLevelName);
		Assert.Contains ("GameBulletin: Level 1", session.Printed);
		Assert.True (((Ball)Commands.FindBall ().GetComponent ("Ball")).IsReadyToLaunch ());
		Assert.Equal ("0", Text ("HUD/Score"));
		Assert.Equal ("3", Text ("HUD/BallsRemaining/BallCount"));
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void TheMenuButtonPausesAndThePauseMenuResumesOrQuitsToTheMainMenu ()
	{
		Session session = new Session ().Do ("click Play", "wait 2", "click Menu");
		float pausedAt = Time.time;
		session.Do ("wait 1");

		// Time.time does not move during a one-second wait while the game is paused.
		Assert.Equal (pausedAt, Time.time);
		session.Do ("click Resume", "wait 1");
		Assert.True (Time.time > pausedAt);

		session.Do ("click Menu", "click Quit", "wait 1");
		Assert.Equal ("Main", Application.loadedLevelName);
		// After quitting from the pause menu, time runs at normal speed again.
		Assert.Equal (1, Time.timeScale);

		// The next game from the menu plays: its bumper scores
		session.Do ("click Play", "wait 2", "hit Bumper");
		// A single bumper hit in the new game scores 10, so the game plays normally after the
		// pause and quit.
		Assert.Equal ("10", Text ("HUD/Score"));
		Assert.Empty (Host.Errors);
	}
}
