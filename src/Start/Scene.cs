/*
 * Builds the whole game in code before the engine loop starts. Build pushes the options into
 * static settings and hands Create to Engine.Load. Create makes the objects, attaches the
 * components and wires their fields to each other. The flow from one screen to the next is not
 * called directly. It is written as animation events and tween onFinished callbacks that name
 * methods by string, so a renamed method silently breaks the chain. The small helpers at the end
 * each build one kind of repeated piece, and several of them share one tunnel half size so that
 * blocks and corners line up with the planes.
 */
using System.Linq;
using PathologicalGames;
using Steamworks;
using UnityEngine;

/// <summary>
/// Builds the game's scene: every object and component, the wired fields, the clips with the events that chain the
/// screens, the tweens' onFinished and the preloaded pools. Art is blank: plain colours and materials.
/// </summary>
public static class Scene
{
	/// <summary>
	/// The static settings are set before Create is handed over, so they're in place whenever it
	/// runs.
	/// </summary>
	public static void Build(Program.Options options)
	{
		PlayerPrefs.FilePath = options.prefs;
		SteamAPI.ClientRunning = options.steam;
		SteamAPI.PersonaName = options.persona;
		WWW.scoreServiceUrl = options.server;
		// The lambda captures options, so Create still gets them when Engine.Load calls it.
		Engine.Load(() => Create(options));
	}

