// The "Game" scene: the playfield, the HUD, the pause menu and the directors that the game's scripts find by name or
// are wired to. LevelDirector instantiates the level contents (LevelContents) into it.
using UnityEngine;

public static class GameScene
{
	public static void Register ()
	{
		Host.RegisterScene ("Game", Create);
		Host.RegisterScene ("PhysicsTest", CreatePhysicsTest);
	}

	static void Create ()
	{
		GameBulletin bulletin = Build.Text ("GameBulletin").gameObject.AddComponent<GameBulletin> ();

		// The camera; the portal, the level warp's zoom and the HUD's aspect ratio work on it
		GameObject cam = Build.Obj ("Main Camera", null, new Vector3 (0, 0, -150), "MainCamera");
		cam.AddComponent<Camera> ();
		CameraDirector cameraDirector = cam.AddComponent<CameraDirector> ();
		PortalDirector portalDirector = cam.AddComponent<PortalDirector> ();
		portalDirector.sndPortalOpen = Build.Sound ("portal_open");
		LevelWarpDirector warp = portalDirector.levelWarpDirector = Build.Obj ("LevelWarpDirector").AddComponent<LevelWarpDirector> ();
		warp.cameraFadePlane = Build.Shape ("CameraFadePlane", cam.transform, new Vector3 (0, 0, 10)).transform;
		warp.cameraDirector = cameraDirector;

		ConfigurationDirector configuration = Build.Obj ("Configuration").AddComponent<ConfigurationDirector> ();
		BallManager ballManager = Build.Obj ("BallManager").AddComponent<BallManager> ();
		LevelDirector levelDirector = warp.levelDirector = Build.Obj ("LevelDirector").AddComponent<LevelDirector> ();
		Player player = Build.Obj ("Player").AddComponent<Player> ();
		// The backdrop ("Background") comes with each level content; the stars drift down behind it
		Build.Shape ("Playfield2D");
		Starfield stars = Build.Obj ("Starfield", null, new Vector3 (0, 0, 100)).AddComponent<Starfield> ();
		stars.gameObject.AddComponent<ParticleEmitter> ();
		stars.minSpeed = -2;
		stars.maxSpeed = -6;
		stars.minSize = 0.5f;
		stars.maxSize = 1.5f;

		// The HUD: its 3D texts and bars, and the HUD component's OnGUI (top bar, game over, pause menu)
		Transform hud = Build.Obj ("HUD", null, new Vector3 (0, 70, 0)).transform;
		TextMesh multiplierText = Build.Text ("BonusMultiplier", hud);
		Build.Shape ("LColon", hud);
		Transform ballsRemaining = Build.Obj ("BallsRemaining", hud).transform;
		Build.Shape ("BallCountIcon", ballsRemaining);

		// The table; Background colours the BackLayerColor layers under it
		Transform table = Build.Obj ("Playfield").transform;
		MeshCollider frameTop = Build.Obj ("FrameTop", table, new Vector3 (0, 62, 0), "Wall").AddComponent<MeshCollider> ();
		FlipperPad leftPad = Flipper ("LeftFlipper", -20, table), rightPad = Flipper ("RightFlipper", 20, table);
		Collider gate = Build.Shape ("BallReleaseGate", table, new Vector3 (58, 40, 0), null, true).collider;
		Collider gate2 = Build.Shape ("BallReleaseGate2", table, new Vector3 (58, 20, 0), null, true).collider;
		Collider bottomRight = Build.Shape ("BottomRightCollider", table, new Vector3 (52, -40, 0), null, true).collider;
		BallLaunchInstructions launchInstructions = Build.Shape ("BallLaunchInstructions", table, new Vector3 (50, -30, 0)).AddComponent<BallLaunchInstructions> ();
		ArrowGraphic replay = Build.Shape ("ReplayArrow", table, new Vector3 (0, -50, 0)).AddComponent<ArrowGraphic> ();

		// The BONUS lanes (built first: "B".."S" name their triggers) and the letters lit on the playfield
		foreach (string group in new[] { "BonusSlots", "BonusLetters", "BonusLetters2D" }) {
			Transform letters = Build.Obj (group, table).transform;
			for (int i = 0; i < 5; i++) {
				string letter = "BONUS".Substring (i, 1);
				GameObject go = Build.Shape (letter, letters, new Vector3 (i * 10 - 20, group == "BonusSlots" ? 48 : -20, 0), null, group == "BonusSlots", true);
				go.AddComponent<PlayfieldOverlayColorManager> ().activatedColor = new Color (0.5f, 0.5f, 1, 1);
				if (group == "BonusSlots") {
					BonusLetter lane = go.AddComponent<BonusLetter> ();
					lane.playerScript = player;
					lane.ballManager = ballManager;
					lane.letter = letter;
				}
			}
		}

		GameObject bumper = Build.Shape ("Bumper", table, new Vector3 (0, 10, 0), "Bumper", true);
		GameObject bumperLight = Build.Shape ("BumperLight", bumper.transform);
		bumperLight.AddComponent<BackLayerColor> ().hasEmissiveColor = true;
		Bumper bumperScript = bumper.AddComponent<Bumper> ();
		bumperScript.affectTarget = bumperLight;
		bumperScript.sndHitBumper = Build.Sound ("bumper");

		BumperSlot slot = Build.Shape ("BumperSlot", table, new Vector3 (-45, 25, 0), null, true, true).AddComponent<BumperSlot> ();
		slot.lights = new Renderer[3];
		for (int i = 0; i < 3; i++)
			slot.lights [i] = Build.Shape ("SlotLight" + i, slot.transform).renderer;
		slot.slotSound = Build.Sound ("bumper_slot");
		slot.player = player;

		BallEnemyCatch drain = Build.Shape ("BallEnemyCatch", table, new Vector3 (0, -62, 0), null, true, true).AddComponent<BallEnemyCatch> ();
		drain.levelDirector = levelDirector;
		drain.player = player;

		BallBoosterManager boosters = Build.Obj ("BallBoosters", table).AddComponent<BallBoosterManager> ();
		foreach (string loop in new[] { "LeftLoop", "RightLoop" }) {
			GameObject go = Build.Shape (loop, boosters.transform, new Vector3 (loop == "LeftLoop" ? -55 : 55, 0, 0), null, true, true);
			BallBoosterTrigger booster = go.AddComponent<BallBoosterTrigger> ();
			booster.ballBoosterManager = boosters;
			booster.boostImpulse = new Vector3 (0, 2500, 0);
			booster.forwardBoostImpulse = 1;
			booster.rampTrailPrefab = Prefabs.BallRampTrail;
			booster.sndEject = Build.Sound ("ball_boost");
		}

		// One bit of HazardDirector.SwitchesMask per child: a switch the ball rolls onto
		HazardDirector hazards = Build.Obj ("HazardDirector", table).AddComponent<HazardDirector> ();
		hazards.sndSwitch = Build.Sound ("hazard_switch");
		for (int i = 0; i < 3; i++) {
			Build.Shape ("HazardSwitch" + (i + 1), hazards.transform, new Vector3 (-40, i * 10 - 10, 0));
		}

		// The enhancement lights: each icon with its lit overlay as child 0
		Transform iconsParent = Build.Obj ("EnhancementIcons", table).transform;
		Transform[] icons = new Transform[9];
		GameObject[] iconObjects = new GameObject[9];
		for (int i = 0; i < 9; i++) {
			iconObjects [i] = Build.Shape ("EnhancementIcon" + i, iconsParent, new Vector3 (i * 6 - 24, -30, 0));
			icons [i] = iconObjects [i].transform;
			Build.Shape ("Lit", icons [i]);
		}
		ProgressBar powerBar = Bar ("PowerProgress", hud, 0), loopBar = Bar ("LoopProgress", hud, -3), levelBar = Bar ("LevelProgress", hud, -6);
		DynamicPlayfieldObjects dynamic = Build.Obj ("DynamicPlayfieldObjects").AddComponent<DynamicPlayfieldObjects> ();
		dynamic.DynamicObjects = new[] { boosters.gameObject };

		// The enhancement sphere appears under it; a ball entering its trigger takes the enhancement
		GameObject enhancementObject = Build.Obj ("Enhancement", table, new Vector3 (0, 30, 0));
		enhancementObject.AddComponent<SphereCollider> ();
		EnhancementManager enhancement = enhancementObject.AddComponent<EnhancementManager> ();
		enhancement.powerText = Build.Text ("PowerText", enhancementObject.transform);
		enhancement.particleEmitterPrefab = Prefabs.EnhancementParticles;
		enhancement.sndEnhancement = Build.Sound ("enhancement");
		enhancement.sndAtomBomb = Build.Sound ("atom_bomb");
		enhancement.ballManager = ballManager;
		enhancement.playerObject = player.gameObject;
		enhancement.gameBulletin = bulletin;
		enhancement.particleRingEffect = Build.Obj ("AtomBombRing", table).AddComponent<ParticleRingEffect> ();
		enhancement.particleRingEffect.gameObject.AddComponent<ParticleEmitter> ();
		enhancement.enhancementIcons = icons;
		enhancement.bossSpawnLocation = new Vector3 (0, 20, 0);
		// The challenges' boss: hit points and a DestroyBoss receiver (Boss10Core)
		enhancement.challengeBossPrefab = BossPrefabs.ChallengeBoss;
		enhancement.challengeBossSpawnDirector = Build.Obj ("ChallengeSpawnDirector", enhancementObject.transform);
		enhancement.challengeBossSpawnDirector.active = false;
		enhancement.dynamicPlayfieldObjects = dynamic;
		enhancement.levelProgress = levelBar;
		enhancement.bonusMultiplierTextMesh = multiplierText;
		enhancement.frameTop = frameTop;
		enhancement.levelDirector = levelDirector;

		// Its renderer shows the hazard challenge's countdown
		GameObject miniBossObject = Build.Shape ("MiniBossChallengeDirector", table);
		miniBossObject.renderer.enabled = false;
		MiniBossChallengeDirector miniBoss = miniBossObject.AddComponent<MiniBossChallengeDirector> ();
		miniBoss.gameBulletin = bulletin;
		miniBoss.dynamicPlayfieldObjects = dynamic;
		miniBoss.ballManager = ballManager;
		miniBoss.bossSpawnLocation = new Vector3 (0, 20, 0);
		miniBoss.loopBossPrefab = BossPrefabs.Boss10;
		miniBoss.bonusMultiplierTextMesh = multiplierText;
		miniBoss.timeRemainingTextMesh = Build.Text ("TimeRemaining", hud);
		miniBoss.levelDirector = levelDirector;
		miniBoss.enhancementIcons = iconObjects;
		miniBoss.maxTimeRemaining = 30;

		// The plunger; its head moves along the lane below the waiting ball
		BallRelease release = Build.Obj ("BallRelease", table).AddComponent<BallRelease> ();
		release.plungerBody = Build.Shape ("BallLaunchHead", table, new Vector3 (62.7f, -52, 0), null, true).transform;
		release.ballManager = ballManager;
		release.ballLaunchInstructions = launchInstructions;
		release.ballRampTrailPrefab = Prefabs.BallRampTrail;
		release.sndEject = Build.Sound ("ball_eject");
		release.player = player;

		// At the top of the lane: a ball leaving it to the left closes the gates behind it
		BallReleaseLock releaseLock = Build.Shape ("BallReleaseLock", table, new Vector3 (60, 50, 0), null, true, true).AddComponent<BallReleaseLock> ();
		releaseLock.flipperPads = new[] { leftPad, rightPad };
		releaseLock.levelDirector = levelDirector;
		releaseLock.ballReleaseGate = gate;
		releaseLock.ballReleaseGate2 = gate2;
		releaseLock.bottomRightCollider = bottomRight;
		releaseLock.player = player;

		// The pause menu with the in-game Options and Unlocks screens, drawn by the HUD
		GameObject menu = Build.Obj ("GameMenu");
		menu.AddComponent<AudioSource> ().clip = Build.Sound ("MenuPress");
		ScrollViewMobileTouchDirector scroll = menu.AddComponent<ScrollViewMobileTouchDirector> ();
		OptionsMenuGUI options = menu.AddComponent<OptionsMenuGUI> ();
		options.boundingRect = new Rect (0.05f, 0.1f, 0.9f, 0.75f);
		options.configurationDirector = configuration;
		options.scrollViewMobileTouchDirector = scroll;
		UnlocksMenuGUI unlocks = menu.AddComponent<UnlocksMenuGUI> ();
		unlocks.boundingRect = options.boundingRect;
		unlocks.scrollViewMobileTouchDirector = scroll;
		unlocks.sndMenuPress = Build.Sound ("MenuPress");
		GameMenu gameMenu = release.gameMenu = menu.AddComponent<GameMenu> ();
		gameMenu.blackGround = Texture ("black");
		gameMenu.optionsMenuGUI = options;
		gameMenu.unlocksMenuGUI = unlocks;

		HUD hudScript = hud.gameObject.AddComponent<HUD> ();
		hudScript.levelDirector = levelDirector;
		hudScript.gradient = Texture ("gradient");
		hudScript.ball = Texture ("ball");
		hudScript.gameMenu = gameMenu;
		hudScript.blackGround = gameMenu.blackGround;
		hudScript.player = player;
		hudScript.achievementDirector = unlocks.achievementDirector = hud.gameObject.AddComponent<AchievementDirector> ();
		// The score's backing shows the timer material in the boss runs (GameType.TimeTrial)
		hudScript.hudTimeMaterial = Build.Material ("hud_time");
		hudScript.scoreBack = Build.Shape ("ScoreBack", hud);
		// Shown after the first launch (Player.OnBallLaunchComplete)
		FirstTimeInstructions firstTime = hud.gameObject.AddComponent<FirstTimeInstructions> ();
		firstTime.enabled = false;

		player.ballPrefab = Prefabs.Ball;
		player.ballNoLightPrefab = Prefabs.BallNoLight;
		player.replayGraphicObject = replay.gameObject;
		player.replayArrowGraphic = replay;
		player.ballRampTrailPrefab = Prefabs.BallRampTrail;
		player.ballCountMesh = Build.Text ("BallCount", ballsRemaining);
		// ReleaseBall takes no ball from the count, DestroyBall takes the lost one: the count is the balls left after the one
		// in play, as ReplayStuckBall, the unlimited-balls cheat, Endurance's single ball and a restored game count it
		player.infiniteBalls = true;
		player.levelDirector = levelDirector;
		player.cameraDirector = cameraDirector;
		player.sndBonusLetter = Build.Sound ("bonus_letter");
		player.sndReplay = Build.Sound ("replay");
		player.sndNudge = Build.Sound ("nudge");
		player.globalLight = Build.Obj ("GlobalLight", null, new Vector3 (0, 0, -10)).AddComponent<Light> ();
		player.flipperPads = releaseLock.flipperPads;
		player.hudScoreText = Build.Text ("Score", hud);
		player.hudScoreRankText = Build.Text ("ScoreRank", hud);
		player.hudHighScoreText = Build.Text ("HighScore", hud);
		player.hudEnduranceKillsRankText = Build.Text ("EnduranceKillsRank", hud);
		player.ballLaunchInstructions = launchInstructions;
		player.firstTimeInstructions = firstTime;
		player.enhancement = enhancement;
		player.gameBulletin = bulletin;
		player.bonusMultiplierTextMesh = multiplierText;
		player.ballManager = ballManager;
		player.ballBoosterManager = boosters;
		player.hazardDirector = hazards;
		player.ballReleaseGate = gate;
		player.ballReleaseGate2 = gate2;
		player.bottomRightCollider = bottomRight;

		levelDirector.levelContents = LevelContents.Normal;
		levelDirector.bossRunLevelContents = LevelContents.BossRun;
		levelDirector.powerProgressBar = powerBar;
		levelDirector.loopProgressBar = loopBar;
		levelDirector.levelProgressBar = levelBar;
		levelDirector.hudTransform = hud;
		levelDirector.leftFlipper = leftPad.transform;
		levelDirector.rightFlipper = rightPad.transform;
		levelDirector.levelText = Build.Text ("LevelNumber", hud);
		levelDirector.sndWarpExit = Build.Sound ("warp_exit");
		levelDirector.sndGameOver = Build.Sound ("game_over");
		levelDirector.sndBallDestroy = Build.Sound ("ball_destroy");
		levelDirector.configurationDirector = configuration;
		levelDirector.player = player;
		levelDirector.enhancement = enhancement;
		levelDirector.ballBoosterManager = boosters;
		levelDirector.dynamicPlayfieldObjects = dynamic;
		levelDirector.hazardDirector = hazards;
		levelDirector.miniBossChallengeDirector = miniBoss;
		levelDirector.gameBulletin = bulletin;
		levelDirector.topFrame = frameTop.gameObject;
		levelDirector.hud = hudScript;
		levelDirector.ballExplosion = Build.Obj ("BallExplosion").AddComponent<ParticleEmitter> ();
		levelDirector.bonusMultiplierRenderer = multiplierText.renderer;
		levelDirector.ballManager = ballManager;
	}

