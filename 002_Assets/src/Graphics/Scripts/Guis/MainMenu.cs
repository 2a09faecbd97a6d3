using System;
using UnityEngine;

// The Main scene's menu: starts a new game of the chosen type and difficulty, resumes the saved one, or warps to a
// boss-run level, and opens the Options, Scores and Unlocks screens, which their *MenuGUI components (on this
// object) draw while shown
[Serializable]
public class MainMenu : MonoBehaviour
{
	// The Game scene's boss-run contents; the Bravo Boss Run is their second half
	const int bossRunLevelCount = 10;
	
	public GUISkin guiSkin;
	
	public OptionsMenuGUI optionsMenuGUI;
	
	public ScoresMenuGUI scoresMenuGUI;
	
	public UnlocksMenuGUI unlocksMenuGUI;
	
	[NonSerialized]
	private AspectRatioDirector aspectRatioDirector;
	
	// The screen shown: the name of its *MenuGUI component, empty for the main buttons
	[NonSerialized]
	private string currentGUI = string.Empty;
	
	// Main, or the level warp: Warp picks the boss run, WarpDrillDown its level
	[NonSerialized]
	private MenuState menuState = MenuState.Main;
	
	[NonSerialized]
	private string shownTree;
	
	[NonSerialized]
	private GameType gameType;
	
	[NonSerialized]
	private MenuItemGameDifficulty difficulty;
	
	[NonSerialized]
	private bool bravoRunUnlocked;
	
	[NonSerialized]
	private bool bravoRunBeaten;
	
	public virtual void Start()
	{
		aspectRatioDirector = AspectRatioDirector.AddToGameObject(Camera.main.gameObject);
		HeyZapDirector.Initialize();
		
		OnUpdateBravoRunMenu();
		gameType = ConfigurationDirector.GetCurrentGameType();
		if(GameType.BossRunWithBoost == gameType && !bravoRunUnlocked)
			gameType = GameType.Normal;
		difficulty = ConfigurationDirector.GetCurrentDifficulty();
		
		// Back from a game: the local bests go up to the online boards
		if(0 != PlayerPrefs.GetInt("MainMenuSubmitScores", 0))
		{
			PlayerPrefs.SetInt("MainMenuSubmitScores", 0);
			GlobalScoreDirector.SubmitScores();
		}
	}
	
	// Winning the Alpha Boss Run (its best time is kept) or a feature code unlocking every feature opens the Bravo Boss
	// Run and the warp to any Alpha level; winning the Bravo one opens the warp to its levels too
	public virtual void OnUpdateBravoRunMenu()
	{
		bool allUnlocked = FeatureUnlockDirector.AllFeaturesUnlocked();
		bravoRunUnlocked = 0 != PlayerPrefs.GetInt("BossRunBestTime", 0) || allUnlocked;
		bravoRunBeaten = 0 != PlayerPrefs.GetInt("BossRunBravoBestTime", 0) || allUnlocked;
	}
	
	// Shows the 3D tree under "Menu Trees" that belongs to the screen (IntroDirector hides them all at first)
	public virtual void Update()
	{
		string tree = GetTreeName();
		if(tree == shownTree)
			return;
		shownTree = tree;
		foreach(Transform child in GameObject.Find("Menu Trees").transform)
			MeshDirector.ShowMeshRecurse(child.gameObject, tree == child.name, tree == child.name);
	}
	
	private string GetTreeName()
	{
		if("OptionsMenuGUI" == currentGUI)
			return "OptionsMenu";
		if("ScoresMenuGUI" == currentGUI)
			return "ScoresMenu";
		if("UnlocksMenuGUI" == currentGUI)
			return "AchievementsMenu";
		return "MainMenu";
	}
	
	private void Show(string componentName)
	{
		currentGUI = componentName;
		SendMessage("OnUpdateGUIRegion", GetTreeName());
		SendMessage("OnShowGUI", componentName);
	}
	