	static void Create(Program.Options options)
	{
		GameObject game = Go("Game");
		GameManager gameManager = game.AddComponent<GameManager>();
		// Makes SaveGameData choose Steam stats and leaderboard over the score service.
		gameManager.steam = options.steam;
		// True unless --debug was given.
		gameManager.publish = !options.debug;
		gameManager.leaderboardIdA = "1";
		game.AddComponent<ScoreoidManager>();
		game.AddComponent<SteamManager>();
		game.AddComponent<SteamWrapper>();
		game.AddComponent<SteamStatsManager>();
		game.AddComponent<SteamAchievementsManager>();
		game.AddComponent<SteamAllStats>();
		game.AddComponent<GamePadAnalogToDigital>();
		game.AddComponent<KonamiCodeListener>();
		game.AddComponent<DoomCodeListener>();
		game.AddComponent<ResetCodeListener>();
		// Kept so PlayerController can be given the same PauseButton further down.
		PauseButton pauseButton = game.AddComponent<PauseButton>();
		// A null parent puts the debug label at the scene root.
		game.AddComponent<Debugger>().debugLabel = Label("DebugLog", null);

		// The camera, its effects and the lights.
		GameObject rig = Go("CameraRig");
		// Rig, pivot and camera form a chain: FollowCam moves the rig and turns the pivot, and the
		// camera inherits both.
		GameObject pivot = Go("CameraPivot", rig.transform);
		GameObject levelCamera = Go("LevelCamera", pivot.transform);
		Camera camera = levelCamera.AddComponent<Camera>();
		CC_Pixelate pixelate = levelCamera.AddComponent<CC_Pixelate>();
		// Both retro effects start off. RetroManager and BadBlockFeedback get references to them
		// below.
		pixelate.enabled = false;
		CC_AnalogTV analogTV = levelCamera.AddComponent<CC_AnalogTV>();
		analogTV.enabled = false;
		// Handed to FishEyeController, which GameManager asks to interpolate on each start and end
		// of a run.
		Fisheye fisheye = levelCamera.AddComponent<Fisheye>();
		NoiseAndGrain noise = levelCamera.AddComponent<NoiseAndGrain>();
		FollowCam followCam = rig.AddComponent<FollowCam>();
		followCam.camTranslationTransform = rig.transform;
		followCam.camRotationTransform = pivot.transform;
		followCam.camTranslationFollowSpeed = 5f;
		followCam.camRotationFollowSpeed = 5f;
		followCam.initPosition = new Vector3(0f, 0f, -20f);
		followCam.normalCamOffset = new Vector3(0f, 4f, -12f);
		// The same Camera is later given to FieldOfVisionButton, so both work on one camera.
		rig.AddComponent<FOVManager>().levelCamera = camera;
		rig.AddComponent<FishEyeController>().fisheye = fisheye;
		RetroManager retro = rig.AddComponent<RetroManager>();
		retro.pixelator = pixelate;
		retro.analoguer = analogTV;
		rig.AddComponent<BadBlockFeedback>().pixellator = pixelate;
		GameObject uiCamera = Go("UICamera");
		UINoiseManager noiseManager = uiCamera.AddComponent<UINoiseManager>();
		// The level camera's grain becomes the UI noise manager's noise, while its dust is a
		// second grain on the UI camera.
		noiseManager.noise = noise;
		noiseManager.dust = uiCamera.AddComponent<NoiseAndGrain>();
		GameObject lights = Go("Lights");
		// One light per tunnel side, matching the four planes.
		DynamicLightModeSwitcher lightSwitcher = lights.AddComponent<DynamicLightModeSwitcher>();
		lightSwitcher.topLight = Go("TopLight", lights.transform).AddComponent<Light>();
		lightSwitcher.bottomLight = Go("BottomLight", lights.transform).AddComponent<Light>();
		lightSwitcher.leftLight = Go("LeftLight", lights.transform).AddComponent<Light>();
		lightSwitcher.rightLight = Go("RightLight", lights.transform).AddComponent<Light>();

		// The level: the tunnel's planes and corners, the colours, the block patterns.
		Vector2 half = new Vector2(10f, 10f);
		GameObject level = Go("Level");
		LevelManager levelManager = level.AddComponent<LevelManager>();
		levelManager.tunnelHalfSize = half;
		FogColourChanger fog = level.AddComponent<FogColourChanger>();
		// Nine colours per difficulty, one per multiplier level, chosen with the 0-based index
		// that GameManager sends. Colors(9, 0.1f) runs from (0.1, 0.1, 0.9) to (0.1, 0.5, 0.9).
		fog.fogColours = Colors(9, 0.1f);
		fog.superFogColours = Colors(9, 0.2f);
		fog.ultraFogColours = Colors(9, 0.3f);
		DifficultyColorManager colorManager = level.AddComponent<DifficultyColorManager>();
		colorManager.colors = Colors(3, 0.4f);
		colorManager.colors2 = Colors(3, 0.5f);
		GameObject planes = Go("Planes", level.transform);
		// Starts inactive. PlaneSwapper switches between the two sets, and StartGame picks the
		// ultra set on ultra.
		GameObject ultraPlanes = Go("UltraPlanes", level.transform, false);
		// The order ground, ceiling, left, right sets the renderer indices used for PlaneDissolver
		// below.
		string[] planeNames = { "Ground", "Ceiling", "LeftWall", "RightWall" };
		Renderer[] planeRenderers = new Renderer[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject plane = Go(planeNames[i], planes.transform);
			planeRenderers[i] = plane.AddComponent<Renderer>();
			planeRenderers[i].material = new Material(planeNames[i]);
			plane.AddComponent<TextureAnimator>().axis = new Vector2(0f, 1f);
			// Eighteen materials per plane, the same count the player mesh gets.
			plane.AddComponent<MaterialSwapper>().materials = Materials(planeNames[i], 18);
			GameObject ultraPlane = Go("Ultra" + planeNames[i], ultraPlanes.transform);
			UltraColorPlanes ultraColor = ultraPlane.AddComponent<UltraColorPlanes>();
			ultraColor._renderer = ultraPlane.AddComponent<Renderer>();
			ultraColor._renderer.material = new Material("Ultra" + planeNames[i]);
			// Alternates by index: Ground and LeftWall get One, Ceiling and RightWall get Two.
			ultraColor.ultraType = i % 2 == 0 ? UltraColorPlanes.UltraType.One : UltraColorPlanes.UltraType.Two;
		}
		PlaneDissolver dissolver = level.AddComponent<PlaneDissolver>();
		dissolver.groundPlaneRenderer = planeRenderers[0];
		dissolver.ceilingPlaneRenderer = planeRenderers[1];
		dissolver.leftPlaneRenderer = planeRenderers[2];
		dissolver.rightPlaneRenderer = planeRenderers[3];
		PlaneSwapper planeSwapper = level.AddComponent<PlaneSwapper>();
		planeSwapper.planeSet = planes;
		planeSwapper.ultraSet = ultraPlanes;
		// Each corner is tagged with its own object name.
		CornerTrigger("TopLeftCorner", level.transform, -half.x, half.y);
		CornerTrigger("TopRightCorner", level.transform, half.x, half.y);
		CornerTrigger("BottomLeftCorner", level.transform, -half.x, -half.y);
		CornerTrigger("BottomRightCorner", level.transform, half.x, -half.y);

		BlockPatternManager patternManager = level.AddComponent<BlockPatternManager>();
		patternManager.blockPatternSpawnPoint1 = Go("SpawnPoint1", level.transform).transform;
		// Patterns appear 60 and 300 units down the tunnel.
		patternManager.blockPatternSpawnPoint1.position = new Vector3(0f, 0f, 60f);
		patternManager.blockPatternSpawnPoint2 = Go("SpawnPoint2", level.transform).transform;
		patternManager.blockPatternSpawnPoint2.position = new Vector3(0f, 0f, 300f);
		// The tracks are the same two transforms, so whatever BlockPatternManager parents under a
		// spawn point is moved toward -z each frame by LevelManager.
		levelManager.tracks = new[] { patternManager.blockPatternSpawnPoint1, patternManager.blockPatternSpawnPoint2 };
		// The out parameter fills the manager's list array directly.
		patternManager.basicSpawnPool = PatternPool("Basic", level.transform, half, out patternManager.basicPoolList);
		patternManager.superSpawnPool = PatternPool("Super", level.transform, half, out patternManager.superPoolList);
		patternManager.ultraSpawnPool = PatternPool("Ultra", level.transform, half, out patternManager.ultraPoolList);

		SpawnPool effectsPool = Go("EffectsPool").AddComponent<SpawnPool>();
		Transform achievementEffect = null;
		// Two effects are preloaded into the pool.
		for (int i = 0; i < 2; i++)
		{
			GameObject effect = Go("MultiplierAchievementEffect");
			effect.AddComponent<ParticleSystem>();
			effect.AddComponent<ShurikenSelfDespawn>();
			effect.AddComponent<MultiplierPickupEffect>().multiplierPickupColour = Colors(9, 0.6f);
			effectsPool.Add(effect.transform);
			// ?? only assigns while the variable is null, so the first effect is kept. It is
			// shared by the achievement prompt and the game-over screen.
			achievementEffect = achievementEffect ?? effect.transform;
		}

		// The player.
		GameObject player = Go("Player");
		Go("RotationReference", player.transform);
		// The mesh is a child, so tilting and material swaps on it leave the player's own
		// transform to the movement model.
		GameObject mesh = Go("Mesh", player.transform);
		mesh.AddComponent<Renderer>().material = new Material("Player");
		mesh.AddComponent<PlayerTiltModel>();
		MaterialSwapper playerMaterials = mesh.AddComponent<MaterialSwapper>();
		playerMaterials.materials = Materials("Player", 18);
		playerMaterials.isPlayer = true;
		PlayerMovementModel movement = player.AddComponent<PlayerMovementModel>();
		movement.meshTransform = mesh.transform;
		// Speed and clamp rise by one step per difficulty: 40, 50, 60 and 0.5, 0.6, 0.7.
		movement.basicSpeed = 40f;
		movement.superSpeed = 50f;
		movement.ultraSpeed = 60f;
		movement.basicSpeedClamp = 0.5f;
		movement.superSpeedClamp = 0.6f;
		movement.ultraSpeedClamp = 0.7f;
		movement.gravityMagnitude = 300f;
		PlayerController controller = player.AddComponent<PlayerController>();
		controller.playerMovementModel = movement;
		controller.pauseButton = pauseButton;
		PlayerBlockInteractionModel blockInteraction = player.AddComponent<PlayerBlockInteractionModel>();
		Animator playerAnimator = player.AddComponent<Animator>();
		// The charge sound plays at the start and the slam at 0.5. The three events at 0.6 share
		// one time, so the run begins 0.6 seconds into the clip.
		Clip(playerAnimator, "CubeSlam", 1f, (0f, "PlayChargeSFX"), (0.5f, "PlayCubeSlam"), (0.6f, "StartGame"), (0.6f, "ActivateTriggerOnSpawn"), (0.6f, "StartTutorial"));
		BoxCollider playerBox = player.AddComponent<BoxCollider>();
		// A 2 by 2 by 2 trigger, so entering a block's trigger reaches
		// PlayerBlockInteractionModel.OnTriggerEnter.
		playerBox.isTrigger = true;
		playerBox.size = new Vector3(2f, 2f, 2f);
		// Holds the three player components so they can be switched on and off together. EndRun
		// disables them through it.
		PlayerStateManager playerState = player.AddComponent<PlayerStateManager>();
		playerState.playerMovementModel = movement;
		playerState.playerController = controller;
		playerState.playerBlockInteractionModel = blockInteraction;
		playerState._animator = playerAnimator;
		// All three start off, so the cube neither moves nor takes blocks in the menus.
		// PlayerBlockInteractionModel also checks enabled itself, since triggers still arrive.
		movement.enabled = false;
		controller.enabled = false;
		blockInteraction.enabled = false;
		GameObject scoreChain = Go("ScoreChain");
		scoreChain.AddComponent<ScoreChainDisplayManager>().textMesh = scoreChain.AddComponent<TextMesh>();

		// Sign-in: by name without Steam, by persona with it; each switches itself off in the other mode.
		GameObject signIn = Go("SignIn");
		SignInManager signInManager = signIn.AddComponent<SignInManager>();
		// Alpha 1 makes this the only panel visible at launch. The other screens' panels start at
		// 0.
		signInManager.uiPanel = Panel(signIn, 1f, out signInManager.tweenAlpha);
		Label("SignInPrompt", signIn.transform, "TYPE YOUR NAME, THEN RETURN");
		GameObject nameInput = Go("NameInput", signIn.transform);
		signInManager.uiInput = nameInput.AddComponent<UIInput>();
		signInManager.uiInput.label = Label("Name", nameInput.transform);
		// Submitting the field calls SubmitSignInInformation by name.
		signInManager.uiInput.onSubmit.Add(new EventDelegate(signInManager, "SubmitSignInInformation"));
		signInManager.confirmedNameLabel = Label("ConfirmedName", signIn.transform);
		signInManager.signInAnimator = signIn.AddComponent<Animation>();
		// The swoosh plays at once and HideSignIn is called at 1 second, the same moment the
		// curves below switch the input and the prompt off.
		AnimationClip hideSignIn = Clip(signInManager.signInAnimator, "HideSignIn", 1f, (0f, "PlaySwooshDown"), (1f, "HideSignIn"));
		Active(hideSignIn, "NameInput", (0f, true), (1f, false));
		Active(hideSignIn, "SignInPrompt", (0f, true), (1f, false));

		GameObject steamSignIn = Go("SteamSignIn");
		SignInSteamManager steamSignInManager = steamSignIn.AddComponent<SignInSteamManager>();
		steamSignInManager.uiPanel = Panel(steamSignIn, 1f, out steamSignInManager.tweenAlpha);
		steamSignInManager.innerElementsGroup = Go("Inner", steamSignIn.transform);
		steamSignInManager.uiInput = steamSignInManager.innerElementsGroup.AddComponent<UIInput>();
		// The field is prefilled.
		steamSignInManager.uiInput.value = "PLAYER";
		steamSignInManager.confirmedNameLabel = Label("ConfirmedName", steamSignIn.transform);
		steamSignInManager.signInAnimator = steamSignIn.AddComponent<Animation>();
		// The clip has the same name and events as the plain sign-in, but it carries no active
		// curves.
		Clip(steamSignInManager.signInAnimator, "HideSignIn", 1f, (0f, "PlaySwooshDown"), (1f, "HideSignIn"));

		// The title and its menu.
		GameObject title = Go("Title");
		MainTitleManager titleManager = title.AddComponent<MainTitleManager>();
		titleManager.mainTitleAnimator = title.AddComponent<Animation>();
		// Starts inactive. ShowTitleScreen switches it on at 0 and calls ActivateNavigations when
		// it ends at 1 second.
		titleManager.mainTitleRoot = Go("TitleRoot", title.transform, false);
		AnimationClip showTitle = Clip(titleManager.mainTitleAnimator, "ShowTitleScreen", 1f, (0.2f, "PlayVelociboxSFXOnce"), (1f, "ActivateNavigations"));
		Active(showTitle, "TitleRoot", (0f, true));
		foreach (string clipName in new[] { "HideTitleScreen", "HideTitleScreenAndShowTutorial" })
		{
			// Both hide clips click at 0 and call TriggerEndOfAnimation at 1 second, the moment
			// the root goes inactive.
			AnimationClip hideTitle = Clip(titleManager.mainTitleAnimator, clipName, 1f, (0f, "PlayClickSFX"), (1f, "TriggerEndOfAnimation"));
			Active(hideTitle, "TitleRoot", (0f, true), (1f, false));
		}
		DifficultyColorSwapper titleColor = Go("TitleBackground", title.transform).AddComponent<DifficultyColorSwapper>();
		titleColor.sprite = titleColor.gameObject.AddComponent<UISprite>();
		titleColor.basicColor = new Color(0.9f, 0.9f, 0.9f);
		titleColor.superColor = new Color(0.14f, 0.14f, 0.14f);
		// The background takes its colour from the generated set, unlike the score label, which
		// only sets superColor.
		titleColor.useGeneratedColor = true;
		GameObject titleMenu = Go("TitleMenu", titleManager.mainTitleRoot.transform);
		LoopMenuNavigation titleNavigation = titleMenu.AddComponent<LoopMenuNavigation>();
		titleNavigation.navigationMenu = NavigationMenu.mainMenu;
		titleNavigation.selectionBoxAnimation = SelectionBox(titleMenu);
		titleNavigation.selectionLabel = Label("TitleSelection", titleManager.mainTitleRoot.transform, "PLAY");
		// 1001 % 7 is 0, so the first entry is selected first.
		titleNavigation.selectionID = 1001;
		// Seven entries, in the order the menu steps through them.
		titleNavigation.selections = new[]
		{
			Go("Play", titleMenu.transform).AddComponent<PlayGameButton>().transform,
			Go("Leaderboard", titleMenu.transform).AddComponent<LeaderboardButton>().transform,
			Go("Achievements", titleMenu.transform).AddComponent<AchievementsButton>().transform,
			Go("Statistics", titleMenu.transform).AddComponent<StatisticsButton>().transform,
			Go("Settings", titleMenu.transform).AddComponent<SettingsButton>().transform,
			Go("Credits", titleMenu.transform).AddComponent<CreditsButton>().transform,
			Go("Quit", titleMenu.transform).AddComponent<QuitButton>().transform
		};
		// Every entry but Quit is given the navigation back-reference.
		titleNavigation.selections[0].GetComponent<PlayGameButton>().menuNavigation = titleNavigation;
		titleNavigation.selections[1].GetComponent<LeaderboardButton>().menuNavigation = titleNavigation;
		titleNavigation.selections[2].GetComponent<AchievementsButton>().menuNavigation = titleNavigation;
		titleNavigation.selections[3].GetComponent<StatisticsButton>().menuNavigation = titleNavigation;
		titleNavigation.selections[4].GetComponent<SettingsButton>().menuNavigation = titleNavigation;
		titleNavigation.selections[5].GetComponent<CreditsButton>().menuNavigation = titleNavigation;
		DifficultyModeSelector modeSelector = titleManager.mainTitleRoot.AddComponent<DifficultyModeSelector>();
		modeSelector.arrowInstructions = Label("DifficultyArrows", titleManager.mainTitleRoot.transform, "LEFT / RIGHT: MODE").gameObject;
		// Hidden until the mode selector shows it.
		modeSelector.arrowInstructions.SetActive(false);
		GameObject cover = Go("TitleCover");
		cover.AddComponent<MainTitleCoverPanelManager>().tweenAlpha = PanelTween(cover, 0f);
		GameObject flash = Go("WhiteFlash");
		ScreenFlashManager flashManager = flash.AddComponent<ScreenFlashManager>();
		flashManager.whiteFlashTween = PanelTween(flash, 0f);
		// Alpha 0 at rest. When played, the flash jumps to 1 and fades back to 0 over 0.3 seconds.
		flashManager.whiteFlashTween.from = 1f;
		flashManager.whiteFlashTween.to = 0f;
		flashManager.whiteFlashTween.duration = 0.3f;

		// Play: the instructions, the tutorial.
		GameObject instructions = Go("Instructions");
		InstructionsManager instructionsManager = instructions.AddComponent<InstructionsManager>();
		instructionsManager.instructionsAnimator = instructions.AddComponent<Animation>();
		// The 0.1-second clip keeps the panel off.
		Active(Clip(instructionsManager.instructionsAnimator, "TutorialHidden", 0.1f), "InstructionsPanel", (0f, false));
		// The panel shows at 0, and input listening starts only when the swoosh-in ends at 1
		// second.
		Active(Clip(instructionsManager.instructionsAnimator, "ShowTutorial", 1f, (0f, "PlaySwooshDown"), (1f, "StartListeningForInputs")), "InstructionsPanel", (0f, true));
		// StartPlayerCubeSlam fires halfway through, before the panel switches off at 1 second.
		Active(Clip(instructionsManager.instructionsAnimator, "HideTutorialAndStartGame", 1f, (0f, "PlaySwooshUp"), (0.5f, "StartPlayerCubeSlam")), "InstructionsPanel", (0f, true), (1f, false));
		GameObject instructionsPanel = Go("InstructionsPanel", instructions.transform, false);
		instructionsPanel.AddComponent<UIPanel>();
		Label("InstructionsText", instructionsPanel.transform, "LEFT / RIGHT MOVE, UP FLIPS, ESCAPE PAUSES - RETURN TO START");
		GameObject tutorial = Go("Tutorial");
		tutorial.AddComponent<TutorialManager>().tutorialLabel = Label("TutorialText", tutorial.transform);

		// The HUD of a run.
		GameObject hud = Go("HUD");
		HudManager hudManager = hud.AddComponent<HudManager>();
		GameObject gameHud = Go("GameHud", hud.transform);
		hudManager.gameHudPanel = gameHud.AddComponent<UIPanel>();
		// Both HUD panels start disabled. StartGame shows the game HUD through HudManager, and
		// PlayerController swaps it with the pause panel.
		hudManager.gameHudPanel.enabled = false;
		UILabel scoreLabel = Label("Score", gameHud.transform);
		scoreLabel.gameObject.AddComponent<ScoreDisplay>().scoreLabel = scoreLabel;
		// The same label carries both the score text and the difficulty colour.
		DifficultyColorSwapper scoreColor = scoreLabel.gameObject.AddComponent<DifficultyColorSwapper>();
		scoreColor.label = scoreLabel;
		scoreColor.superColor = new Color(0.14f, 0.14f, 0.14f);
		Label("Multiplier", gameHud.transform).gameObject.AddComponent<MultiplierDisplay>();
		GameObject meter = Go("MultiplierMeter", gameHud.transform);
		MultiplierMeterDisplay meterDisplay = meter.AddComponent<MultiplierMeterDisplay>();
		meterDisplay.multiplierMeterSprite = meter.AddComponent<UISprite>();
		meterDisplay.multiplierBoxSprite = Go("MultiplierBox", meter.transform).AddComponent<UI2DSprite>();
		meterDisplay.multiplierMeterBackgroundSprite = Go("MeterBackground", meter.transform).AddComponent<UISprite>();
		meterDisplay.multiplierMeterFeedbackSprite = Go("MeterFeedback", meter.transform).AddComponent<UISprite>();
		meterDisplay.multiplierMeterMaxFeedbackSprite = Go("MeterMaxFeedback", meter.transform).AddComponent<UISprite>();
		// The same shades as the fog colours, and Colors gives the same values for the same
		// arguments, so for each difficulty and level the meter and the fog share a colour.
		meterDisplay.meterColour = Colors(9, 0.1f);
		meterDisplay.superMeterColour = Colors(9, 0.2f);
		meterDisplay.ultraMeterColour = Colors(9, 0.3f);
		meterDisplay.maxFeedbackColour = Color.white;
		GameObject scoreToBeat = Go("ScoreToBeat", gameHud.transform);
		ScoreToBeatManager scoreToBeatManager = scoreToBeat.AddComponent<ScoreToBeatManager>();
		scoreToBeatManager.scoreToBeatLabel = Label("ScoreToBeatValue", scoreToBeat.transform);
		scoreToBeatManager._anim = scoreToBeat.AddComponent<Animation>();
		Clip(scoreToBeatManager._anim, "ShowScoreToBeat", 1f);
		ScoreFeedback scoreFeedback = Go("ScoreFeedback", gameHud.transform).AddComponent<ScoreFeedback>();
		// Each feedback fades from 1 to 0 and grows toward 1.5, with both tweens idle until
		// started.
		Feedback(scoreFeedback.gameObject, out scoreFeedback.tweenAlpha, out scoreFeedback.tweenScale);
		MultiplierFeedback multiplierFeedback = Go("MultiplierFeedback", gameHud.transform).AddComponent<MultiplierFeedback>();
		Feedback(multiplierFeedback.gameObject, out multiplierFeedback.tweenAlpha, out multiplierFeedback.tweenScale);
		// Starts inactive. GameManager enables the controller's feedback at multiplier 9 and
		// disables it in EndRun.
		GameObject maxFeedback = Go("MaxFeedback", gameHud.transform, false);
		maxFeedback.AddComponent<UISprite>();
		hud.AddComponent<MaxFeedbackController>().maxFeedbackSprite = maxFeedback;
		GameObject prompt = Go("AchievementPrompt", gameHud.transform);
		AchievementPromptManager promptManager = prompt.AddComponent<AchievementPromptManager>();
		promptManager.promptAnimator = prompt.AddComponent<Animation>();
		Clip(promptManager.promptAnimator, "NewAchievementPrompt", 1f, (0.5f, "PlayLevelAnnouncementVoiceOver"));
		promptManager.multiplierLabel = Label("PromptMultiplier", prompt.transform);
		promptManager.multiplierAchievementEffect = achievementEffect;
		// The prompt aims at the meter's box sprite, so the shared effect plays there during a
		// run.
		promptManager.multiplierBoxTransform = meterDisplay.multiplierBoxSprite.transform;
		GameObject pause = Go("Pause", hud.transform);
		hudManager.pausePanel = pause.AddComponent<UIPanel>();
		hudManager.pausePanel.enabled = false;
		Label("PauseText", pause.transform, "PAUSED - ESCAPE TO GO ON");

		// Game over, with its two pages and its menu.
		GameObject gameOver = Go("GameOver");
		GameOverManager gameOverManager = gameOver.AddComponent<GameOverManager>();
		hudManager.gameOverManager = gameOverManager;
		gameOverManager.gameOverAnimation = gameOver.AddComponent<Animation>();
		// The 0.1-second clip keeps the panel off.
		Active(Clip(gameOverManager.gameOverAnimation, "GameOverHidden", 0.1f), "GameOverPanel", (0f, false));
		// The achievement checks run at 0.5 seconds. Navigation and menu input start only at the
		// end of the clip, at 1.5 seconds.
		AnimationClip showGameOver = Clip(gameOverManager.gameOverAnimation, "ShowGameOver", 1.5f, (0.5f, "CheckMultiplierAchievement"), (0.5f, "CheckHighScoreAchievement"), (1.5f, "ActivateNavigations"), (1.5f, "StartListeningForGameOverScoreMenuInputs"));
		Active(showGameOver, "GameOverPanel", (0f, true));
		// Input stops at 0 and the panel goes inactive at 0.5 seconds.
		Active(Clip(gameOverManager.gameOverAnimation, "HideGameOver", 0.5f, (0f, "StopListeningForGameOverScoreMenuInputs")), "GameOverPanel", (0f, true), (0.5f, false));
		GameObject gameOverPanel = Go("GameOverPanel", gameOver.transform, false);
		gameOverManager.gameOverPanel = gameOverPanel.AddComponent<UIPanel>();
		gameOverManager.contentRoot = Go("Content", gameOverPanel.transform).transform;
		gameOverManager.contentRoot.localPosition = new Vector3(-1620f, 0f, 0f);
		gameOverManager.scoreLabel = Label("GameOverScore", gameOverManager.contentRoot);
		gameOverManager.scoreBackgroundLabel = Label("GameOverScoreBackground", gameOverManager.contentRoot);
		gameOverManager.highScoreLabel = Label("GameOverBestScore", gameOverManager.contentRoot);
		gameOverManager.highScoreBackgroundLabel = Label("GameOverBestScoreBackground", gameOverManager.contentRoot);
		gameOverManager.multiplierLabel = Label("GameOverMultiplier", gameOverManager.contentRoot);
		// On this screen the multiplier label itself is the box the effect aims at.
		gameOverManager.multiplierBoxTransform = gameOverManager.multiplierLabel.transform;
		gameOverManager.multiplierAchievementEffect = achievementEffect;
		gameOverManager.leftArrow = Go("LeftArrow", gameOverPanel.transform).AddComponent<UISprite>();
		gameOverManager.rightArrow = Go("RightArrow", gameOverPanel.transform).AddComponent<UISprite>();
		// The banner sits on the panel, so its OnDisable clears the text when HideGameOver
		// switches the panel off.
		gameOverPanel.AddComponent<HighScoreBannerManager>().bannerLabel = Label("HighScoreBanner", gameOverPanel.transform);
		GameObject gameOverMenu = Go("GameOverMenu", gameOverPanel.transform);
		// The labels read REPLAY and MENU, and their indices 0 and 1 get the two buttons below.
		MenuNavigation gameOverNavigation = Menu(gameOverMenu, NavigationMenu.gameOverMenu, "Replay", "Menu");
		gameOverNavigation.selections[0].gameObject.AddComponent<ReplayButton>().menuNavigation = gameOverNavigation;
		gameOverNavigation.selections[1].gameObject.AddComponent<MenuButton>().menuNavigation = gameOverNavigation;

		// Completing a difficulty.
		GameObject superUnlock = Go("SuperUnlock");
		// The screen flashes with an impact at 1 second, the achievement sound follows at 1.2, and
		// ShowGameOver is called at 2.5 seconds, when the unlock panel turns off. The unlock
		// screen thus hands over to the game-over screen.
		AnimationClip superUnlocked = Clip(superUnlock.AddComponent<Animation>(), "SuperUnlocked", 2.5f, (0f, "PlayChargeSFX"), (1f, "FlashScreen"), (1f, "PlayImpactSFX"), (1.2f, "PlayAchievementSFX"), (2.5f, "ShowGameOver"));
		Active(superUnlocked, "SuperUnlockedPanel", (0f, true), (2.5f, false));
		superUnlock.AddComponent<SuperUnlockManager>();
		GameObject superUnlockedPanel = Go("SuperUnlockedPanel", superUnlock.transform, false);
		superUnlockedPanel.AddComponent<UIPanel>();
		Label("SuperUnlockedText", superUnlockedPanel.transform, "SUPER MODE UNLOCKED");
		GameObject endGame = Go("EndGame");
		// No key turns this panel off, so the congratulations stay up while input is awaited from
		// 1.5 seconds on.
		AnimationClip congratulations = Clip(endGame.AddComponent<Animation>(), "Congratulations", 1.5f, (0f, "PlayCongratulationsSFX"), (0.5f, "FlashScreen"), (1.5f, "StartListeningForInputs"));
		Active(congratulations, "EndGamePanel", (0f, true));
		EndGamePanelManager endGameManager = endGame.AddComponent<EndGamePanelManager>();
		endGameManager.endGameObject = Go("EndGamePanel", endGame.transform, false);
		endGameManager.endGameObject.AddComponent<UIPanel>();
		Label("CongratulationsText", endGameManager.endGameObject.transform, "CONGRATULATIONS - PRESS ANY KEY");

		// The screens of the title menu.
		GameObject settings = Go("Settings");
		SettingsManager settingsManager = settings.AddComponent<SettingsManager>();
		settingsManager.uiPanel = Panel(settings, 0f, out settingsManager.tweenAlpha);
		// When the fade-in ends, input listening and then navigation are started, in that order.
		OnFinished(settingsManager.tweenAlpha, settingsManager, "StartListeningForInputs", "ActivateNavigations");
		// The Replace and ToUpper in Menu turn BackButton into the label BACK.
		settingsManager.menuNavigation = Menu(Go("SettingsMenu", settings.transform), NavigationMenu.settingsMenu, "Sound", "Music", "Tutorial", "BackButton");
		Transform[] settingsEntries = settingsManager.menuNavigation.selections;
		// Each toggle's check mark is a child of its entry, named for example SoundCheckMark.
		settingsEntries[0].gameObject.AddComponent<SoundToggleButton>().checkMark = CheckMark(settingsEntries[0]);
		settingsEntries[1].gameObject.AddComponent<MusicToggleButton>().checkMark = CheckMark(settingsEntries[1]);
		settingsEntries[2].gameObject.AddComponent<TutorialToggleButton>().checkMark = CheckMark(settingsEntries[2]);
		BackButton backButton = settingsEntries[3].gameObject.AddComponent<BackButton>();
		backButton.menuNavigation = settingsManager.menuNavigation;
		// The back button gets both the menu and the settings manager.
		backButton.managerScript = settingsManager;

		GameObject statistics = Go("Statistics");
		StatisticsManager statisticsManager = statistics.AddComponent<StatisticsManager>();
		statisticsManager.uiPanel = Panel(statistics, 0f, out statisticsManager.tweenAlpha);
		OnFinished(statisticsManager.tweenAlpha, statisticsManager, "StartListeningForInputs");
		statisticsManager.highscoreLabel = Label("BestScore", statistics.transform);
		statisticsManager.topMultiplierLabel = Label("TopMultiplier", statistics.transform);
		// The label names match the PlayerPrefs keys that SaveGameData adds to.
		statisticsManager.totalSessionsLabel = Label("TotalSessions", statistics.transform);
		statisticsManager.cubesCollectedLabel = Label("CubesCollected", statistics.transform);
		statisticsManager.totalPlaytimeLabel = Label("TotalPlayTime", statistics.transform);
		statisticsManager.averageSessionLabel = Label("AverageSession", statistics.transform);

		GameObject achievements = Go("Achievements");
		AchievementsManager achievementsManager = achievements.AddComponent<AchievementsManager>();
		achievementsManager.uiPanel = Panel(achievements, 0f, out achievementsManager.tweenAlpha);
		OnFinished(achievementsManager.tweenAlpha, achievementsManager, "StartListeningForInputs");
		achievementsManager.gridAnimation = achievements.AddComponent<Animation>();
		Clip(achievementsManager.gridAnimation, "ShowAchievements", 1f, (0.5f, "PlayClickSFX"));
		achievementsManager.achievementOnColor = new Color(0.2f, 0.8f, 0.2f);
		achievementsManager.superAchievementOnColor = new Color(0.8f, 0.2f, 0.2f);
		achievementsManager.achievementOffColor = new Color(0.3f, 0.3f, 0.3f);
		achievementsManager.achievementTextOffColor = new Color(0.5f, 0.5f, 0.5f);
		// Nine tiles, one per multiplier level, matching the Achievement1 to 9 keys SaveGameData
		// sets.
		achievementsManager.achievementSprites = new UI2DSprite[9];
		achievementsManager.achievementLabels = new UILabel[9];
		for (int i = 0; i < 9; i++)
		{
			GameObject tile = Go("Achievement" + (i + 1), achievements.transform);
			achievementsManager.achievementSprites[i] = tile.AddComponent<UI2DSprite>();
			// i starts at 0, so the tiles read MULTIPLIER 1 to MULTIPLIER 9.
			achievementsManager.achievementLabels[i] = Label("Achievement" + (i + 1) + "Text", tile.transform, "MULTIPLIER " + (i + 1));
		}

		GameObject credits = Go("Credits");
		CreditsManager creditsManager = credits.AddComponent<CreditsManager>();
		creditsManager.uiPanel = Panel(credits, 0f, out creditsManager.tweenAlpha);
		OnFinished(creditsManager.tweenAlpha, creditsManager, "StartListeningForInputs");
		Label("CreditsText", credits.transform, "A GAME BY ITS DEVELOPERS - RETURN TO GO BACK");

		GameObject leaderboard = Go("Leaderboard");
		LeaderboardManager leaderboardManager = leaderboard.AddComponent<LeaderboardManager>();
		// This manager names its tween panelAlphaTween, not tweenAlpha.
		leaderboardManager.uiPanel = Panel(leaderboard, 0f, out leaderboardManager.panelAlphaTween);
		OnFinished(leaderboardManager.panelAlphaTween, leaderboardManager, "StartListeningForInputs");
		// Ten rows named Row1 to Row10. The Steam board builds its own ten as SteamRow1 to
		// SteamRow10.
		leaderboardManager.leaderboardNodes = Rows(leaderboard.transform, "Row");
		leaderboardManager.leaderboardTitle = Label("LeaderboardTitle", leaderboard.transform);
		GameObject steamLeaderboard = Go("SteamLeaderboard");
		SteamLeaderboardManager steamLeaderboardManager = steamLeaderboard.AddComponent<SteamLeaderboardManager>();
		steamLeaderboardManager.uiPanel = Panel(steamLeaderboard, 0f, out steamLeaderboardManager.panelAlphaTween);
		OnFinished(steamLeaderboardManager.panelAlphaTween, steamLeaderboardManager, "StartListeningForInputs");
		steamLeaderboardManager.leaderboardNodes = Rows(steamLeaderboard.transform, "SteamRow");
		steamLeaderboardManager.leaderboardTitle = Label("SteamLeaderboardTitle", steamLeaderboard.transform);
		GameObject loading = Go("Loading");
		LoadingManager loadingManager = loading.AddComponent<LoadingManager>();
		// The loading panel gets no onFinished callbacks.
		loadingManager.uiPanel = Panel(loading, 0f, out loadingManager.tweenAlpha);
		Label("LoadingText", loading.transform, "LOADING");

		// Field of view: no menu entry, a key of its own.
		GameObject fieldOfVision = Go("FieldOfVision");
		FieldOfVisionButton fieldOfVisionButton = fieldOfVision.AddComponent<FieldOfVisionButton>();
		fieldOfVisionButton._camera = camera;
		fieldOfVisionButton.buttonLabel = Label("FieldOfVisionLabel", fieldOfVision.transform, "FOV: 45");
		// A click and the Tab key both reach ToggleFieldOfVision.
		fieldOfVision.AddComponent<UIButton>().onClick.Add(new EventDelegate(fieldOfVisionButton, "ToggleFieldOfVision"));
		fieldOfVision.AddComponent<UIKeyBinding>().keyCode = KeyCode.Tab;

		// The product's licence and trial checks.
		GameObject demo = Go("Demo");
		DemoManager demoManager = demo.AddComponent<DemoManager>();
		// The demo manager can reach the player's block handling and the GameManager.
		demoManager.player = blockInteraction;
		demoManager.gameManager = gameManager;
		demoManager.demoMenu = Go("DemoMenu", demo.transform, false);
		demoManager.demoMenu.AddComponent<UIPanel>();
		demoManager.scoreLabel = Label("DemoScore", demoManager.demoMenu.transform);
		Label("DemoText", demoManager.demoMenu.transform, "END OF THE DEMO - RETURN TO PLAY AGAIN");
		GameObject validation = Go("Validation");
		AlphaValidation alphaValidation = validation.AddComponent<AlphaValidation>();
		// The validation camera starts inactive and both notices start hidden.
		alphaValidation.uiCamera = Go("ValidationCamera", validation.transform, false);
		GameObject validationPanel = Go("ValidationPanel", validation.transform);
		alphaValidation.tweenAlpha = PanelTween(validationPanel, 0f);
		alphaValidation.invalidatedLabel = Label("NotValidated", validationPanel.transform, "THIS BUILD IS NOT VALIDATED").gameObject;
		alphaValidation.invalidatedLabel.SetActive(false);
		alphaValidation.onlineLabel = Label("NotOnline", validationPanel.transform, "THE GAME IS NOT ONLINE").gameObject;
		alphaValidation.onlineLabel.SetActive(false);
	}