	// The physics test (_PhysicsTest): the plunger lane and the drain with no game around them; BallRelease without a
	// ball manager launches by keyboard, and a drained ball is replaced at the plunger
	static void CreatePhysicsTest ()
	{
		Transform table = Build.Obj ("Playfield").transform;
		Build.Shape ("BallReleaseGate", table, new Vector3 (58, 40, 0), null, true);
		Build.Shape ("BallReleaseGate2", table, new Vector3 (58, 20, 0), null, true);
		BallRelease release = Build.Obj ("BallRelease", table).AddComponent<BallRelease> ();
		release.plungerBody = Build.Shape ("BallLaunchHead", table, new Vector3 (62.7f, -52, 0), null, true).transform;
		release.ballRampTrailPrefab = Prefabs.BallRampTrail;
		release.sndEject = Build.Sound ("ball_eject");
		_PhysicsTest test = Build.Obj ("PhysicsTest").AddComponent<_PhysicsTest> ();
		test.ballPrefab = Prefabs.Ball;
		Build.Shape ("BallEnemyCatch", table, new Vector3 (0, -62, 0), null, true, true).AddComponent<BallEnemyCatch> ().physicsTest = test;
	}

	// A flipper (its side is the sign of x) with its 3D and 2D meshes and its touch pad; hinged, so it stays in place
	static FlipperPad Flipper (string name, float x, Transform table)
	{
		GameObject go = Build.Obj (name, table, new Vector3 (x, -48, 0), "Flipper");
		go.AddComponent<MeshCollider> ();
		go.AddComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezePosition;
		Build.Shape ("flipper", go.transform);
		Build.Shape ("flipper2D", go.transform);
		Flipper flipper = go.AddComponent<Flipper> ();
		flipper.soundClip = Build.Sound ("flipper");
		FlipperPad pad = go.AddComponent<FlipperPad> ();
		pad.flipper = flipper;
		return pad;
	}

	// A HUD bar in its frame (Endurance hides the frame)
	static ProgressBar Bar (string name, Transform hud, float y)
	{
		return Build.Shape ("Bar", Build.Obj (name, hud, new Vector3 (40, y, 0)).transform).AddComponent<ProgressBar> ();
	}

	static Texture2D Texture (string name)
	{
		return (Texture2D)Resources.Load ("Textures/" + name);
	}
}