	public virtual void OnGUI()
	{
		Rect view = aspectRatioDirector.pixelRect;
		float w = view.width;
		float h = view.height;
		
		if("OptionsMenuGUI" == currentGUI)
			optionsMenuGUI.RenderGUI(Screen.width, Screen.height, aspectRatioDirector);
		else if("ScoresMenuGUI" == currentGUI)
			scoresMenuGUI.RenderGUI(Screen.width, Screen.height, aspectRatioDirector);
		else if("UnlocksMenuGUI" == currentGUI)
			unlocksMenuGUI.RenderGUI(Screen.width, Screen.height, aspectRatioDirector);
		
		GUI.skin = guiSkin;
		GUI.color = Color.white;
		GUI.BeginGroup(view);
		if(0 != currentGUI.Length)
		{
			if("ScoresMenuGUI" == currentGUI)
			{
				// The boards, then the platform totals
				int modeCount = (int)GameCenterHighScore.All + 1;
				int step = 0;
				if(GUI.Button(new Rect(w * 0.05f, h * 0.9f, w * 0.15f, h * 0.07f), "<"))
					step = modeCount - 1;
				if(GUI.Button(new Rect(w * 0.8f, h * 0.9f, w * 0.15f, h * 0.07f), ">"))
					step = 1;
				scoresMenuGUI.displayMode = (GameCenterHighScore)(((int)scoresMenuGUI.displayMode + step) % modeCount);
			}
			if(GUI.Button(new Rect(w * 0.3f, h * 0.9f, w * 0.4f, h * 0.07f), "Back"))
				Show(string.Empty);
		}
		else if(MenuState.Main == menuState)
			RenderMainButtons(w, h);
		else
			RenderWarp(w, h);
		GUI.EndGroup();
		
		aspectRatioDirector.RenderGUI();
	}
	
	private void RenderMainButtons(float w, float h)
	{
		float y = h * 0.3f;
		float rowHeight = h * 0.08f;
		
		if(SaveGameDirector.IsSavedGameValid())
		{
			if(GUI.Button(Cell(w, 0, 1, y, rowHeight), "Resume"))
				StartGame(GameType.Normal, SaveGameDirector.GetDifficulty(), SaveGameDirector.GetLevelID(), true, 0);
			y += rowHeight;
		}
		
		if(Choice(Cell(w, 0, 2, y, rowHeight), "Normal", GameType.Normal == gameType))
			gameType = GameType.Normal;
		if(Choice(Cell(w, 1, 2, y, rowHeight), "Endurance", GameType.Endurance == gameType))
			gameType = GameType.Endurance;
		y += rowHeight;
		if(Choice(Cell(w, 0, 2, y, rowHeight), "Alpha Boss Run", GameType.BossRun == gameType))
			gameType = GameType.BossRun;
		if(bravoRunUnlocked && Choice(Cell(w, 1, 2, y, rowHeight), "Bravo Boss Run", GameType.BossRunWithBoost == gameType))
			gameType = GameType.BossRunWithBoost;
		y += rowHeight;
		
		if(Choice(Cell(w, 0, 3, y, rowHeight), "Easy", MenuItemGameDifficulty.Easy == difficulty))
			difficulty = MenuItemGameDifficulty.Easy;
		if(Choice(Cell(w, 1, 3, y, rowHeight), "Medium", MenuItemGameDifficulty.Medium == difficulty))
			difficulty = MenuItemGameDifficulty.Medium;
		if(Choice(Cell(w, 2, 3, y, rowHeight), "Hard", MenuItemGameDifficulty.Hard == difficulty))
			difficulty = MenuItemGameDifficulty.Hard;
		y += rowHeight;
		
		if(GUI.Button(Cell(w, 0, bravoRunUnlocked ? 2 : 1, y, rowHeight), "Play"))
			StartGame(gameType, difficulty, FirstLevel(gameType), false, 0);
		if(bravoRunUnlocked && GUI.Button(Cell(w, 1, 2, y, rowHeight), "Warp"))
			menuState = MenuState.Warp;
		y += rowHeight * 1.5f;
		
		if(GUI.Button(Cell(w, 0, 3, y, rowHeight), "Options"))
			Show("OptionsMenuGUI");
		if(GUI.Button(Cell(w, 1, 3, y, rowHeight), "Scores"))
			Show("ScoresMenuGUI");
		if(GUI.Button(Cell(w, 2, 3, y, rowHeight), "Unlocks"))
			Show("UnlocksMenuGUI");
	}
	
