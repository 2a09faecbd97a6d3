/*
 * Renders the unlocks screen inside either a world-space mesh region or a normalised rectangle,
 * switching between three views held in currentDisplay. The views are a scrollable list of earned
 * configurable unlocks and enabled cheats, a feature-code entry form, and the status of a
 * submitted code. OnShowGUI toggles visibility and restarts the fade-in, and OnUpdateGUIRegion
 * picks which mesh bounds the panel. RenderGUI updates scrolling, computes the screen rectangle
 * and alpha, then dispatches to the current view. Slider and toggle controls read and write
 * PlayerPrefs directly, and a submitted code is held as a WWW request polled on each GUI pass.
 */
using System;

[System.Serializable]
public class UnlocksMenuGUI : UnityEngine.MonoBehaviour {
	private float visibleItemCount;		// Number of Unlocks that should be completely visible
	public UnityEngine.GUISkin guiSkin;
	public UnityEngine.GUIStyle guiSmall_LeftAlign;
	public UnityEngine.GUIStyle guiSmall_CenterAlign;
	public UnityEngine.GUIStyle guiSmall_RightAlign;
	public UnityEngine.Texture2D sliderTick;
	
	public bool isVisible;
	private UnityEngine.Vector2 scrollPosition;
	private float alpha;
	
	public UnityEngine.Transform boundingTransform;
	public UnityEngine.MeshFilter boundingMesh;
	public UnityEngine.Rect boundingRect;
	
	public AchievementDirector achievementDirector;
	
	// Whether we are in a game
	public bool inGame;
	
	/// <summary>
	/// Reset to empty each time the entry form is opened from the list view.
	/// </summary>
	private string enteredCode;
	/// <summary>
	/// The pending code request. Null means the request failed or was abandoned, and it is cleared
	/// whenever the user leaves the status view.
	/// </summary>
	private UnityEngine.WWW featureCodeSubmission;
	private float featureCodeSubmissionTime;
	/// <summary>
	/// Makes the response parsing, and the EnableCheat call, happen only once per submission.
	/// </summary>
	private bool hasReceivedFeatureResult;
	/// <summary>
	/// Empty when the response named no supported cheat, which selects the rejection message.
	/// </summary>
	private string unlockedName;
	
	public ScrollViewMobileTouchDirector scrollViewMobileTouchDirector;
	/// <summary>
	/// Cleared when a slider or toggle changes, and set again at the next pass with no touches.
	/// </summary>
	private bool enableTouchScrolling;
	
	public UnlockMenuDisplay currentDisplay = UnlockMenuDisplay.AllUnlocks;
	
	public UnityEngine.AudioClip sndMenuPress;
	
	public UnityEngine.GameObject guiRegion_Options;
	public UnityEngine.GameObject guiRegion_Achievements;
	
	public UnityEngine.Texture2D upTex;
	public UnityEngine.Texture2D downTex;	
	
	public UnlocksMenuGUI() {
		visibleItemCount = 3.0f;
		scrollPosition = UnityEngine.Vector2.zero;
		enteredCode = string.Empty;
		enableTouchScrolling = true;
	}
	
	public virtual void Start() {
		SkinDirector.PrepareGUIStyle(guiSmall_LeftAlign);
		SkinDirector.PrepareGUIStyle(guiSmall_CenterAlign);
		SkinDirector.PrepareGUIStyle(guiSmall_RightAlign);
	}
	
	public virtual void OnShowGUI(string componentName) {
		// Any other component name hides this menu and, if a director is assigned, calls
		// OnConfigurationUpdated on it.
		if("UnlocksMenuGUI" == componentName) {
			isVisible = true;
		} else {
			isVisible = false;
			
			if(null != achievementDirector)
				achievementDirector.OnConfigurationUpdated();
		}
		alpha = 0;		// Start alpha at zero to provide for a fade-in
	}

