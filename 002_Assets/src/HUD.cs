/*
 * Draws the in-game heads-up display on each GUI pass: a score bar with optional global rank, the
 * ball count and a Menu button, a fading game-over panel with Restart and Quit, then the game menu
 * column and the achievement overlay. Start attaches an aspect-ratio helper to the main camera.
 * OnGUI wraps all HUD drawing in that helper's pixelRect group, so RenderGUI works in coordinates
 * relative to it. Whether the score bar shows is re-read from AchievementDirector at start and on
 * OnAchievementsUpdated, while OnGameOver latches the game-over panel on.
 */
using System;

[System.Serializable]
public class HUD : UnityEngine.MonoBehaviour {
	public bool showGameOverButtons;
	private bool showUI;

	public AspectRatioDirector aspectRatioDirector;
	public UnityEngine.GUISkin uiSkin;
	
	public LevelDirector levelDirector;
	public UnityEngine.Texture2D gradient;
	public UnityEngine.Texture2D ball;
	public UnityEngine.GUIStyle emptyButtonStyle;
	public GameMenu gameMenu;
	public UnityEngine.Texture2D blackGround;
	public UnityEngine.Texture2D heyZapButton;
	private float gameOverButtonAlpha;
	public Player player;
	public AchievementDirector achievementDirector;
	
	public UnityEngine.Material hudTimeMaterial;
	public UnityEngine.GameObject scoreBack;
	
	public HUD() {}
	
	public virtual void Start() {
		// The helper's pixelRect is read on every OnGUI, so Start must have run before the first
		// GUI pass.
		aspectRatioDirector = AspectRatioDirector.AddToGameObject(UnityEngine.Camera.main.gameObject);
		
		showUI = AchievementDirector.IsFirstPersonPlayEnabled();

		// Only the two time-trial modes swap the score background material; other modes keep
		// whatever material is assigned.
		GameType gameType = levelDirector.GetCurrentGameType();
		if(gameType == GameType.TimeTrial || gameType == GameType.VersusTimeTrial) {
			scoreBack.renderer.material = hudTimeMaterial;
		}
	}
	
	public virtual void OnAchievementsUpdated() {
		showUI = AchievementDirector.IsFirstPersonPlayEnabled();
	}
	
	public virtual void OnGameOver() {
		showGameOverButtons = true;
	}
	
	public virtual void OnGUI() {
		gameMenu.QueryMenuButton();
		
		//
		// HUD
		//
		UnityEngine.GUI.BeginGroup(aspectRatioDirector.pixelRect);
		// Inside BeginGroup the group's top-left is (0,0), so RenderGUI receives only the group's
		// width and height and lays everything out from them.
		RenderGUI(aspectRatioDirector.pixelRect.width, aspectRatioDirector.pixelRect.height);
		UnityEngine.GUI.EndGroup();

		// The instructions are drawn after the group is closed, so their coordinates are not
		// offset by the group origin even though they get the group's size.
		if(player.firstTimeInstructions.enabled)
			player.firstTimeInstructions.RenderGUI(aspectRatioDirector.pixelRect.width, aspectRatioDirector.pixelRect.height);
		
		if(aspectRatioDirector.enabled)
			aspectRatioDirector.RenderGUI();
	}
	
