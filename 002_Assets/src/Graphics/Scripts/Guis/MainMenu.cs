using System;
using UnityEngine;

// The Main scene's menu: starts a new game of the chosen type and difficulty, or resumes the saved one, and opens
// the Options, Scores and Unlocks screens, which their *MenuGUI components draw while shown
[Serializable]
public class MainMenu : MonoBehaviour
{
	public GUISkin guiSkin;
	
	public OptionsMenuGUI optionsMenuGUI;
	
	public ScoresMenuGUI scoresMenuGUI;
	
	public UnlocksMenuGUI unlocksMenuGUI;
	
	public AspectRatioDirector aspectRatioDirector;
	
	// The screen shown: the name of its *MenuGUI component, empty for the main buttons
	[NonSerialized]
	private string currentGUI = string.Empty;
	
	[NonSerialized]
	private string shownTree;
	
	[NonSerialized]
	private GameType gameType;
	
	[NonSerialized]
	private MenuItemGameDifficulty difficulty;
	
	[NonSerialized]
	private bool bravoRunUnlocked;
	
	public virtual void Start()
	{
		if(null == guiSkin)
			guiSkin = (GUISkin)Resources.Load("Skins/MainMenu");
		if(null == aspectRatioDirector)
			aspectRatioDirector = AspectRatioDirector.AddToGameObject(null != Camera.main ? Camera.main.gameObject : gameObject);
		if(null == optionsMenuGUI)
			optionsMenuGUI = (OptionsMenuGUI)FindObjectOfType(typeof(OptionsMenuGUI));
		if(null == scoresMenuGUI)
			scoresMenuGUI = (ScoresMenuGUI)FindObjectOfType(typeof(ScoresMenuGUI));
		if(null == unlocksMenuGUI)
			unlocksMenuGUI = (UnlocksMenuGUI)FindObjectOfType(typeof(UnlocksMenuGUI));
		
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
	
	// Winning the Alpha Boss Run (its best time is kept) or a feature code unlocking every feature opens the Bravo Boss Run
	public virtual void OnUpdateBravoRunMenu()
	{
		bravoRunUnlocked = 0 != PlayerPrefs.GetInt("BossRunBestTime", 0) || FeatureUnlockDirector.AllFeaturesUnlocked();
	}
	
	// Shows the 3D tree under "Menu Trees" that belongs to the screen (IntroDirector hides them all at first)
	public virtual void Update()
	{
		string tree = GetTreeName();
		if(tree == shownTree)
			return;
		shownTree = tree;
		GameObject trees = GameObject.Find("Menu Trees");
		if(null != trees)
		{
			foreach(Transform child in trees.transform)
				MeshDirector.ShowMeshRecurse(child.gameObject, tree == child.name, tree == child.name);
		}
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
		if(null != optionsMenuGUI)
			optionsMenuGUI.OnShowGUI(componentName);
		if(null != scoresMenuGUI)
			scoresMenuGUI.OnShowGUI(componentName);
		if(null != unlocksMenuGUI)
		{
			unlocksMenuGUI.OnUpdateGUIRegion(GetTreeName());
			unlocksMenuGUI.OnShowGUI(componentName);
		}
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
		if(0 == currentGUI.Length)
		{
			RenderMainButtons(w, h);
		}
		else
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
				StartGame(true);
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
		
		if(GUI.Button(Cell(w, 0, 1, y, rowHeight), "Play"))
			StartGame(false);
		y += rowHeight * 1.5f;
		
		if(null != optionsMenuGUI && GUI.Button(Cell(w, 0, 3, y, rowHeight), "Options"))
			Show("OptionsMenuGUI");
		if(null != scoresMenuGUI && GUI.Button(Cell(w, 1, 3, y, rowHeight), "Scores"))
			Show("ScoresMenuGUI");
		if(null != unlocksMenuGUI && GUI.Button(Cell(w, 2, 3, y, rowHeight), "Unlocks"))
			Show("UnlocksMenuGUI");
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
	
	// Sets up the PlayerPrefs that LevelDirector, Player and ConfigurationDirector read when the Game scene starts
	private void StartGame(bool resume)
	{
		Show(string.Empty);
		LevelDirector.ResetLevelPlayerPrefs();
		PlayerPrefs.SetInt("BallsLostInLevel", 0);
		PlayerPrefs.SetInt("WarpedToThisLevel", 0);
		if(resume)
		{
			// Only normal games are saved
			PlayerPrefs.SetInt("GameType", (int)GameType.Normal);
			PlayerPrefs.SetInt("Difficulty", (int)SaveGameDirector.GetDifficulty());
			PlayerPrefs.SetInt("NextLevel", SaveGameDirector.GetLevelID());
		}
		else
		{
			// Player restores a valid saved game into whatever game starts
			SaveGameDirector.DeleteSavedGame();
			PlayerPrefs.SetInt("GameType", (int)gameType);
			PlayerPrefs.SetInt("Difficulty", (int)difficulty);
			PlayerPrefs.SetInt("NextLevel", (GameType.BossRunWithBoost == gameType) ? 6 : 1);
		}
		Application.LoadLevel("Game");
	}
	
	// Destroys an enemy and the enemies under it; other objects go as they are
	public static void DestroyEnemyRecurse(Transform t)
	{
		foreach(Transform child in t)
			DestroyEnemyRecurse(child);
		
		EnemyBase enemy = (EnemyBase)t.GetComponent("EnemyBase");
		if(null != enemy)
			enemy.DestroyEnemy();
		else
			Destroy(t.gameObject);
	}
}
