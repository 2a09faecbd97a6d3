/*
 * Draws an options panel with IMGUI: flash-intensity, volume and speed sliders, an online-scores
 * toggle with a player name field, and a mobile-only pause toggle, all inside a scroll view driven
 * by scrollViewMobileTouchDirector. OnShowGUI acts as the switch. When its own name arrives, it
 * copies saved PlayerPrefs values into private fields; when another panel is shown while this one
 * was visible, it writes slider and score settings back and notifies configurationDirector.
 * RenderGUI works out the on-screen rectangle, fades the panel in and hands off to
 * RenderAllOptions, whose Draw helpers return the edited values. Toggles are saved as soon as they
 * change, sliders only when the panel is hidden.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class OptionsMenuGUI : MonoBehaviour
{
	public virtual void Start()
	{
		SkinDirector.CorrectFontSizes();
		SkinDirector.PrepareGUIStyle(guiSmall_LeftAlign);
		
		musicDirector = MusicDirector.Get();
	}
	
	public virtual void OnShowGUI( string componentName )
	{
		if("OptionsMenuGUI" == componentName)
		{
			// Saved values win; the ConfigurationDirector getters only supply defaults for keys
			// never stored, and speed defaults to 1, the middle of its 0.5 to 1.5 slider range.
			sfxVolumeSlider = PlayerPrefs.GetFloat("SFXVolume", ConfigurationDirector.GetSFXVolume());
			musicVolumeSlider = PlayerPrefs.GetFloat("MusicVolume", ConfigurationDirector.GetMusicVolume());
			specialFXSlider = PlayerPrefs.GetFloat("FlashIntensity", ConfigurationDirector.GetFlashIntensity());
			speedSlider = PlayerPrefs.GetFloat("Speed", 1f);
			// Booleans are stored as ints, any non-zero value meaning true, and default to 1 when
			// missing; DrawToggle writes them back as 0 or 1.
			showRankToggle = ( 0 != PlayerPrefs.GetInt("CanShowRankInGame", 1) );
			pauseToggle = ( 0 != PlayerPrefs.GetInt("PauseOnRestore", 1) );
			gameCenterToggle = ( 0 != PlayerPrefs.GetInt("UseGameCenter", 1) );
			highScoreDirectorToggle = GlobalScoreDirector.IsEnabled;
			highScoreDirectorPlayerName = GlobalScoreDirector.SelfPlayerName;
			isVisible = true;
		}
		else if(isVisible)
		{
			// Reached only when another panel is named after this one was visible, so switching
			// between two other panels never overwrites prefs with stale fields.
			PlayerPrefs.SetFloat("SFXVolume", sfxVolumeSlider);
			PlayerPrefs.SetFloat("MusicVolume", musicVolumeSlider);
			PlayerPrefs.SetFloat("FlashIntensity", specialFXSlider);
			PlayerPrefs.SetFloat("Speed", speedSlider);
			GlobalScoreDirector.IsEnabled = highScoreDirectorToggle;
			GlobalScoreDirector.SelfPlayerName = highScoreDirectorPlayerName;
			isVisible = false;
			
			// The notification comes after all PlayerPrefs writes and GlobalScoreDirector updates,
			// so it runs with the new values already stored; without a configurationDirector the
			// values are still saved.
			if(null != configurationDirector)
				configurationDirector.OnConfigurationUpdated();
		}
		
		// Every call resets the fade, whichever panel is named, so the next RenderGUI starts from
		// transparent.
		alpha = 0;
	}
	
	public virtual void RenderGUI( float sx, float sy, AspectRatioDirector aspectRatioDirector )
	{
		// Touch scrolling is re-armed only once every finger is lifted; a slider or toggle change
		// turns it off, so a drag that moves a control does not also scroll the list until the
		// touch ends.
		if(Input.touches.Length == 0)
			enableTouchScrolling = true;
		
		if(enableTouchScrolling)
			scrollPosition = scrollViewMobileTouchDirector.UpdateScrollPos();
		
		Rect screenRect = new Rect();

		// With a bounding transform, the panel follows the 3D mesh: its local bounds corners go to
		// world space, then to screen space, and y is flipped because GUI coordinates grow
		// downward, with the ad banner height taken off. Otherwise boundingRect is scaled by sx
		// horizontally and sy vertically.
		if(null != boundingTransform)
		{
			Vector3 minCoords = aspectRatioDirector.WorldToScreenPoint(boundingTransform.TransformPoint(boundingMesh.mesh.bounds.min));
			Vector3 maxCoords = aspectRatioDirector.WorldToScreenPoint(boundingTransform.TransformPoint(boundingMesh.mesh.bounds.max));
			screenRect = new Rect(minCoords.x, Screen.height - maxCoords.y - AdDirector.GetBannerHeight(), maxCoords.x - minCoords.x, maxCoords.y - minCoords.y);
		}
		else
		{
			screenRect = new Rect(boundingRect.xMin * sx, boundingRect.yMin * sy, boundingRect.width * sx, boundingRect.height * sy);
		}
		
		// The panel fades in at 3 units per second, reaching full opacity after about a third of a
		// second; a frame longer than half a second jumps straight to opaque.
		if(Time.deltaTime <= 0.5f)
		{
			alpha += Time.deltaTime * 3f;
			if(alpha > 1)
				alpha = 1;
		}
		else
			alpha = 1;
		
		float fadeProgress = alpha;
		GUI.color = new Color(fadeProgress, fadeProgress, fadeProgress, fadeProgress);
		RenderAllOptions(sx, sy, screenRect);
	}
	
	private void RenderAllOptions( float sx, float sy, Rect screenRect )
	{
		GUI.skin = guiSkin;
		
		// Four rows fit in the visible area, so each row is a quarter of its height. totalSize
		// counts seven content rows (plus two for social, one for Game Center) for the
		// scroll-arrow test.
		int numOptions = 4;
		
		bool gameCenterEnabled = false;
		
		bool socialEnabled = false;
		
		int totalSize = 7 + (socialEnabled ? 2 : 0) + (gameCenterEnabled ? 1 : 0);
		
		float size = screenRect.height / numOptions;
		Rect r = new Rect(0, 0, (screenRect.width - 40), size);
		
		// The arrows are squares one tenth of the panel height, centred on x = sx/2, with the up
		// arrow just above the panel and the down arrow just below it.
		float scrollUpDownHeight = screenRect.height * 0.1f;
		Rect scrollUpButtonRect = new Rect(sx * 0.5f - scrollUpDownHeight * 0.5f, screenRect.yMin - scrollUpDownHeight, scrollUpDownHeight, scrollUpDownHeight);
		Rect scrollDownButtonRect = new Rect(scrollUpButtonRect.xMin, screenRect.yMax, scrollUpDownHeight, scrollUpDownHeight);
		
		if(ConfigurationDirector.IsMobile())
		{
			// Arrows pulse between 0.3 and 1.0 brightness but stay solid while timeScale is below
			// 0.1.
			float blinkAmount = Time.timeScale < 0.1f ? 1 : 0.65f + 0.35f * Mathf.Sin(Time.time * 3f);
			GUI.color = new Color(blinkAmount, blinkAmount, blinkAmount, blinkAmount);
			if(scrollPosition.y > 0)
				GUI.DrawTexture(scrollUpButtonRect, upTex);
			
			// Example: a 400-pixel panel gives 100-pixel rows and 700 pixels of content, so the
			// down arrow shows at scroll 0 and disappears once scroll reaches 300.
			if(scrollPosition.y + screenRect.height < size * totalSize)
				GUI.DrawTexture(scrollDownButtonRect, downTex);
				
			// GUI.color is set back to opaque white here, so on mobile the rows below are drawn at
			// full opacity rather than at the fade value.
			GUI.color = new Color(1,1,1,1);
		}
		
		GUILayout.BeginArea(screenRect);
		// The scroll view opened through scrollViewMobileTouchDirector is closed by
		// GUILayout.EndScrollView below; the two must stay paired inside BeginArea/EndArea.
		scrollPosition = scrollViewMobileTouchDirector.BeginScrollView();
		
		// SpecialFX
		specialFXSlider = DrawSlider(specialFXSlider, r, "Special FX");
		
		// SFX
		sfxVolumeSlider = DrawSlider(sfxVolumeSlider, r, "SFX Volume");
		
		// Music
		musicVolumeSlider = DrawSlider(musicVolumeSlider, r, "Music Volume");
		
		// Speed
		speedSlider = DrawSlider(speedSlider, r, "Speed", 0.5f, 1.5f);
		
		// This toggle writes "GameCenterDirectorEnabled" to PlayerPrefs at once, but its value
		// only reaches GlobalScoreDirector.IsEnabled when the panel is hidden.
		highScoreDirectorToggle = DrawToggle(highScoreDirectorToggle, r, "Online\nScores", "GameCenterDirectorEnabled");
		highScoreDirectorPlayerName = DrawText(highScoreDirectorPlayerName, r, "Player Name");
		// Facebook
		if(socialEnabled)
			facebookToggle = DrawToggle(facebookToggle, r, "Facebook\nIntegration", "FacebookEnabled");
		
		// Twitter
		if(socialEnabled)
			twitterToggle = DrawToggle(twitterToggle, r, "Twitter\nIntegration", "TwitterEnabled");
			
		// Pause on restore
		if(ConfigurationDirector.IsMobile())
			pauseToggle = DrawToggle(pauseToggle, r, "Pause on\nRestore", "PauseOnRestore");
		
		// Game Center
		if(gameCenterEnabled)
			gameCenterToggle = DrawToggle(gameCenterToggle, r, "Game\nCenter", "UseGameCenter");
		
		GUILayout.EndScrollView();
		GUILayout.EndArea();
	}
	
	private float DrawSlider( float tickValue, Rect r, string name )
	{
		return DrawSlider(tickValue, r, name, 0, 1);
	}
	
	private float DrawSlider( float tickValue, Rect r, string name, float min, float max )
	{
		// The label shows the value times 100, truncated: 0.756 shows 75%, and speed 1.25 shows
		// 125%.
		int valueToShow = ((int) (tickValue * 100));
		
		GUILayout.BeginHorizontal(
			GUILayout.Height(r.height));
			
		GUILayout.BeginVertical(
			GUILayout.Width(r.width/2));
		
		GUILayout.Space(r.height/8);
		GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(name, "\n"), valueToShow.ToString()), "%"), guiSmall_LeftAlign);
		GUILayout.EndVertical();
			
		GUILayout.BeginVertical(
			GUILayout.Width(r.width/2));
		float result = GUILayout.HorizontalSlider(tickValue, min, max);
		
		// A change gives immediate feedback: SFX volume plays the attached AudioSource at the new
		// volume, and music volume goes to musicDirector. Nothing is saved until OnShowGUI hides
		// the panel.
		if(result != tickValue)
		{
			enableTouchScrolling = false;
			
			if("SFX Volume" == name)
			{
				audio.volume = result;
				audio.Play();
			}
			
			if("Music Volume" == name && null != musicDirector)
			{
				musicDirector.SetVolume(result);
			}
			
			tickValue = result;
		}
		
		GUILayout.EndVertical();
			
		GUILayout.EndHorizontal();
		
		return tickValue;
	}
	
	/// <summary>
	/// The label sits on the left half and a square checkbox one sixth of the row width on the
	/// right; a change is written under playerPref as 1 or 0 straight away.
	/// </summary>
	private bool DrawToggle( bool value, Rect r, string name, string playerPref )
	{
		GUILayout.BeginHorizontal(
			GUILayout.Height(r.height));
		GUILayout.BeginVertical(
			GUILayout.Width(r.width/2));
		GUILayout.Label(name, guiSmall_LeftAlign, GUILayout.Height(r.height));
		GUILayout.EndVertical();
		
		GUILayout.BeginVertical(
			GUILayout.Width(r.width/2));
		GUILayout.Space(r.width/24);
		bool result = GUILayout.Toggle(value, string.Empty, GUILayout.Width(r.width/6), GUILayout.Height(r.width/6));
		
		if(result != value)
		{
			enableTouchScrolling = false;
			PlayerPrefs.SetInt(playerPref, (result == false ? 0 : 1));
			value = result;
		}
			
		GUILayout.EndVertical();
		
		GUILayout.EndHorizontal();
		
		return value;
	}
	
	private string DrawText( string value, Rect r, string name )
	{
		GUILayout.BeginHorizontal(
			GUILayout.Height(r.height));
		
		GUILayout.BeginVertical(
			GUILayout.Width(r.width/2));
		
		GUILayout.Label(name, guiSmall_LeftAlign, GUILayout.Height(r.height));
		GUILayout.EndVertical();
		
		GUILayout.BeginVertical(
			GUILayout.Width(r.width/2));
		
		GUILayout.Space(r.width/10);
		// Input is capped at 32 characters; the string is returned every frame and reaches
		// GlobalScoreDirector only when the panel is hidden.
		value = GUILayout.TextField(value, 32);
		
		GUILayout.EndVertical();
		
		GUILayout.EndHorizontal();
		
		return value;
	}
	
	public new virtual void Main()
	{
	}
	
	public GUISkin guiSkin;
	
	public bool isVisible;
	
	public Transform boundingTransform;
	
	public MeshFilter boundingMesh;
	
	public Rect boundingRect;
	
	public ConfigurationDirector configurationDirector;
	
	public ScrollViewMobileTouchDirector scrollViewMobileTouchDirector;
	
	public GUIStyle guiSmall_LeftAlign;
	
	[NonSerialized]
	private Vector2 scrollPosition = Vector2.zero;
	
	public Texture2D upTex;
	
	public Texture2D downTex;
	
	/// <summary>
	/// Fade-in progress from 0 to 1, reset by OnShowGUI and advanced by RenderGUI.
	/// </summary>
	[NonSerialized]
	private float alpha;
	
	[NonSerialized]
	private MusicDirector musicDirector;
	
	/// <summary>
	/// Cleared when a control changes value and set again once no touches remain; it gates
	/// UpdateScrollPos in RenderGUI.
	/// </summary>
	[NonSerialized]
	private bool enableTouchScrolling = true;
	
	[NonSerialized]
	private bool showRankToggle;
	
	[NonSerialized]
	private bool pauseToggle;
	
	[NonSerialized]
	private bool gameCenterToggle;
	
	[NonSerialized]
	private bool highScoreDirectorToggle;
	
	[NonSerialized]
	private string highScoreDirectorPlayerName;
	
	[NonSerialized]
	private bool facebookToggle;
	
	[NonSerialized]
	private bool twitterToggle;
	
	[NonSerialized]
	private float sfxVolumeSlider;
	
	[NonSerialized]
	private float musicVolumeSlider;
	
	[NonSerialized]
	private float specialFXSlider;
	
	[NonSerialized]
	private float speedSlider;
}