	// The level warp: a boss run, then any of its levels; no best time is kept for a run warped into
	private void RenderWarp(float w, float h)
	{
		float y = h * 0.3f;
		float rowHeight = h * 0.08f;
		
		if(MenuState.Warp == menuState)
		{
			if(GUI.Button(Cell(w, 0, 1, y, rowHeight), "Alpha Boss Run"))
				WarpDrillDown(GameType.BossRun);
			if(bravoRunBeaten && GUI.Button(Cell(w, 0, 1, y + rowHeight, rowHeight), "Bravo Boss Run"))
				WarpDrillDown(GameType.BossRunWithBoost);
		}
		else
		{
			int first = FirstLevel(gameType);
			for(int level = first; level <= bossRunLevelCount; level++)
			{
				if(GUI.Button(Cell(w, (level - first) % 2, 2, y + rowHeight * ((level - first) / 2), rowHeight), "Level " + level))
					StartGame(gameType, difficulty, level, false, 1);
			}
		}
		
		if(GUI.Button(new Rect(w * 0.3f, h * 0.9f, w * 0.4f, h * 0.07f), "Back"))
			menuState = (MenuState.WarpDrillDown == menuState) ? MenuState.Warp : MenuState.Main;
	}
	
	private void WarpDrillDown(GameType bossRun)
	{
		gameType = bossRun;
		menuState = MenuState.WarpDrillDown;
	}
	
	// The Bravo Boss Run starts at its sixth level, as LevelDirector.FullRestartGame restarts it
	private int FirstLevel(GameType type)
	{
		return (GameType.BossRunWithBoost == type) ? LevelDirector.PLANETARY_BOSS_INTERVAL + 1 : 1;
	}
	
	// One of the columns of a row across the middle eight tenths of the view
	private Rect Cell(float w, int column, int columns, float y, float height)
	{
		float cellWidth = w * 0.8f / columns;
		return new Rect(w * 0.1f + column * cellWidth, y, cellWidth - 4, height - 4);
	}
	
	// A button that shows its option chosen in yellow
	private bool Choice(Rect r, string text, bool chosen)
	{
		GUI.color = chosen ? new Color(1, 1, 0, 1) : Color.white;
		bool pressed = GUI.Button(r, text);
		GUI.color = Color.white;
		return pressed;
	}
	
	// Sets up the PlayerPrefs that LevelDirector, Player and ConfigurationDirector read when the Game scene starts;
	// warped (1) marks a game that keeps no best time, no save and no Perfectionist for the level warped to
	private void StartGame(GameType type, MenuItemGameDifficulty gameDifficulty, int level, bool resume, int warped)
	{
		// Player restores a valid saved game into whatever game starts
		if(!resume)
			SaveGameDirector.DeleteSavedGame();
		LevelDirector.ResetLevelPlayerPrefs();
		PlayerPrefs.SetInt("GameType", (int)type);
		PlayerPrefs.SetInt("Difficulty", (int)gameDifficulty);
		PlayerPrefs.SetInt("NextLevel", level);
		PlayerPrefs.SetInt("BallsLostInLevel", 0);
		PlayerPrefs.SetInt("WarpOccurredSincePlay", warped);
		PlayerPrefs.SetInt("WarpedToThisLevel", warped);
		Application.LoadLevel("Game");
	}
	
	// Destroys the enemies in a hierarchy: each EnemyBase by its DestroyEnemy, another object tagged Enemy outright
	public static void DestroyEnemyRecurse(Transform t)
	{
		foreach(Transform child in t)
			DestroyEnemyRecurse(child);
		
		EnemyBase enemy = (EnemyBase)t.GetComponent("EnemyBase");
		if(null != enemy)
			enemy.DestroyEnemy();
		else if("Enemy" == t.tag)
			Destroy(t.gameObject);
	}
}
