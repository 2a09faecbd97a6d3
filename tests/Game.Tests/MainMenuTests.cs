/*
 * Main-menu tests. They check the startup screen and its music, check that each sub-screen opens
 * and that Back closes it again, and check that the Warp menu starts a chosen boss as free play. A
 * control counts as drawn by the first line of its text, so a multi-line control matches by its
 * heading.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
	// A control drawn in the last GUI pass, by the first line of its text
	static bool Drawn (string text)
	{
		// Controls with null text are skipped; for the rest, only the text before the first
		// newline is compared.
		return Host.Controls.Any (c => null != c.Text && c.Text.Split ('\n') [0] == text);
	}

	[Fact]
	public void TheProgramStartsAtTheMainMenu ()
	{
		Session session = new Session ();

		Assert.Equal ("Main", Application.loadedLevelName);
		Assert.Contains ("sounds: MainMenuSong", session.Printed);
		Assert.Equal ("MainMenuSong", MusicDirector.Get ().GetCurrentSong ().name);
		// The log shows each menu button wrapped in brackets.
		foreach (string button in new[] { "Normal", "Endurance", "Alpha Boss Run", "Easy", "Medium", "Hard", "Play", "Options", "Scores", "Unlocks" })
			Assert.Contains ("[" + button + "]", session.Printed);
		Assert.True (GameObject.Find ("MainMenu").renderer.enabled);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void OptionsScoresAndUnlocksOpenAndBackReturns ()
	{
		Session session = new Session ();

		// Each row holds the button, a line only that screen draws, and the menu object whose
		// Panel renderer is switched on while the screen is open.
		foreach (string[] screen in new[] {
			new[] { "Options", "Music Volume", "OptionsMenu" },
			new[] { "Scores", "Please choose a player name to enable online high scoring.", "ScoresMenu" },
			new[] { "Unlocks", "Enter Feature Code", "AchievementsMenu" } }) {
			session.Do ("click " + screen [0]);
			Assert.True (Drawn (screen [1]), screen [0]);
			// While a sub-screen is open, the Play button is not drawn.
			Assert.False (Drawn ("Play"));
			Assert.True (GameObject.Find (screen [2]).transform.Find ("Panel").renderer.enabled);
			session.Do ("click Back");
			Assert.True (Drawn ("Play"));
			Assert.False (GameObject.Find (screen [2]).transform.Find ("Panel").renderer.enabled);
		}
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void AfterABossRunIsBeatenWarpStartsItAtTheChosenLevelAsFreePlay ()
	{
		// Setting both best times before the restart makes Warp and the Bravo run available.
		new Session ();
		PlayerPrefs.SetInt ("BossRunBestTime", 9000);
		PlayerPrefs.SetInt ("BossRunBravoBestTime", 8000);
		Session session = new Session (keepSettings: true).Do ("click Warp", "click Bravo Boss Run");

		// The Bravo run starts at boss 6, so Level 5 is not offered.
		Assert.False (Drawn ("Level 5"));
		session.Do ("click Level 8", "wait 1");

		Assert.Equal ("Game", Application.loadedLevelName);
		Assert.Equal (GameType.BossRunWithBoost, ConfigurationDirector.GetCurrentGameType ());
		Assert.Equal (8, LevelDirector.Get ().currentLevel);
		// In a warped run, the score text reads "Free Play" instead of a time.
		Assert.Equal ("Free Play", Player.Get ().hudScoreText.text);
		Assert.Empty (Host.Errors);
	}
}
