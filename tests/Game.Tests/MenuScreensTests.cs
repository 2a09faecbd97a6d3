/*
 * Tests for the Options, Scores and Unlocks screens, and for the achievement perks, the
 * phone-screen layout and the unpaid edition's ads. StartWith sets the given int prefs to 1
 * between two sessions, so the restarted program finds them already earned. The leaderboard
 * service is reset and seeded through its static API before a session reads it. Feature-code
 * checks run against a real local socket and poll with WaitFor.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GameCenter;
using UnityEngine;
using Xunit;

public class MenuScreensTests
{
	static bool Drawn (string text)
	{
		// Unlike the main-menu helper, this matches the whole text exactly, including any
		// newlines.
		return Host.Controls.Any (c => c.Text == text);
	}

	static GuiControl Control (string text)
	{
		// First throws if no control has that text, so a missing control fails the test at this
		// call.
		return Host.Controls.First (c => c.Text == text);
	}

	// Earned achievements with their unlocked features switched on, then the program started again
	static Session StartWith (params string[] intPrefs)
	{
		new Session ();
		foreach (string pref in intPrefs)
			PlayerPrefs.SetInt (pref, 1);
		return new Session (keepSettings: true);
	}

	// The network answers in real time: lets the game run until the button shows
	static void WaitFor (Session session, string button)
	{
		// This tries up to 100 times: 50 ms of real time plus 0.1 s of game time each, about 5 s
		// and 10 s in total. It asserts nothing itself, so the assertion after it is what reports
		// a timeout.
		for (int i = 0; i < 100 && !Drawn (button); i++) {
			Thread.Sleep (50);
			session.Do ("wait 0.1");
		}
	}

	[Fact]
	public void OptionsAreSavedWhenClosedLoadedWhenShownAndTakeEffect ()
	{
		// Slider indices follow the printed order: 0 Special FX, 1 SFX, 2 Music, 3 Speed. So
		// "slide 2 0.4" sets the music volume.
		Session session = new Session ().Do ("wait 4", "click Options", "slide 2 0.4");
		Assert.Equal (0.4f, MusicDirector.Get ().audio.volume);
		session.Do ("slide 1 0.3");
		Assert.Equal (0.3f, GameObject.Find ("Menu").GetComponent<AudioSource> ().volume);
		// Typing a name and then typing nothing leaves the player name empty, which is what the
		// next line checks.
		session.Do ("slide 0 0.05", "slide 3 1.5", "type Ann", "type", "click Back");
		Assert.Equal ("", GlobalScoreDirector.SelfPlayerName);

		session = new Session (keepSettings: true).Do ("click Options");
		// Values are read back after a restart and shown as percents: 0.05 becomes 5% and 1.5
		// becomes 150%.
		Assert.Contains ("Special FX / 5%  slider 0.05  SFX Volume / 30%  slider 0.3  Music Volume / 40%  slider 0.4  Speed / 150%  slider 1.5", session.Printed);
		session.Do ("click Back", "click Play", "wait 2");
		// A speed of 1.5 becomes the time scale.
		Assert.Equal (1.5f, Time.timeScale);
		BackLayerColor layer = GameObject.Find ("BackLayer").GetComponent<BackLayerColor> ();
		float before = layer.GetCurrentColor ().r;
		Host.Collide (Commands.FindBall (), GameObject.Find ("Bumper"));
		// One bumper hit multiplies the back layer's red by 1.2, checked to three decimals.
		Assert.Equal (1.2f, layer.GetCurrentColor ().r / before, 3);
		// Single also requires that exactly one source plays the bumper clip, and it must play at
		// the SFX volume of 0.3.
		Assert.Equal (0.3f, Object.FindObjectsOfType (typeof(AudioSource)).Cast<AudioSource> ().Single (a => null != a.clip && "bumper" == a.clip.name).volume);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void ScoresShowEachStateTheBoardsAndTheRanksInPlayAndTheBestGoesUpAfterAGame ()
	{
		string error;
		Leaderboards.Reset ();
		Leaderboards.Authenticate (out error);
		// One seeded score of 5,000 from another player is the whole board, so a player who has
		// not yet played ranks second once scoring.
		Leaderboards.ReportScore ("Standard", "Bob", "iOS", 5000, false, out error);
		Leaderboards.Available = false;
		Session session = StartWith ("Achievement_Hyperspace Hero", "UnlockFirstPersonPlay").Do ("click Scores", "type Ann", "click Submit");
		// The result is kept and availability restored before asserting, so a failed assert cannot
		// leave the service off for later tests.
		bool failed = Drawn ("Failed to download high scores: The leaderboard service is not available.");
		Leaderboards.Available = true;
		Assert.True (failed);

		session.Do ("click Back", "click Scores");
		// Before any game, the player's best is 0 and only the seeded score is listed.
		Assert.Contains ("Your best: 0  1.  Bob  5,000  [<]", session.Printed);
		Assert.Contains (Host.Controls, c => "iOS" == c.Text);
		session.Do ("click <");
		Assert.Equal ("5,000", Host.Controls.First (c => "label" == c.Kind).Text);

		// In play: second to Bob, in the HUD's first person top bar too
		session.Do ("click Back", "click Play", "wait 3", "hit Bumper");
		// One bumper hit scores 10, which ranks second behind 5,000, both in the HUD and in the
		// first person top bar.
		Assert.Equal ("Rank: 2", GameObject.Find ("HUD/ScoreRank").GetComponent<TextMesh> ().text);
		Assert.True (Drawn ("Score: 10 (2nd)"));
		session.Do ("click Menu", "click Quit", "wait 1", "click Scores");
		Assert.Contains ("1.  Bob  5,000  2.  Ann  10  [<]", session.Printed);

		// Switching off the first option toggle disables global scores, and the Scores screen then
		// says so.
		session.Do ("click Back", "click Options", "toggle 0", "click Back", "click Scores");
		Assert.True (Drawn ("Global high score integration is currently disabled."));
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void UnlocksConfigureEarnedFeaturesListCheatsAndSubmitAFeatureCode ()
	{
		Session session = StartWith ("Achievement_Loop Roller", "Achievement_Perfectionist", "Achievement_Ricochet")
			.Do ("click Unlocks", "slide 0 0.7", "toggle 1");
		// Slider 0 at 0.7 shows the trail as "Long", toggle 1 ticks the extra ball, and both are
		// saved straight to prefs.
		Assert.Contains ("Unlimited Tilt  [ ]  Enabled  Super Trail  Off  slider 0.7  Long  Start With Extra Ball  [x]  Enabled  [Enter Feature Code]", session.Printed);
		Assert.Equal (0.7f, PlayerPrefs.GetFloat ("UnlockSuperTrail"));
		Assert.Equal (1, PlayerPrefs.GetInt ("UnlockStartWithExtraBall"));

		// No code: nothing is sent; then no server, then the server refusing the code
		TcpListener free = new TcpListener (IPAddress.Loopback, 0);
		free.Start ();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop ();
		PlayerPrefs.SetString ("FeatureCodeServerURL", "http://127.0.0.1:" + port + "/featurecode");
		// Submitting an empty code only shows the prompt and sends nothing.
		session.Do ("click Enter Feature Code", "click Submit");
		Assert.True (Drawn ("Enter your feature code here"));
		session.Do ("type ABC123", "click Submit");
		Assert.True (Drawn ("Connecting to Veltetro."));
		WaitFor (session, "OK");
		Assert.Contains ("refused", Host.Controls.First (c => "label" == c.Kind).Text);

		// try/finally stops the server even if a click or the wait throws, so the port is released
		// for later tests.
		FeatureCodeServer.Start (port);
		try {
			session.Do ("click OK", "click Enter Feature Code", "type ABC123", "click Submit");
			WaitFor (session, "Darn!");
		} finally {
			FeatureCodeServer.Stop ();
		}
		Assert.True (Drawn ("Sorry, but your feature code was rejected."));
		session.Do ("click Darn!");
		Assert.True (Drawn ("Enter Feature Code"));
		// A rejected code unlocks nothing.
		Assert.Equal (0, PlayerPrefs.GetInt ("Cheat_AllFeatures"));
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void AchievementsInPlayPopUpAndTheirPerksTakeEffect ()
	{
		// Each achievement is paired with the unlock switch for its perk.
		Session session = StartWith ("Achievement_Perfectionist", "UnlockStartWithExtraBall", "Achievement_Ricochet", "UnlockUnlimitedTilt",
			"Achievement_Jumbo Fury", "UnlockSuperMultiball", "Achievement_Hyperspace Hero", "UnlockFirstPersonPlay");
		// With 99 boosts stored, the next loop is the hundredth, which earns Loop Roller.
		PlayerPrefs.SetInt ("BallBoostCount", 99);
		session.Do ("click Play", "wait 2");
		// The extra-ball perk starts the game with 4 balls instead of 3.
		Assert.Equal ("4", GameObject.Find ("HUD/BallsRemaining/BallCount").GetComponent<TextMesh> ().text);
		Assert.Contains (Host.Controls, c => "label" == c.Kind && c.Text.StartsWith ("Score: 0"));

		// The hundredth loop earns Loop Roller, whose super trail follows the ball
		session.Do ("hold Launch Ball", "wait 1", "release Launch Ball", "wait 0.3", "hit LeftFlipper", "enter LeftLoop");
		Assert.True (Drawn ("Achievement Unlocked!\nLoop Roller"));
		Assert.Equal (0.75f, Commands.FindBall ().transform.Find ("SuperTrail").particleEmitter.minEnergy);
		// First person: the camera tilted up the table
		Assert.True (Camera.main.transform.rotation.x < -0.45f);
		// Four more loops make five, which lights the sphere.
		for (int i = 0; i < 4; i++)
			session.Do ("hit LeftFlipper", "enter LeftLoop", "wait 0.3");
		// Without unlimited tilt, three shakes end a game, as the last test relies on. Here the
		// game goes on, and the super multiball brings the ball count to 5.
		session.Do ("enter Enhancement", "press Shake", "press Shake", "press Shake");
		Assert.Contains ("GameBulletin: SUPER / MULTIBALL", session.Printed);
		Assert.Equal (5, BallManager.Get ().BallCount);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void OnAPhoneScreenTheMenusKeepTheirViewUseHalfSizeFontsAndAFingerScrollsTheScores ()
	{
		string error;
		Leaderboards.Reset ();
		Leaderboards.Authenticate (out error);
		// Twelve players score 999 down to 988, so P1 to P12 rank 1 to 12 in that order.
		for (int i = 1; i <= 12; i++)
			Leaderboards.ReportScore ("Standard", "P" + i, "Android", 1000 - i, false, out error);
		// Portrait phone size. The finally block restores 1024x768 so later tests get the usual
		// screen.
		Screen.SetResolution (480, 800, true);
		try {
			new Session ();
			PlayerPrefs.SetString ("GlobalScorePlayerName", "Ann");
			Session session = new Session (keepSettings: true).Do ("click Scores");

			Rect view = Camera.main.GetComponent<AspectRatioDirector> ().pixelRect;
			// The view keeps its shape inside 800 pixels of height: 720 tall with 40 left above
			// and 40 below.
			Assert.Equal (new Rect (0, 40, 480, 720), view);
			Assert.Same (Resources.Load ("Fonts/_HalfSize/MainMenu"), ((GUISkin)Resources.Load ("Skins/MainMenu")).font);
			Rect back = Control ("Back").Rect;
			Assert.True (back.x >= view.x && back.xMax <= view.xMax && back.y >= view.y && back.yMax <= view.yMax);
			Assert.True (Drawn ("1.") && !Drawn ("12."));
			float top = Control ("1.").Rect.y;
			session.Do ("drag 1000");
			// After the drag, rows 1 to 4 are gone and row 5 sits where row 1 was, showing the
			// list scrolled by exactly four rows.
			Assert.True (!Drawn ("4.") && Drawn ("12."));
			Assert.Equal (top, Control ("5.").Rect.y, 3);
		} finally {
			Screen.SetResolution (1024, 768, true);
		}
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void TheUnpaidEditionShowsAnInterstitialEverySixthGameAndTheUpgradeAtTheEnd ()
	{
		// A tilt ends the game back at the main menu
		Session session = new Session ();
		// The counter is read first, so only games played in this test are counted.
		int shown = AdNetwork.InterstitialsShown;
		// Six games, each ended by a tilt, should show exactly one interstitial.
		for (int i = 0; i < 6; i++)
			session.Do ("click Play", "wait 2", "press Shake", "press Shake", "press Shake", "wait 8");
		Assert.Equal (shown + 1, AdNetwork.InterstitialsShown);
		Assert.Equal (0, AdDirector.GetBannerHeight ());

		// The last level cleared (issue 8 plays it through): the unpaid edition's ending stays put over its screenshots
		Host.LoadLevelNow ("WinGame");
		session.Do ("wait 3");
		Assert.StartsWith ("Congratulations! You fought off the first", GameObject.Find ("Credits/Narrative").GetComponent<TextMesh> ().text);
		Assert.Contains ("upgrading to the full", GameObject.Find ("Credits/Narrative").GetComponent<TextMesh> ().text);
		// A y of 0 shows the credits have not scrolled.
		Assert.Equal (0, GameObject.Find ("Credits").transform.position.y);
		Assert.True (Host.Controls.Count (c => null != c.Text && c.Text.StartsWith ("Screenshot")) >= 3);
		session.Do ("click Exit");
		Assert.Equal ("Main", Application.loadedLevelName);
		Assert.Empty (Host.Errors);
	}
}