	private void RenderGUI(float sx, float sy) {
		if(showUI) {
			UnityEngine.GUI.skin = uiSkin;
			
			// The top strip is 6% of the group height, e.g. 36 px when sy is 600; the gradient,
			// score, ball icon and Menu button all share it.
			float boundHeight = sy * 0.06f;
			UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(0,0,sx,boundHeight));
			UnityEngine.GUI.color = new UnityEngine.Color(0.0f, 0.0f, 0.0f, 0.5f);
			UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0,0,sx*0.8f,boundHeight),gradient);
			UnityEngine.GUI.color = new UnityEngine.Color(1,1,1,1);
			
			GameCenterHighScore type = GlobalScoreDirector.GetHighScoreTypeFromGameType(levelDirector.GetCurrentGameType());
			UnityEngine.Rect pixelRect = new UnityEngine.Rect(0,0,sx,boundHeight);
			
			if(ConfigurationDirector.CanShowRankInGame(type)) {
				// Converting to zero-based makes any returned rank of 1 or more pass the test
				// below, while 0 or less falls back to the plain score label.
				int rank = GlobalScoreDirector.GetGlobalRank(type) - 1;
				if(rank > -1) {
					string rankStr = (rank+1).ToString();
					// The teens are checked before the last digit, so 112 gives "112th", while 22
					// gives "22nd" and 101 gives "101st".
					if(11 <= (rank+1)%100 && (rank+1)%100 <= 13)
						rankStr += "th";
					else if(1 == (rank+1)%10)
						rankStr += "st";
					else if(2 == (rank+1)%10)
						rankStr += "nd";
					else if(3 == (rank+1)%10)
						rankStr += "rd";
					else
						rankStr += "th";
					
					UnityEngine.GUI.color = new UnityEngine.Color(1.0f, 1.0f, 0.0f, 1.0f);
					UnityEngine.GUI.Label(pixelRect, "Score: " + player.GetScore().ToString() + " (" + rankStr + ")");
					UnityEngine.GUI.color = new UnityEngine.Color(1.0f, 1.0f, 1.0f, 1.0f);
				} else
					UnityEngine.GUI.Label(pixelRect, "Score: " + player.GetScore().ToString());
			}
			else
				UnityEngine.GUI.Label(new UnityEngine.Rect(0,0,sx,boundHeight), "Score: " + player.GetScore().ToString());
			
			// The ball icon starts at 60% of the width and is drawn 1.8 times as wide as it is
			// tall, scaled to the strip height.
			UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(sx*0.6f,boundHeight*0.1f,boundHeight*1.8f,boundHeight*0.8f),ball);
			UnityEngine.GUI.Label(new UnityEngine.Rect(sx*0.72f,0,sx,boundHeight),player.GetAvailableBallCount().ToString());
			// The Menu button fills the right 20% of the strip, the part the 80%-wide gradient
			// leaves uncovered.
			if(UnityEngine.GUI.Button(new UnityEngine.Rect(sx*0.8f,0,sx*0.2f,sy*0.06f),"Menu"))
				gameMenu.PauseGame(true);
			
			UnityEngine.GUI.EndGroup();
		}
		
		
		//
		// Game Over
		//
		if(showGameOverButtons && !gameMenu.isMainMenuVisible) {
			UnityEngine.GUI.skin = uiSkin;
				// The fade rises by 0.25 per second, reaching full opacity after 4 seconds, and is
				// clamped at 1.
				if(1.0f > gameOverButtonAlpha) {
					gameOverButtonAlpha += UnityEngine.Time.deltaTime * 0.25f;
					if(1.0f < gameOverButtonAlpha)
						gameOverButtonAlpha = 1.0f;
				}
			
			// The backdrop darkens only to 60% opacity, e.g. 0.3 when the fade is halfway.
			UnityEngine.GUI.color = new UnityEngine.Color(0.0f, 0.0f, 0.0f, UnityEngine.Mathf.Lerp(0.0f, 0.6f, gameOverButtonAlpha));
			UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, 0, sx, sy),blackGround);
			// The button size comes from height alone. With sy at 600, each button is 150x60;
			// Restart spans from center-180 to center-30 and Quit from center+30, leaving a 60 px
			// gap.
			UnityEngine.Rect buttonRect = new UnityEngine.Rect(0,0,sy*0.25f,sy*0.1f);
			float buttonTop = sy*0.62f;
			UnityEngine.GUI.color = new UnityEngine.Color(1.0f, 1.0f, 1.0f, gameOverButtonAlpha);
			if(UnityEngine.GUI.Button(new UnityEngine.Rect(sx*0.5f - buttonRect.width*1.2f, buttonTop, buttonRect.width, buttonRect.height),"Restart"))
				levelDirector.FullRestartGame();
			if(UnityEngine.GUI.Button(new UnityEngine.Rect(sx*0.5f + buttonRect.width*0.2f, buttonTop, buttonRect.width, buttonRect.height),"Quit")) {
				levelDirector.DestroyAllEnemiesPermanently();
				// Enemies are destroyed and the MainMenuSubmitScores flag is stored before
				// LoadLevel switches to the "Main" scene.
				UnityEngine.PlayerPrefs.SetInt("MainMenuSubmitScores", 1);
				UnityEngine.Application.LoadLevel("Main");
			}
		}
		
		if(gameMenu.isMainMenuVisible) {
			UnityEngine.GUI.color = new UnityEngine.Color(0.0f, 0.0f, 0.0f, 0.85f);
			// Uses Screen dimensions rather than sx and sy, so the dim covers a full screen's size
			// measured from the group origin.
			UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height),gameMenu.blackGround);
			UnityEngine.GUI.color = new UnityEngine.Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
		
		// The menu gets a centered 2:3 column, e.g. with sy at 600 it is 400 px wide and starts at
		// sx/2 - 200.
		float newSX = sy*0.6667f;
		UnityEngine.Rect fieldRect = new UnityEngine.Rect(sx*0.5f-newSX*0.5f,0,newSX,sy);
		UnityEngine.GUI.BeginGroup(fieldRect);
		gameMenu.RenderGUI(fieldRect.width, fieldRect.height);
		UnityEngine.GUI.EndGroup();
		
		// The achievement overlay is drawn last, so it sits on top of everything above.
		achievementDirector.RenderGUI(sx, sy);
	}
}