	static GameObject Go(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		// A null parent leaves the object at the scene root.
		go.transform.parent = parent;
		// Objects made with active false stay off until a curve or a manager turns them on.
		go.SetActive(active);
		return go;
	}

	static UILabel Label(string name, Transform parent, string text = "")
	{
		UILabel label = Go(name, parent).AddComponent<UILabel>();
		// Defaults to empty text when none is given.
		label.text = text;
		return label;
	}

	static UIPanel Panel(GameObject go, float alpha, out TweenAlpha tween)
	{
		UIPanel panel = go.AddComponent<UIPanel>();
		// The panel starts at the given alpha, 0 for hidden screens and 1 for sign-in.
		panel.alpha = alpha;
		tween = go.AddComponent<TweenAlpha>();
		tween.duration = 0.5f;
		// A 0.5-second fade that stays idle until its manager starts it.
		tween.enabled = false;
		return panel;
	}

	static TweenAlpha PanelTween(GameObject go, float alpha)
	{
		TweenAlpha tween;
		// Only the tween is wanted, so the panel is discarded.
		Panel(go, alpha, out tween);
		return tween;
	}

	static void OnFinished(UITweener tween, MonoBehaviour target, params string[] methods)
	{
		foreach (string method in methods)
		{
			// Each name becomes an EventDelegate on target, added in the order given.
			tween.onFinished.Add(new EventDelegate(target, method));
		}
	}

