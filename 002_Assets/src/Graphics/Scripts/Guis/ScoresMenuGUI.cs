/*
 * Shows online high scores with IMGUI over a 3D panel whose mesh bounds set the drawing rectangle.
 * OnShowGUI marks the panel visible, copies the saved player name for editing and invalidates the
 * cached scores. Update starts a download whenever scoring is enabled and the download status is
 * NotStarted. RenderGUI picks one screen from a chain of states: disabled, signing in, choosing a
 * name, downloading or failed, per-platform totals when displayMode is All, or else a scrolling
 * ranked list with the player's own best from PlayerPrefs beneath it. The side arrow meshes pulse
 * through their emission colour in every state.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class ScoresMenuGUI : MonoBehaviour
{
	public virtual void Start()
	{
		SkinDirector.PrepareGUIStyle(platformScoreStyle);
		SkinDirector.PrepareGUIStyle(platformScoreStyleSmall);
		scrollViewMobileTouchDirector.SetScrollSpeed(0.4f);
	}
	
	/// <summary>
	/// Reads the local best for the current mode; modes without a case, such as All, return null,
	/// and a missing key reads as 0.
	/// </summary>
	private string GetSelfHighScore()
	{
		string highScore = null;
		
		if(GameCenterHighScore.Standard == displayMode)
		{
			highScore = PlayerPrefs.GetInt("HighScore").ToString();
		}
		else if(GameCenterHighScore.Endurance == displayMode)
		{
			highScore = PlayerPrefs.GetInt("EnduranceHighScore").ToString();
		}
		else if(GameCenterHighScore.EnduranceKills == displayMode)
		{
			highScore = PlayerPrefs.GetInt("EnduranceKillRecord").ToString();
		}
		else if(GameCenterHighScore.BossRun == displayMode)
		{
			// Times are stored as an int in hundredths of a second: 12345 gives ms 45 and 123
			// whole seconds, which is 2 minutes 3 seconds, shown as "2:03.45".
			int bestTime = PlayerPrefs.GetInt("BossRunBestTime");
			
			int ms = (bestTime % 100);
			int seconds = (bestTime / 100) % 60;
			int minutes = (bestTime / 100) / 60;
				
			highScore = String.Format("{0}:{1:D2}.{2:D2}",minutes, seconds, ms);
		}
		else if(GameCenterHighScore.BossRunNormal == displayMode)
		{
			int bestTime = PlayerPrefs.GetInt("BossRunBravoBestTime");
			
			int ms = (bestTime % 100);
			int seconds = (bestTime / 100) % 60;
			int minutes = (bestTime / 100) / 60;
				
			highScore = String.Format("{0}:{1:D2}.{2:D2}",minutes, seconds, ms);
		}
		
		return highScore;
	}
	
	public virtual void OnShowGUI( string componentName )
	{
		if("ScoresMenuGUI" == componentName)
		{
			isVisible = true;
			newPlayerName = GlobalScoreDirector.SelfPlayerName;
			GlobalScoreDirector.InvalidateScores();
		}
		else
			isVisible = false;
		
		// Reset on every call, so the panel fades in again whenever it is shown.
		alpha = 0;
	}
	
	public virtual void Update()
	{		
		// This runs every frame even while the panel is hidden, so a download can start before the
		// scores panel is opened.
		if(GlobalScoreDirector.DoesExist && GlobalScoreDirector.IsEnabled)
		{
			if(GameCenterStatus.NotStarted == GlobalScoreDirector.DownloadStatus)
				GlobalScoreDirector.DownloadScores();
		}
	}
	
	private string GetWaitText( string s )
	{
		int timeSinceStart = ((int) Time.timeSinceLevelLoad);
		string waitingText = null;
		// Cycles once per second through one, two or three dots and then none; at 6.7 seconds
		// since level load, 6 % 4 = 2 gives "Please wait...".
		int waitCycle = timeSinceStart % 4;
		if(0 == waitCycle)
		{
			waitingText = RuntimeServices.op_Addition(s, ".");
		}
		else
		{
			if(1 == waitCycle)
			{
				waitingText = RuntimeServices.op_Addition(s, "..");
			}
			else
			{
				if(2 == waitCycle)
				{
					waitingText = RuntimeServices.op_Addition(s, "...");
				}
				else
				{
					waitingText = s;
				}
			}
		}
		
		return waitingText;
	}
	
	public virtual void RenderGUI( float sx, float sy, AspectRatioDirector aspectRatioDirector )
	{
		GUI.skin = guiSkin;
		
		// The panel reaches full opacity in about a third of a second, or at once after a frame
		// longer than half a second; alpha is only applied in the ranked-list branch.
		if(Time.deltaTime <= 0.5f)
		{
			alpha += Time.deltaTime * 3f;
			if(alpha > 1)
				alpha = 1;
		}
		else
			alpha = 1;
			
		// blinkAmount swings between 0.3 and 1.0 for the scroll arrows, and arrowAmount between
		// 0.15 and 0.85 for the side arrow emission; both hold at 1 while timeScale is below 0.1.
		float blinkAmount = Time.timeScale < 0.1f ? 1 : 0.65f + 0.35f * Mathf.Sin(Time.time * 3f);
		float arrowAmount = Time.timeScale < 0.1f ? 1 : 0.5f + 0.35f * Mathf.Sin(Time.time * 3f);
		Color emitColor = new Color(arrowAmount, arrowAmount, arrowAmount, 1);
		leftArrow.material.SetColor("_Emission", emitColor);
		rightArrow.material.SetColor("_Emission", emitColor);
		
		Rect screenRect = new Rect();
			
		// Local mesh bounds go to world space, then to screen space; y is flipped because GUI
		// coordinates grow downward, and the ad banner height is taken off. Both boundingTransform
		// and boundingMesh must be assigned here.
		Vector3 minCoords = aspectRatioDirector.WorldToScreenPoint(boundingTransform.TransformPoint(boundingMesh.mesh.bounds.min));
		Vector3 maxCoords = aspectRatioDirector.WorldToScreenPoint(boundingTransform.TransformPoint(boundingMesh.mesh.bounds.max));
		screenRect = new Rect(minCoords.x, Screen.height - maxCoords.y - AdDirector.GetBannerHeight(), maxCoords.x - minCoords.x, maxCoords.y - minCoords.y);
		
		float playerScoreHeight = 0;
		
		// The branches are checked in order, so a missing player name is asked for before any
		// download status is shown, and score views appear only after a successful download.
		if(!GlobalScoreDirector.IsEnabled)
		{
			GUI.Label(new Rect(screenRect.x, screenRect.y, screenRect.width, screenRect.height), "Global high score integration is currently disabled.", fullTextStyle);
		}
		else if((GameCenterStatus.InProgress) == GlobalScoreDirector.GameCenterAuthenticationStatus)
		{
			GUI.Label(new Rect(screenRect.x, screenRect.y, screenRect.width, screenRect.height), GetWaitText("Please wait"), fullTextStyle);
		}
		else if(GlobalScoreDirector.SelfPlayerName.Length == 0)
		{
			// The name-entry form has a prompt in the top quarter, a 40-pixel-high text field at
			// 80% width centred below it, then a Submit button; each y step is a fraction of the
			// panel height.
			float posY = screenRect.y;
			
			float width = screenRect.width * 0.8f;
			
			GUI.Label(new Rect(screenRect.x, posY, screenRect.width, screenRect.height/4), "Please choose a player name to enable online high scoring.", fullTextStyle);
			posY += screenRect.height/2.5f;
			newPlayerName = GUI.TextField(new Rect(screenRect.x + (screenRect.width-width)/2, posY, width, 40), newPlayerName, 32);
			posY += screenRect.height/3.25f;
			if(GUI.Button(new Rect(screenRect.x + (screenRect.width-width)/2, posY, width, screenRect.height/4), "Submit"))
			{
				// Only Submit sends the name to GlobalScoreDirector; if the stored name is still
				// empty, this form shows again on the next frame.
				GlobalScoreDirector.SelfPlayerName = newPlayerName;
			}
		}
		else if((GameCenterStatus.Succeeded) != GlobalScoreDirector.DownloadStatus)
		{
			if(GameCenterStatus.Failed == GlobalScoreDirector.DownloadStatus)
			{
				GUI.Label(new Rect(screenRect.x, screenRect.y, screenRect.width, screenRect.height), RuntimeServices.op_Addition("Failed to download high scores: ", GlobalScoreDirector.DownloadStatusFailureReason), fullTextStyle);
			}
			else
			{
				GUI.Label(new Rect(screenRect.x, screenRect.y, screenRect.width, screenRect.height), GetWaitText("Please wait"), fullTextStyle);
			}
		}
		else if((GameCenterHighScore.All) == displayMode)
		{
			// Four fixed rows, one per platform total from GetPlatformScore(0..3); row 0 uses
			// platformScoreStyle and the rest platformScoreStyleSmall. Each group makes its row's
			// coordinates relative to the row's top-left corner.
			float tickSize = screenRect.height/4;
			for(int i=0; i < 4; i++)
			{
				GUI.BeginGroup(new Rect(screenRect.xMin, screenRect.yMin + playerScoreHeight, screenRect.width - 12, tickSize));
				
				GlobalPlatformScore totalScore = GlobalScoreDirector.GetPlatformScore(i);
				
				Texture2D tex = null;
				GlobalScorePlatform globalScorePlatform = totalScore.Platform;
				if((GlobalScorePlatform.iOS) == globalScorePlatform)
				{
					tex = iOSTex;
				}
				else
				{
					if((GlobalScorePlatform.Android) == globalScorePlatform)
					{
						tex = droidTex;
					}
					else
					{
						if((GlobalScorePlatform.Windows) == globalScorePlatform)
						{
							tex = winTex;
						}
						else
						{
							if((GlobalScorePlatform.OSX) == globalScorePlatform)
							{
								tex = osXTex;
							}
						}
					}
				}
				
				GUI.DrawTexture(new Rect((screenRect.width - 12)*0.08f, tickSize*0.23f, tickSize*0.4f, tickSize*0.5f), tex);
				GUI.Label(new Rect((screenRect.width - 12)*0.3f, 0, screenRect.width*0.65f, tickSize), totalScore.FormattedValue, 0 != i ? platformScoreStyleSmall : platformScoreStyle);
				GUI.EndGroup();
				
				playerScoreHeight = playerScoreHeight + tickSize;
			}
		}
		else
		{
			// Shifts the list 18 pixels left: setting xMin widens the rect by 18, and setting xMax
			// narrows it back, so the width is unchanged.
			screenRect.xMin = screenRect.xMin - 18;
			screenRect.xMax = screenRect.xMax - 18;
			
			scrollPosition = scrollViewMobileTouchDirector.UpdateScrollPos();
			
			// Use temp, otherwise "cannot assign to readonly property"
			float fadeProgress = alpha;
			Color tmpColor = GUI.color;
			tmpColor.a = fadeProgress;
			GUI.color = tmpColor;
			
			// Eight rows fit in view, each an eighth of the panel height, with 15% of a row set
			// aside as a gap.
			int scoreCount = GlobalScoreDirector.GetScoreCount(displayMode);
			
			int numScoresToShow = 8;
			
			float tickHeight = screenRect.height / numScoresToShow;
			float tickGap = tickHeight * 0.15f;
			float tickSize = tickHeight - tickGap;
			Rect tickRect = new Rect(0, 0, screenRect.width - 12, tickHeight);
			
			Rect tickTextBlankRect = new Rect(0, 0, tickRect.width, tickSize);
			
			//---------------Scroll up/down buttons--------------
			float scrollUpDownHeight = screenRect.height * 0.1f;
			Rect scrollUpButtonRect = new Rect(sx * 0.5f - scrollUpDownHeight * 0.5f, screenRect.yMin - scrollUpDownHeight, scrollUpDownHeight, scrollUpDownHeight);
			Rect scrollDownButtonRect = new Rect(scrollUpButtonRect.xMin, screenRect.yMax, scrollUpDownHeight, scrollUpDownHeight);
			
			GUI.color = new Color(blinkAmount, blinkAmount, blinkAmount, blinkAmount);
			if(scrollPosition.y > 0)
				GUI.DrawTexture(scrollUpButtonRect, upTex);
			
			// Example: a 400-pixel panel with 50-pixel rows and 20 scores has 1000 pixels of
			// content, so the down arrow shows until the scroll offset reaches 600.
			if(scrollPosition.y + screenRect.height < tickHeight * scoreCount)
				GUI.DrawTexture(scrollDownButtonRect, downTex);
			
			// Restores the colour captured before the arrows, so the text and list use the fade
			// alpha rather than the blink value.
			GUI.color = tmpColor;
			
			// The player's own best sits below the down-arrow slot and comes from PlayerPrefs, not
			// from the downloaded list.
			GUI.Label(new Rect(screenRect.xMin, screenRect.yMax + scrollUpDownHeight, screenRect.width*1.1f, sy*0.06f), RuntimeServices.op_Addition("Your best: ", GetSelfHighScore()), fullTextStyle);
			
			// The content is as tall as all rows together; this view is closed by
			// GUI.EndScrollView after the loop.
			scrollPosition = scrollViewMobileTouchDirector.BeginScrollView(screenRect, new Rect(0, 0, screenRect.width * 0.9f, tickHeight * scoreCount));
			
			for(int i=0; i < scoreCount; i++)
			{
				// Rows outside the visible window are skipped, but playerScoreHeight still
				// advances so later rows keep their positions. With 50-pixel rows, scroll 120 and
				// a 400-pixel view, row 2 spans 100 to 150, giving 30 > 0 and -20 < 400, so it is
				// drawn; row 1 ends at 100, giving -20, so it is not.
				if(tickRect.y + playerScoreHeight + tickHeight - scrollPosition.y > 0 && tickRect.y + playerScoreHeight - scrollPosition.y < screenRect.height)
				{
					GUI.BeginGroup(new Rect(tickRect.x, tickRect.y + playerScoreHeight, tickRect.width, tickRect.height));
					
					GlobalScore s = GlobalScoreDirector.GetScore(i, displayMode);
					
					// Icons mark only scores from other platforms; a platform outside the four
					// known values leaves tex null and draws no icon.
					if(s.Platform != GlobalScoreDirector.SelfScorePlatform)
					{
						Texture2D tex = null;
						GlobalScorePlatform platform = s.Platform;
						if((GlobalScorePlatform.iOS) == platform)
						{
							tex = iOSTex;
						}
						else
						{
							if((GlobalScorePlatform.Android) == platform)
							{
								tex = droidTex;
							}
							else
							{
								if((GlobalScorePlatform.Windows) == platform)
								{
									tex = winTex;
								}
								else
								{
									if((GlobalScorePlatform.OSX) == platform)
									{
										tex = osXTex;
									}
								}
							}
						}
						
						if(null != tex)
							GUI.DrawTexture(new Rect(tickRect.width*0.08f, tickRect.height*0.23f, tickRect.height*0.4f, tickRect.height*0.5f), tex);
					}
					
					// The rank is the list index plus one, so the first entry shows "1.".
					GUI.Label(new Rect(tickRect.width*0.15f, 0, tickRect.width, tickRect.height), RuntimeServices.op_Addition((i+1).ToString(), "."));
					GUI.Label(new Rect(tickRect.width*0.26f, 0, tickRect.width*0.5f, tickRect.height), s.PlayerName, nameStyle);
					GUI.Label(new Rect(tickRect.width*0.6f, 0, tickRect.width*0.35f, tickRect.height), s.FormattedValue, scoreStyle);
		
					GUI.EndGroup();
				}
				
				playerScoreHeight = playerScoreHeight + tickHeight;
			}
			
			GUI.EndScrollView();
		}
	}
	
	public new virtual void Main()
	{
	}
	
	public GUISkin guiSkin;
	
	public Transform boundingTransform;
	
	public MeshFilter boundingMesh;
	
	public ScrollViewMobileTouchDirector scrollViewMobileTouchDirector;
	
	public bool isVisible;
	
	public GUIStyle nameStyle;
	
	public GUIStyle scoreStyle;
	
	public GUIStyle platformScoreStyle;
	
	public GUIStyle platformScoreStyleSmall;
	
	public GUIStyle fullTextStyle;
	
	/// <summary>
	/// Chooses both the PlayerPrefs key behind "Your best" and which downloaded list is shown; All
	/// switches RenderGUI to the per-platform totals.
	/// </summary>
	public GameCenterHighScore displayMode = GameCenterHighScore.Standard;
	
	[NonSerialized]
	private Vector2 scrollPosition = Vector2.zero;
	
	public MeshRenderer leftArrow;
	
	public MeshRenderer rightArrow;
	
	public Texture2D upTex;
	
	public Texture2D downTex;
	
	public Texture2D droidTex;
	
	public Texture2D iOSTex;
	
	public Texture2D winTex;
	
	public Texture2D osXTex;
	
	[NonSerialized]
	private float alpha;
	
	[NonSerialized]
	private bool hasInitializedGameCenter;
	
	/// <summary>
	/// The edited name buffer, seeded from GlobalScoreDirector in OnShowGUI and sent back only on
	/// Submit.
	/// </summary>
	[NonSerialized]
	private string newPlayerName = string.Empty;
}