	public virtual void OnUpdateGUIRegion(string treeName) {
		UnityEngine.GameObject guiRegion = null;
		// Unknown tree names leave the current bounding region unchanged.
		if("OptionsMenu" == treeName)
			guiRegion = guiRegion_Options;
		else if("AchievementsMenu" == treeName)
			guiRegion = guiRegion_Achievements;

		if(null != guiRegion) {
			boundingTransform = guiRegion.transform;
			// boundingMesh must be set whenever boundingTransform is, because RenderGUI reads its
			// mesh bounds.
			boundingMesh = (UnityEngine.MeshFilter)guiRegion.GetComponent(typeof(UnityEngine.MeshFilter));
		}
	 }
	
	/// <summary>
	/// Order matters: the scroll position is refreshed first, then the bounding rectangle and the
	/// fade alpha are worked out before any view draws.
	/// </summary>
	public virtual void RenderGUI(float sx, float sy, AspectRatioDirector aspectRatioDirector) {
		// When the user's finger is released, we want to enable touch scrolling
		if(0 == UnityEngine.Input.touches.Length)
			enableTouchScrolling = true;
		
		// Scroll the view vertically using touch gestures if touch scrolling is enabled
		// (Touch scrolling is disabled when the user is modifying slider and checkbox controls)
		if(enableTouchScrolling)
			scrollPosition = scrollViewMobileTouchDirector.UpdateScrollPos();
		
		//
		// Bounding Rect
		//
		UnityEngine.Rect screenRect = new UnityEngine.Rect();
		if(null != boundingTransform) {
			// The mesh-bound corners are projected to screen points, whose y runs upward, and
			// flipped into GUI space, whose y runs downward, less the banner height. E.g. with
			// Screen.height 800, max y 500 and a 50 px banner, the top is 250.
			UnityEngine.Vector3 screenPos1 = aspectRatioDirector.WorldToScreenPoint(boundingTransform.TransformPoint(boundingMesh.mesh.bounds.min));
			UnityEngine.Vector3 screenPos2 = aspectRatioDirector.WorldToScreenPoint(boundingTransform.TransformPoint(boundingMesh.mesh.bounds.max));
			screenRect = new UnityEngine.Rect(screenPos1.x, UnityEngine.Screen.height - screenPos2.y - AdDirector.GetBannerHeight(), screenPos2.x - screenPos1.x, screenPos2.y - screenPos1.y);
		} else
			screenRect = new UnityEngine.Rect(boundingRect.xMin * sx, boundingRect.yMin * sy, boundingRect.width * sx, boundingRect.height * sy);
		
		//
		// Alpha: Fades in over updates switching from hidden to shown
		//
		if(UnityEngine.Time.deltaTime <= 0.5f) {
			// Alpha rises by 3 per second, so it reaches full opacity in about a third of a
			// second. A frame longer than half a second jumps straight to opaque.
			alpha += UnityEngine.Time.deltaTime * 3.0f;
			if(alpha > 1.0f) alpha = 1.0f;
		} else
			alpha = 1.0f;
		
		UnityEngine.GUI.skin = guiSkin;
		
		// Only the alpha of the current GUI colour is replaced, so any existing tint is kept.
		UnityEngine.Color c = UnityEngine.GUI.color;
		c.a = alpha;
		UnityEngine.GUI.color = c;
		
		//
		// GUI Render
		//
		if(UnlockMenuDisplay.AllUnlocks == currentDisplay)
			RenderAllUnlocks(sx, sy, screenRect);
		else if(UnlockMenuDisplay.FeatureCodes == currentDisplay)
			RenderFeatureCodes(screenRect);
		else if(UnlockMenuDisplay.FeatureCodeSubmission == currentDisplay)
			RenderFeatureCodeSubmission(screenRect);
	}
	