	/// <summary>
	/// Takes both Animator and Animation in this file. The clip is added under the given name and
	/// also returned, so that active curves can be attached to it.
	/// </summary>
	static AnimationClip Clip(ClipPlayer player, string name, float length, params (float time, string function)[] events)
	{
		AnimationClip clip = new AnimationClip { length = length };
		foreach ((float time, string function) in events)
		{
			// Each pair becomes an event calling the named function at that time into the clip.
			clip.AddEvent(new AnimationEvent { time = time, functionName = function });
		}
		player.AddClip(clip, name);
		return clip;
	}

	/// <summary>
	/// The clip switches the child at that path on and off at the keys' times.
	/// </summary>
	static void Active(AnimationClip clip, string path, params (float time, bool active)[] keys)
	{
		// Maps each key to 1 or 0 on the child's active property: (0, true), (1, false) gives the
		// keys (0, 1) and (1, 0).
		clip.SetCurve(path, typeof(GameObject), "m_IsActive", new AnimationCurve(keys.Select(k => new Keyframe(k.time, k.active ? 1f : 0f)).ToArray()));
	}

	static Animation SelectionBox(GameObject go)
	{
		Animation animation = go.AddComponent<Animation>();
		// A 0.2-second clip with no events.
		Clip(animation, "SelectionBox", 0.2f);
		return animation;
	}

