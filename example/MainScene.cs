// The "Main" scene: the intro and main menu with its Options, Scores and Unlocks screens, and the music player's prefab.
using UnityEngine;

public static class MainScene
{
	public static void Register ()
	{
		// MusicDirector.Get instantiates it when no "MusicDirector" exists; it then keeps itself across scenes
		Build.Prefab ("Prefabs/MusicDirector", go => {
			go.AddComponent<AudioSource> ();
			MusicDirector music = go.AddComponent<MusicDirector> ();
			music.mainMenuSong = Build.Sound ("MainMenuSong");
			music.gamePlaySong = Build.Sound ("GamePlaySong");
			music.bossFightSong = Build.Sound ("BossFightSong");
			music.bossRunSong = Build.Sound ("BossRunSong");
			music.enduranceSong = Build.Sound ("EnduranceSong");
			music.winGameSong = Build.Sound ("WinGameSong");
		});

		// The menus' skins, with the fonts SkinDirector swaps for half-size ones on small screens
		foreach (string skin in new[] { "MainMenu", "GameMenu", "Configurations", "FollowUsMenu" }) {
			GUISkin s = new GUISkin ();
			s.font = (Font)Resources.Load ("Fonts/" + skin);
			Host.RegisterResource ("Skins/" + skin, s);
		}

		Host.RegisterScene ("Main", () => {
			Build.Obj ("Main Camera", null, default(Vector3), "MainCamera").AddComponent<Camera> ();
			Build.Obj ("IntroDirector").AddComponent<IntroDirector> ();

			// The 3D menu trees; a screen's GUI is drawn over its tree's panel, in front of the camera
			Transform trees = Build.Obj ("Menu Trees").transform;
			Build.Shape ("MainMenu", trees);
			MeshFilter options = Panel ("OptionsMenu", trees), scores = Panel ("ScoresMenu", trees), achievements = Panel ("AchievementsMenu", trees);

			GameObject menu = Build.Obj ("Menu");
			menu.AddComponent<AudioSource> ().clip = Build.Sound ("MenuPress");
			OptionsMenuGUI optionsGUI = menu.AddComponent<OptionsMenuGUI> ();
			optionsGUI.boundingTransform = options.transform;
			optionsGUI.boundingMesh = options;
			optionsGUI.configurationDirector = menu.AddComponent<ConfigurationDirector> ();
			optionsGUI.scrollViewMobileTouchDirector = menu.AddComponent<ScrollViewMobileTouchDirector> ();
			ScoresMenuGUI scoresGUI = menu.AddComponent<ScoresMenuGUI> ();
			scoresGUI.boundingTransform = scores.transform;
			scoresGUI.boundingMesh = scores;
			scoresGUI.leftArrow = Build.Shape ("LeftArrow", scores.transform.parent).GetComponent<MeshRenderer> ();
			scoresGUI.rightArrow = Build.Shape ("RightArrow", scores.transform.parent).GetComponent<MeshRenderer> ();
			scoresGUI.scrollViewMobileTouchDirector = menu.AddComponent<ScrollViewMobileTouchDirector> ();
			scoresGUI.upTex = Texture ("up");
			scoresGUI.downTex = Texture ("down");
			scoresGUI.iOSTex = Texture ("iOS");
			scoresGUI.droidTex = Texture ("Android");
			scoresGUI.winTex = Texture ("Windows");
			scoresGUI.osXTex = Texture ("OSX");
			UnlocksMenuGUI unlocksGUI = menu.AddComponent<UnlocksMenuGUI> ();
			unlocksGUI.guiRegion_Options = options.gameObject;
			unlocksGUI.guiRegion_Achievements = achievements.gameObject;
			unlocksGUI.sndMenuPress = Build.Sound ("MenuPress");
			unlocksGUI.scrollViewMobileTouchDirector = menu.AddComponent<ScrollViewMobileTouchDirector> ();
			unlocksGUI.sliderTick = Texture ("tick");
			unlocksGUI.upTex = scoresGUI.upTex;
			unlocksGUI.downTex = scoresGUI.downTex;
			MainMenu mainMenu = menu.AddComponent<MainMenu> ();
			mainMenu.guiSkin = (GUISkin)Resources.Load ("Skins/MainMenu");
			mainMenu.optionsMenuGUI = optionsGUI;
			mainMenu.scoresMenuGUI = scoresGUI;
			mainMenu.unlocksMenuGUI = unlocksGUI;
		});
	}

	static Texture2D Texture (string name)
	{
		return (Texture2D)Resources.Load ("Textures/" + name);
	}

	// A menu tree with the panel its screen is drawn over: 6 by 8 units, 10 in front of the camera
	static MeshFilter Panel (string tree, Transform trees)
	{
		GameObject panel = Build.Shape ("Panel", Build.Obj (tree, trees).transform, new Vector3 (0, 0, 10));
		panel.transform.localScale = new Vector3 (6, 8, 0);
		return panel.GetComponent<MeshFilter> ();
	}
}