	private void RenderAllUnlocks(float sx, float sy, UnityEngine.Rect screenRect) {
		int achievementCount			= AchievementDirector.GetConfigurableAchievementCount(inGame);
		
		// Scroll Items
		float verticalScrollMargin					= screenRect.height / visibleItemCount;
		// Row height is the area height divided by visibleItemCount, so three rows fit. Rows are
		// 40 px narrower than the area.
		UnityEngine.Rect scrollItemRect							= new UnityEngine.Rect(0, 0, screenRect.width-40, verticalScrollMargin);
			
		float arrowSize = screenRect.height * 0.1f;
		// Both arrows share a horizontal centre. The up arrow sits against the bottom of the sx by
		// sy area, and the down arrow just below the list rectangle.
		UnityEngine.Rect upRect = new UnityEngine.Rect((sx * 0.5f) - (arrowSize * 0.5f), sy - arrowSize, arrowSize, arrowSize);
		UnityEngine.Rect downRect = new UnityEngine.Rect(upRect.xMin, screenRect.yMax, arrowSize, arrowSize);

		
		// While timeScale is at least 0.1, the arrows pulse between 0.3 and 1.0 with a period of
		// about 2.1 seconds; otherwise they stay at full brightness.
		float p = (UnityEngine.Time.timeScale >= 0.1f) ? 0.65f + 0.35f * UnityEngine.Mathf.Sin(UnityEngine.Time.time * 3.0f) : 1.0f;
		UnityEngine.GUI.color = new UnityEngine.Color(p, p, p, p);		
		
		// The up arrow appears once scrolled at all.
		if(scrollPosition.y > 0) 
			UnityEngine.GUI.DrawTexture(upRect,upTex);
		// The down arrow shows while content remains below. E.g. a 300 px area, 100 px rows and 5
		// achievements give 500 px of content, so it shows until the scroll offset reaches 200.
		if(scrollPosition.y + screenRect.height < (verticalScrollMargin * achievementCount)) 
			UnityEngine.GUI.DrawTexture(downRect,downTex);
		
		UnityEngine.GUI.color = new UnityEngine.Color(1, 1, 1, 1);

		//
		// Scroll Area Start
		//
		UnityEngine.GUILayout.BeginArea(screenRect);		
		// The scroll director opens the scroll view and returns its position, and the
		// EndScrollView at the end of this method closes it.
		scrollPosition = scrollViewMobileTouchDirector.BeginScrollView();
		
		//
		// Configurable Achievement Unlocks
		//
		if(0 == achievementCount && !FeatureUnlockDirector.AllFeaturesUnlocked()) {
			if(ConfigurationDirector.IsMobile())
				UnityEngine.GUILayout.Label("To unlock features, you must earn achievements by playing the game. You may also enter feature codes.", guiSmall_CenterAlign, new UnityEngine.GUILayoutOption[] {
					UnityEngine.GUILayout.Width(scrollItemRect.width),
				});
			else
				UnityEngine.GUILayout.Label("To unlock features, you must earn achievements by playing the game.", guiSmall_CenterAlign, new UnityEngine.GUILayoutOption[] {
					UnityEngine.GUILayout.Width(scrollItemRect.width),
				});			
			UnityEngine.GUILayout.Space(30);
		} else
			RenderConfigurableAchievementUnlocks(scrollItemRect);
	
		//
		// Hacks
		//
		RenderEnabledCheats(scrollItemRect);

		//
		// Enter Code Button
		//
		if(UnityEngine.GUILayout.Button("Enter Feature Code", new UnityEngine.GUILayoutOption[] { UnityEngine.GUILayout.Width(scrollItemRect.width), UnityEngine.GUILayout.Height(scrollItemRect.height*0.8f) })) {
			// The code field is cleared before switching, so the form always opens empty.
			enteredCode = string.Empty;
			
			currentDisplay = UnlockMenuDisplay.FeatureCodes;

			if(null != sndMenuPress)
				SFXDirector.PlayWithPitch(sndMenuPress,new UnityEngine.Vector3(0,0,0),0.6f,2);
		}
		
		//
		// Scroll Area End
		//
		UnityEngine.GUILayout.EndScrollView();
		UnityEngine.GUILayout.EndArea();		
	}
	