	/// <summary>
	/// A menu whose entries are labels named as given, the box beside the selected one.
	/// </summary>
	static MenuNavigation Menu(GameObject go, NavigationMenu navigationMenu, params string[] entries)
	{
		MenuNavigation menu = go.AddComponent<MenuNavigation>();
		menu.navigationMenu = navigationMenu;
		menu.selectionBoxTransform = Go(go.name + "SelectionBox", go.transform).transform;
		menu.selectionBoxAnimation = SelectionBox(menu.selectionBoxTransform.gameObject);
		// The menu's buttons array is left empty, and only selections is filled.
		menu.buttons = new GameObject[0];
		menu.selections = entries.Select((entry, i) =>
		{
			Transform selection = Label(entry, go.transform, entry.Replace("Button", "").ToUpper()).transform;
			// Entries stack 40 units apart downward: entry 0 at y 0 and entry 3 at y -120.
			selection.localPosition = new Vector3(0f, -40f * i, 0f);
			return selection;
		}).ToArray();
		return menu;
	}

	static GameObject CheckMark(Transform entry)
	{
		GameObject checkMark = Go(entry.name + "CheckMark", entry);
		checkMark.AddComponent<UISprite>();
		return checkMark;
	}

	static void Feedback(GameObject go, out TweenAlpha alpha, out TweenScale scale)
	{
		go.AddComponent<UISprite>();
		alpha = go.AddComponent<TweenAlpha>();
		alpha.from = 1f;
		alpha.to = 0f;
		alpha.enabled = false;
		scale = go.AddComponent<TweenScale>();
		// Grows toward 1.5 on each axis.
		scale.to = new Vector3(1.5f, 1.5f, 1.5f);
		scale.enabled = false;
	}

