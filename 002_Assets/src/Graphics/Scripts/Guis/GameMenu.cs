using System;
using UnityEngine;

// The in-game pause menu, drawn by the HUD: the HUD's "Menu" button or the menu key pauses the game; then resume,
// the Options and (in-game) Unlocks screens, or quit to the main menu
[Serializable]
public class GameMenu : MonoBehaviour
{
	public bool isMainMenuVisible;
	
	// The HUD darkens the game with it while the menu shows
	public Texture2D blackGround;
	
	public GUISkin guiSkin;
	
	public OptionsMenuGUI optionsMenuGUI;
	
	public UnlocksMenuGUI unlocksMenuGUI;
	
	public AspectRatioDirector aspectRatioDirector;
	
	// The screen shown: the name of its *MenuGUI component, empty for the pause buttons
	[NonSerialized]
	private string currentGUI = string.Empty;
	
	[NonSerialized]
	private bool menuButtonPressed;
	
	[NonSerialized]
	private bool applicationPaused;
	
	public virtual void Start()
	{
		if(null == guiSkin)
			guiSkin = (GUISkin)Resources.Load("Skins/GameMenu");
		if(null == aspectRatioDirector)
			aspectRatioDirector = AspectRatioDirector.AddToGameObject(null != Camera.main ? Camera.main.gameObject : gameObject);
		if(null != unlocksMenuGUI)
			unlocksMenuGUI.inGame = true;
	}
	
	public virtual void Update()
	{
		// The phone's back or menu key; Escape on a desktop
		if(Input.GetKeyDown("escape") || Input.GetKeyDown("menu"))
			menuButtonPressed = true;
	}
	
	// Called from the HUD's OnGUI: the HUD's Menu button pauses (the top bar draws its own in first person play); the
	// menu key pauses, steps back from a screen, or resumes
	public virtual void QueryMenuButton()
	{
		Rect view = aspectRatioDirector.pixelRect;
		if(!isMainMenuVisible && !AchievementDirector.IsFirstPersonPlayEnabled() &&
			GUI.Button(new Rect(view.x + view.width * 0.8f, view.y, view.width * 0.2f, view.height * 0.06f), "Menu"))
			PauseGame(true);
		if(!menuButtonPressed)
			return;
		menuButtonPressed = false;
		if(!isMainMenuVisible)
			PauseGame(true);
		else if(0 != currentGUI.Length)
			Show(string.Empty);
		else
			PauseGame(false);
	}
	
	public virtual void PauseGame(bool pause)
	{
		if(!pause && 0 != currentGUI.Length)
			Show(string.Empty);
		isMainMenuVisible = pause;
		Time.timeScale = pause ? 0 : ConfigurationDirector.GetGameSpeed();
	}
	
	// "Pause on Restore" (Options): coming back to the game finds it paused
	public virtual void OnApplicationPause(bool paused)
	{
		if(!paused && applicationPaused && 0 != PlayerPrefs.GetInt("PauseOnRestore", 1))
			PauseGame(true);
		applicationPaused = paused;
	}
	
	// UnlocksMenuGUI sends it when a feature code was taken; the Bravo Boss Run it may open is chosen in the main menu
	public virtual void OnUpdateBravoRunMenu()
	{
	}
	
	private void Show(string componentName)
	{
		currentGUI = componentName;
		if(null != optionsMenuGUI)
			optionsMenuGUI.OnShowGUI(componentName);
		if(null != unlocksMenuGUI)
			unlocksMenuGUI.OnShowGUI(componentName);
	}
	
	public virtual void RenderGUI(float sx, float sy)
	{
		if(!isMainMenuVisible)
			return;
		
		if("OptionsMenuGUI" == currentGUI)
			optionsMenuGUI.RenderGUI(sx, sy, aspectRatioDirector);
		else if("UnlocksMenuGUI" == currentGUI)
			unlocksMenuGUI.RenderGUI(sx, sy, aspectRatioDirector);
		
		GUI.skin = guiSkin;
		GUI.color = Color.white;
		Rect button = new Rect(sx * 0.2f, sy * 0.3f, sx * 0.6f, sy * 0.08f);
		if(0 != currentGUI.Length)
		{
			if(GUI.Button(new Rect(sx * 0.3f, sy * 0.88f, sx * 0.4f, sy * 0.08f), "Back"))
				Show(string.Empty);
			return;
		}
		
		if(GUI.Button(button, "Resume"))
			PauseGame(false);
		button.y += sy * 0.1f;
		if(null != optionsMenuGUI)
		{
			if(GUI.Button(button, "Options"))
				Show("OptionsMenuGUI");
			button.y += sy * 0.1f;
		}
		if(null != unlocksMenuGUI)
		{
			if(GUI.Button(button, "Unlocks"))
				Show("UnlocksMenuGUI");
			button.y += sy * 0.1f;
		}
		if(GUI.Button(button, "Quit"))
		{
			// As the HUD's game-over Quit does; a normal game's save stays for Resume
			Show(string.Empty);
			Time.timeScale = 1;
			LevelDirector levelDirector = LevelDirector.Get();
			if(null != levelDirector)
				levelDirector.DestroyAllEnemiesPermanently();
			PlayerPrefs.SetInt("MainMenuSubmitScores", 1);
			Application.LoadLevel("Main");
		}
	}
}