	private void RenderConfigurableAchievementUnlocks(UnityEngine.Rect scrollItemRect) {
		// Each achievement is skipped if its type is None, if it is unearned while features are
		// not all unlocked, or if it cannot be configured in game while inGame is set.
		int count = AchievementDirector.GetAchievementCount();
		for(int i=0; i<count; ++i) {
			AchievementType at = AchievementDirector.GetAchievementType(i);
			if(AchievementType.None == at)
				continue;
			if(!AchievementDirector.HasAchievement(AchievementDirector.GetAchievementName(i)) && !FeatureUnlockDirector.AllFeaturesUnlocked())
				continue;
			if(inGame && !AchievementDirector.CanConfigureInGame(i))
				continue;
			
			// Each row is one item tall, with a 25% icon column and a 75% column for the unlock
			// name and its control.
			UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[] { UnityEngine.GUILayout.Height(scrollItemRect.height) });
			
			UnityEngine.GUILayout.BeginVertical(new UnityEngine.GUILayoutOption[] { UnityEngine.GUILayout.Width(scrollItemRect.width*0.25f) });
			UnityEngine.GUILayout.Box(AchievementDirector.GetAchievementIcon(i), guiSmall_CenterAlign, new UnityEngine.GUILayoutOption[] { UnityEngine.GUILayout.Width(scrollItemRect.height*0.5f), UnityEngine.GUILayout.Height(scrollItemRect.height*0.5f) });
			UnityEngine.GUILayout.EndVertical();
			
			UnityEngine.GUILayout.BeginVertical(new UnityEngine.GUILayoutOption[] { UnityEngine.GUILayout.Width(scrollItemRect.width*0.75f) });
			UnityEngine.GUILayout.Label(AchievementDirector.GetUnlockName(i), guiSmall_LeftAlign);
			DrawControl(scrollItemRect.width*0.75f, i);
			UnityEngine.GUILayout.Space(20);
			UnityEngine.GUILayout.EndVertical();
			
			UnityEngine.GUILayout.EndHorizontal();
		}

	}

	private void RenderEnabledCheats(UnityEngine.Rect scrollItemRect) {
		// Only enabled cheats are listed, each using sliderTick as its icon, with no control to
		// change it.
		int count = CheatDirector.GetSupportedCheatCount();
		for(int i=0; i<count; ++i) {
			if(!CheatDirector.IsCheatEnabled(i))
				continue;
			
			UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[] { UnityEngine.GUILayout.Height(scrollItemRect.height) });

			UnityEngine.GUILayout.BeginVertical(new UnityEngine.GUILayoutOption[] { UnityEngine.GUILayout.Width(scrollItemRect.width*0.25f) });
			UnityEngine.GUILayout.Box(sliderTick, guiSmall_CenterAlign, new UnityEngine.GUILayoutOption[] { UnityEngine.GUILayout.Width(scrollItemRect.height*0.5f), UnityEngine.GUILayout.Height(scrollItemRect.height*0.5f) });
			UnityEngine.GUILayout.EndVertical();

			UnityEngine.GUILayout.BeginVertical(new UnityEngine.GUILayoutOption[] { UnityEngine.GUILayout.Width(scrollItemRect.width*0.75f) });
			UnityEngine.GUILayout.Space(scrollItemRect.height*0.15f);
			UnityEngine.GUILayout.Label(CheatDirector.GetSupportedCheatNameFromIndex(i), guiSmall_LeftAlign);
			UnityEngine.GUILayout.EndVertical();
			
			UnityEngine.GUILayout.EndHorizontal();
		}
	}

	private bool DrawControl(float w, int i) {
		// Draw the corresponding control
		AchievementType at = AchievementDirector.GetAchievementType(i);
		// The PlayerPrefs key under which this unlock's setting is stored.
		string playerPref = AchievementDirector.GetUnlockPlayerPrefName(i);

		// As a precaution, render a Label indicating the control for this setting is sorely lacking
		if(AchievementType.None == at)
			UnityEngine.GUILayout.Label("This feature cannot be configured.", guiSmall_LeftAlign);

		// Otherwise, just draw the control
		else if(AchievementType.Slider == at)
			DrawSlider(w, playerPref, AchievementDirector.GetUnlockSliderMinLabel(i), AchievementDirector.GetUnlockSliderMaxLabel(i));
		else if(AchievementType.Toggle == at)
			DrawToggle(w, playerPref);

		return false;
	}
	
	private void DrawSlider(float w, string playerPref, string minLabel, string maxLabel) {
		// Get the current value
		float val = UnityEngine.PlayerPrefs.GetFloat(playerPref, 0f);

		// Render
		UnityEngine.GUILayout.BeginHorizontal();		
		UnityEngine.GUILayout.BeginVertical();
		UnityEngine.GUILayout.Space(25);
		UnityEngine.GUILayout.Label(minLabel, guiSmall_LeftAlign, new UnityEngine.GUILayoutOption[] { UnityEngine.GUILayout.Width(w*0.25f) });
		UnityEngine.GUILayout.EndVertical();
		
		// The slider spans 0 to 1. Any change is written to PlayerPrefs at once and suspends touch
		// scrolling, so the drag does not also scroll the list.
		float newVal = UnityEngine.GUILayout.HorizontalSlider(val, 0f, 1f, new UnityEngine.GUILayoutOption[] { UnityEngine.GUILayout.Width(w*0.5f) });
		if(newVal != val) {
			enableTouchScrolling = false;
			UnityEngine.PlayerPrefs.SetFloat(playerPref, newVal);
		}
		
		UnityEngine.GUILayout.BeginVertical();
		UnityEngine.GUILayout.Space(25);
		UnityEngine.GUILayout.Label(maxLabel, guiSmall_CenterAlign, new UnityEngine.GUILayoutOption[] { UnityEngine.GUILayout.Width(w*0.25f) });
		UnityEngine.GUILayout.EndVertical();

		UnityEngine.GUILayout.EndHorizontal();
	}
	
	private void DrawToggle(float w, string playerPref) {
		// Get the current value
		int val = UnityEngine.PlayerPrefs.GetInt(playerPref, 0) == 0 ? 0 : 1;
		bool enabled = (val != 0) ? true : false;

		// Render
		UnityEngine.GUILayout.Space(15);
		UnityEngine.GUILayout.BeginHorizontal();		
		UnityEngine.GUILayout.BeginVertical(new UnityEngine.GUILayoutOption[] { UnityEngine.GUILayout.Width(w/8) });
		
		// The toggle box is a square one sixth of the column width.
		bool newEnabled = UnityEngine.GUILayout.Toggle(enabled, string.Empty, new UnityEngine.GUILayoutOption[] { UnityEngine.GUILayout.Width(w/6), UnityEngine.GUILayout.Height(w/6) });
		if(newEnabled != enabled) {
			enableTouchScrolling = false;
			UnityEngine.PlayerPrefs.SetInt(playerPref, newEnabled ? 1 : 0);
		}		

		UnityEngine.GUILayout.EndVertical();
		UnityEngine.GUILayout.Space(20);
		// The label column takes what remains after the toggle column and 30 px, e.g. 232.5 px
		// when w is 300.
		UnityEngine.GUILayout.BeginVertical(new UnityEngine.GUILayoutOption[] { UnityEngine.GUILayout.Width(w - w/8 - 30) });
		UnityEngine.GUILayout.Space(10);
		UnityEngine.GUILayout.Label("Enabled", guiSmall_LeftAlign);
		UnityEngine.GUILayout.EndVertical();
		UnityEngine.GUILayout.EndHorizontal();
	}
	
	private void RenderFeatureCodes(UnityEngine.Rect screenRect) {
		float w = screenRect.width;
		float h = screenRect.height;

		UnityEngine.GUI.BeginGroup(screenRect);
		
		// Pressing this opens an external page in the browser.
		if(UnityEngine.GUI.Button(new UnityEngine.Rect(0,0,w*0.95f,h*0.25f),"Follow Veltetro on Twitter for\ncodes to unlock cool features!"))
			UnityEngine.Application.OpenURL("http://www.twitter.com/veltetro");

		UnityEngine.GUI.Label(new UnityEngine.Rect(0,h*0.4f,w*0.95f,h*0.1f),"Enter your feature code here",guiSmall_CenterAlign);
		
		// The text field accepts at most 15 characters.
		enteredCode = UnityEngine.GUI.TextField(new UnityEngine.Rect(w*0.18f,h*0.53f,w*0.6f,h*0.08f),enteredCode,15);
		
		// Submit works only with a non-empty code; otherwise a dimmed button is drawn whose press
		// is ignored.
		if(enteredCode != string.Empty) {
			if(UnityEngine.GUI.Button(new UnityEngine.Rect(w*0.03f,h*0.8f,w*0.4f,h*0.2f),"Submit")) {
				hasReceivedFeatureResult = false;
				// The request is started and the view switches immediately, so the status view
				// polls the request from the next pass.
				featureCodeSubmission = FeatureUnlockDirector.SubmitFeatureUnlockCode(enteredCode);
				currentDisplay = UnlockMenuDisplay.FeatureCodeSubmission;
				featureCodeSubmissionTime = UnityEngine.Time.time;
			}
		} else {
			UnityEngine.Color c = UnityEngine.GUI.color;
			UnityEngine.GUI.color = new UnityEngine.Color(0.2f, 0.2f, 0.2f, 1.0f);
			UnityEngine.GUI.Button(new UnityEngine.Rect(w*0.03f,h*0.8f,w*0.4f,h*0.2f),"Submit");
			UnityEngine.GUI.color = c;
		}

		if(UnityEngine.GUI.Button(new UnityEngine.Rect(w*0.53f,h*0.8f,w*0.4f,h*0.2f),"Cancel"))
			currentDisplay = UnlockMenuDisplay.AllUnlocks;
		
		UnityEngine.GUI.EndGroup();
	}
	
	/// <summary>
	/// The branches form an ordered state machine: missing request, still loading, network error,
	/// unexpected body, first parse, rejected, accepted. Each pass shows only the first state that
	/// applies.
	/// </summary>
	private void RenderFeatureCodeSubmission(UnityEngine.Rect screenRect) {
		UnlocksMenuGUI self = this;
		
		UnityEngine.Rect rectMsg = new UnityEngine.Rect(screenRect.xMin, screenRect.yMin, screenRect.width*0.95f, screenRect.height*0.5f);
		UnityEngine.Rect rectBtn = new UnityEngine.Rect(screenRect.xMin + screenRect.width*0.2f, screenRect.yMin + screenRect.height*0.7f,
			screenRect.width*0.55f, screenRect.height*0.2f);
		
		// Determine what happened with the code submission...
		
		// Submission failed due to some error?
		if(null == featureCodeSubmission) {
			// This also covers a SubmitFeatureUnlockCode call that returned null.
			UnityEngine.GUI.Label(rectMsg, "The submission failed. Please try again later.", guiSmall_CenterAlign);
			if(UnityEngine.GUI.Button(rectBtn, "OK"))
				currentDisplay = UnlockMenuDisplay.AllUnlocks;
		
		// Haven't gotten a response yet?
		} else if(!featureCodeSubmission.isDone) {
			// The waiting text animates its dots while the request runs. Cancel only drops the
			// reference and returns to the list.
			UnityEngine.GUI.Label(rectMsg, self.GetWaitText("Connecting to Veltetro"), guiSmall_CenterAlign);
			if(UnityEngine.GUI.Button(rectBtn, "Cancel")) {
				featureCodeSubmission = null;
				currentDisplay = UnlockMenuDisplay.AllUnlocks;
			}
		
		// Network error calling the submission page?
		} else if(null != featureCodeSubmission.error) {
			UnityEngine.GUI.Label(rectMsg, featureCodeSubmission.error, guiSmall_CenterAlign);
			if(UnityEngine.GUI.Button(rectBtn, "OK")) {
				featureCodeSubmission = null;
				currentDisplay = UnlockMenuDisplay.AllUnlocks;
			}
		
		// The result should start with _RESPONSE... if not, it's plain old HTML suggesting some sytem error
		} else if(featureCodeSubmission.text.Length < 9 || featureCodeSubmission.text.Substring(0,9) != "_RESPONSE") {
			// The length check comes first so that Substring(0,9) cannot throw; 9 is the length of
			// "_RESPONSE". The raw body is logged only in the editor.
			if(UnityEngine.Application.isEditor)
				UnityEngine.Debug.Log(featureCodeSubmission.text);
			UnityEngine.GUI.Label(rectMsg, "Sorry, but the feature submission page is currently down for maintenance.", guiSmall_CenterAlign);
			if(UnityEngine.GUI.Button(rectBtn, "Oh come on!")) {
				featureCodeSubmission = null;
				currentDisplay = UnlockMenuDisplay.AllUnlocks;
			}
		
		// Figure out if the code is valid
		} else if(!hasReceivedFeatureResult) {
			// The flag is set before parsing so this runs once. This pass draws nothing, and the
			// result message appears on the next pass.
			hasReceivedFeatureResult = true;
			// Everything after the nine-character prefix is taken as the feature property, e.g.
			// "_RESPONSEabc" gives "abc".
			string feature = featureCodeSubmission.text.Substring(9);
			
			// Enable the feature if it's valid
			unlockedName = CheatDirector.GetSupportedCheatNameFromProperty(feature);
			// An empty name means the property is unsupported; no cheat is enabled, and the
			// rejection branch runs next pass.
			if(unlockedName != string.Empty)
				CheatDirector.EnableCheat(feature);
			
		// Invalid code?
		} else if(unlockedName == string.Empty) {
			UnityEngine.GUI.Label(rectMsg, "Sorry, but your feature code was rejected.", guiSmall_CenterAlign);
			if(UnityEngine.GUI.Button(rectBtn, "Darn!")) {
				featureCodeSubmission = null;
				currentDisplay = UnlockMenuDisplay.AllUnlocks;
			}
		
		// The code is valid, and we can notify the user of their success
		} else {
			UnityEngine.GUI.Label(rectMsg, "You've unlocked " + unlockedName + "!", guiSmall_CenterAlign);
			if(UnityEngine.GUI.Button(rectBtn, "Yay!")) {
				featureCodeSubmission = null;
				currentDisplay = UnlockMenuDisplay.AllUnlocks;
			}
			
			// This message is sent on every pass while the success message is shown, not just
			// once.
			SendMessage("OnUpdateBravoRunMenu");
		}
	}
	
	// Useful for showing a "wait" prompt while a request is being fuilfilled - three dots (after...) are always animating
	private string GetWaitText(string s) {
		// The suffix cycles each second of level time: one, two, three dots, then none. E.g. at
		// 6.7 s, 6 % 4 = 2 gives "...".
		int time = (int)UnityEngine.Time.timeSinceLevelLoad;
		string ws = null;
		
		int p = time % 4;
		if(p == 0)
			ws = s + ".";
		else if(p == 1)
			ws = s + "..";
		else if(p == 2)
			ws = s + "...";
		else
			ws = s;

		return ws;
	}	
}