	static LeaderboardNode[] Rows(Transform parent, string name)
	{
		// Ten rows: names run Row1 to Row10, with child labels such as Row1Rank, Row1Name and
		// Row1Score.
		LeaderboardNode[] nodes = new LeaderboardNode[10];
		for (int i = 0; i < 10; i++)
		{
			GameObject row = Go(name + (i + 1), parent);
			nodes[i] = row.AddComponent<LeaderboardNode>();
			nodes[i].backgroundSprite = row.AddComponent<UISprite>();
			nodes[i].rankingLabel = Label(row.name + "Rank", row.transform);
			nodes[i].nameLabel = Label(row.name + "Name", row.transform);
			nodes[i].scoreLabel = Label(row.name + "Score", row.transform);
			nodes[i].uiColor = row.AddComponent<TweenColor>();
			nodes[i].uiColor.to = new Color(1f, 0.8f, 0.2f);
			// Each row's colour tween targets (1, 0.8, 0.2) and stays idle until started.
			nodes[i].uiColor.enabled = false;
		}
		return nodes;
	}

	static void CornerTrigger(string tag, Transform parent, float x, float y)
	{
		GameObject corner = Go(tag, parent);
		// The tag is the same string as the name.
		corner.tag = tag;
		corner.transform.position = new Vector3(x, y, 0f);
		BoxCollider box = corner.AddComponent<BoxCollider>();
		box.isTrigger = true;
		// A 6 by 6 trigger around the corner's edge, 20 deep along the tunnel, centred at z 0.
		box.size = new Vector3(6f, 6f, 20f);
	}

	/// <summary>
	/// A difficulty's pool with three patterns, two of each preloaded, and one list of two patterns per multiplier.
	/// </summary>
	static SpawnPool PatternPool(string mode, Transform parent, Vector2 half, out BlockPatternPoolList[] lists)
	{
		SpawnPool pool = Go(mode + "Pool", parent).AddComponent<SpawnPool>();
		Transform[] patterns = new Transform[3];
		for (int p = 0; p < 3; p++)
		{
			// Three patterns times two copies add six transforms to the pool.
			for (int copy = 0; copy < 2; copy++)
			{
				Transform pattern = Pattern(mode + " Pattern " + (char)('A' + p), half);
				pool.Add(pattern);
				// Keeps the first copy of each pattern for the lists below.
				patterns[p] = patterns[p] ?? pattern;
			}
		}
		lists = new BlockPatternPoolList[9];
		for (int m = 0; m < 9; m++)
		{
			lists[m] = Go(mode + "PatternList" + (m + 1), pool.transform).AddComponent<BlockPatternPoolList>();
			// Each list pairs a pattern with the next one: level 1 gets A and B, level 2 gets B
			// and C, level 3 gets C and A, and then it repeats, so level 9 also gets C and A.
			lists[m].blockPatterns = new[] { patterns[m % 3], patterns[(m + 1) % 3] };
		}
		return pool;
	}

	/// <summary>
	/// Three sets 60 apart, the last calling the next pattern. Each set has a pickup on the ground's middle, a bad block
	/// across the ceiling and one in the middle of either wall.
	/// </summary>
	static Transform Pattern(string name, Vector2 half)
	{
		GameObject pattern = Go(name);
		for (int s = 0; s < 3; s++)
		{
			GameObject set = Go("BlockSet" + (s + 1), pattern.transform);
			// The sets sit at z 0, 60 and 120 within the pattern.
			set.transform.localPosition = new Vector3(0f, 0f, 60f * s);
			BlockSet blockSet = set.AddComponent<BlockSet>();
			// Only the third set is marked last.
			blockSet.isLastSet = s == 2;
			blockSet.callPosition = 100f;
			blockSet.randomClip = new string[0];
			// Only the middle set pauses, for 0.5 at position 20.
			if (s == 1)
			{
				blockSet.pauseTime = 0.5f;
				blockSet.pausePosition = 20f;
			}
			BlockRandomizer randomizer = set.AddComponent<BlockRandomizer>();
			// With a half size of 10, the pickup sits at y -9 and is 2 wide, while the ceiling
			// block sits at y 9 and is 20 wide, spanning the ceiling.
			randomizer.permanentBlocks = new[]
			{
				Block("PickUp", set.transform, new Vector3(0f, -half.y + 1f, 0f), new Vector3(2f, 2f, 2f)),
				Block("BadBlock", set.transform, new Vector3(0f, half.y - 1f, 0f), new Vector3(2f * half.x, 2f, 2f))
			};
			// The wall blocks stand at x -9 and 9, 6 tall and centred at y 0.
			randomizer.blocks = new[]
			{
				Block("BadBlock", set.transform, new Vector3(-half.x + 1f, 0f, 0f), new Vector3(2f, 6f, 2f)),
				Block("BadBlock", set.transform, new Vector3(half.x - 1f, 0f, 0f), new Vector3(2f, 6f, 2f))
			};
		}
		return pattern.transform;
	}

	static Color[] Colors(int count, float shade)
	{
		// Red stays at shade and blue at 1 minus shade, while green climbs 0.05 per index:
		// Colors(3, 0.4f) gives green 0.4, 0.45 and 0.5.
		return Enumerable.Range(0, count).Select(i => new Color(shade, shade + i * 0.05f, 1f - shade)).ToArray();
	}

	static Material[] Materials(string name, int count)
	{
		// Names run from name 0 upward, for example Ground 0 to Ground 17.
		return Enumerable.Range(0, count).Select(i => new Material(name + " " + i)).ToArray();
	}

	static GameObject Block(string tag, Transform set, Vector3 position, Vector3 size)
	{
		GameObject block = Go(tag, set);
		// The tags PickUp and BadBlock are the ones PlayerBlockInteractionModel switches on.
		block.tag = tag;
		block.transform.localPosition = position;
		BoxCollider box = block.AddComponent<BoxCollider>();
		// A trigger, so touching it raises OnTriggerEnter on the player.
		box.isTrigger = true;
		box.size = size;
		return block;
	}
}
