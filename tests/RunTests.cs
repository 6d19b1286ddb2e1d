using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Play, a run, its end and what is kept of it.</summary>
public class RunTests : SceneTest
{
	GameOverManager GameOver
	{
		get { return Find<HudManager>().gameOverManager; }
	}

	/// <summary>Flips onto the ceiling, whose bad block ends the run, and waits for the game-over menu.</summary>
	void Die()
	{
		Press(KeyCode.UpArrow, 1);
		StepUntil(() => !Find<PlayerStateManager>().playerController.enabled);
		StepUntil(() => GameOver.gameOverPanel.gameObject.activeSelf);
		Step(100);
	}

	/// <summary>The meter one pickup short of the next multiplier.</summary>
	static void OnePickupFrom(int multiplier)
	{
		GameManager.multiplier = multiplier;
		GameManager.multiplierMeter = MultiplierMeter.NextRequiredMeter(multiplier) - 0.5f;
	}

	// The first time, basic mode and the tutorial, then the run; TutorialPlayed is stored.
	[Fact]
	public void FirstPlayRunsTheTutorialThenTheRun()
	{
		Build();
		SignIn("alice");
		GameManager.Instance.difficulty = Difficulty.super;
		Press(KeyCode.Return);
		UILabel tutorial = Find<TutorialManager>().tutorialLabel;
		StepUntil(() => tutorial.text == "LEFT / RIGHT TO MOVE");

		Assert.Equal(Difficulty.basic, GameManager.Instance.difficulty);
		Assert.True(PlayerStateManager.inTutorial);
		Assert.False(Find<HudManager>().gameHudPanel.enabled);
		Press(KeyCode.LeftArrow, 2);
		Assert.Equal("UP TO FLIP", tutorial.text);
		Press(KeyCode.UpArrow, 2);
		Assert.Equal("UP AGAIN TO FLIP BACK", tutorial.text);
		Press(KeyCode.UpArrow, 2);

		Assert.Equal(1, PlayerPrefs.GetInt("TutorialPlayed"));
		Assert.False(PlayerStateManager.inTutorial);
		Assert.True(Find<HudManager>().gameHudPanel.enabled);
		Assert.DoesNotContain("sound: Level 1", lines);
	}

	// Later, the instructions; Return slams the cube and starts the run with the score to beat.
	[Fact]
	public void LaterPlaysShowTheInstructionsAndTheScoreToBeat()
	{
		Build();
		PlayerPrefs.SetInt("HighestBasicScore", 250);
		SignIn("alice");
		StartRun();

		Assert.Contains("InstructionsPanel shown", lines);
		Assert.Contains("sound: Level 1", lines);
		Assert.Equal("250", Find<ScoreToBeatManager>().scoreToBeatLabel.text);
		Assert.True(Find<HudManager>().gameHudPanel.enabled);
		Assert.Equal(0, GameManager.score);
	}

	// Moves, flips, corner turns, patterns for the multiplier, the score counting up.
	[Fact]
	public void ARunMovesFlipsTurnsCornersAndCounts()
	{
		Build();
		SignIn("alice");
		StartRun();
		Transform player = Find<PlayerMovementModel>().transform;
		BlockPatternManager patterns = Find<BlockPatternManager>();

		Transform first = patterns.blockPatternSpawnPoint1.GetChild(0);
		Assert.Contains(first.name, patterns.basicPoolList[0].blockPatterns.Select(p => p.name));
		Press(KeyCode.UpArrow, 6);
		Assert.Equal(VelociboxPlane.ceiling, GameManager.currentPlane);
		Assert.True(player.position.y > 0f);
		Press(KeyCode.UpArrow, 6);
		Assert.Equal(VelociboxPlane.ground, GameManager.currentPlane);
		Press(KeyCode.RightArrow, 10);
		Assert.True(player.position.x > 0f);
		for (int i = 0; i < 10 && GameManager.currentPlane == VelociboxPlane.ground; i++)
		{
			Press(KeyCode.LeftArrow, 10);
		}
		Assert.Equal(VelociboxPlane.left, GameManager.currentPlane);
		Assert.True(first.position.z < 60f);
		Assert.True(GameManager.score > 0);
	}

	// Pickups fill the meter and the chain; a full meter raises the multiplier; at 9 the max feedback.
	[Fact]
	public void PickupsRaiseTheMultiplierWithItsPromptColoursAndMaterials()
	{
		Build();
		PlayerPrefs.SetInt("SuperUnlocked", 1);
		SignIn("alice");
		StartRun();
		StepUntil(() => GameManager.scoreChain == 2);
		Assert.InRange(GameManager.multiplierMeter, 1.5f, 2f);
		StepUntil(() => GameManager.multiplier == 2);

		Assert.Equal("2", Find<AchievementPromptManager>().multiplierLabel.text);
		StepUntil(() => lines.Contains("sound: Level 2"));
		Assert.Equal(Find<FogColourChanger>().fogColours[1], RenderSettings.fogColor);
		MaterialSwapper ground = Find<PlaneSwapper>().planeSet.transform.GetChild(0).GetComponent<MaterialSwapper>();
		Assert.Same(ground.materials[1], ground.renderer.material);
		OnePickupFrom(8);
		StepUntil(() => GameManager.multiplier == 9);
		Assert.True(Find<MaxFeedbackController>().maxFeedbackSprite.activeSelf);
		Assert.True(Find<PlayerStateManager>().playerController.enabled);
	}

	// The chain ends when the meter runs empty.
	[Fact]
	public void TheChainEndsWhenTheMeterRunsEmpty()
	{
		Build();
		SignIn("alice");
		StartRun();
		StepUntil(() => GameManager.scoreChain == 1);
		GameManager.multiplierMeter = 0.01f;
		Step(5);
		Assert.Equal(0, GameManager.scoreChain);
	}

	// Jobs 8 and 9: a bad block ends the run into game over; the results are kept and sent to the score service.
	[Fact]
	public void ABadBlockEndsTheRunIntoGameOverAndKeepsTheResults()
	{
		Build();
		SignIn("alice");
		StartRun();
		StepUntil(() => GameManager.score >= 20);
		Die();
		int score = GameManager.score;

		Assert.Contains("CC_Pixelate on", lines);
		Assert.Contains("camera shake", lines);
		Assert.Contains("sound: BadBlock", lines);
		Assert.Equal(score.ToString("0000"), GameOver.scoreLabel.text);
		Assert.Equal(score.ToString("0000"), GameOver.highScoreLabel.text);
		Assert.Equal("0000", GameOver.highScoreBackgroundLabel.text);
		Assert.Equal(GameManager.multiplier.ToString(), GameOver.multiplierLabel.text);
		Assert.Equal("NEW HIGH SCORE", Find<HighScoreBannerManager>().bannerLabel.text);
		Assert.Contains("sound: Achievement1", lines);

		Assert.Equal(score, PlayerPrefs.GetInt("HighestBasicScore"));
		Assert.Equal(GameManager.multiplier, PlayerPrefs.GetInt("HighestBasicMultiplier"));
		Assert.Equal(1, PlayerPrefs.GetInt("TotalSessions"));
		Assert.True(PlayerPrefs.GetFloat("TotalPlayTime") > 0f);
		Assert.Equal(1, PlayerPrefs.GetInt("Achievement1"));
		ScoreoidManager.playerRetrievedScore = -1;
		ScoreoidManager.Instance.GetThisPlayerRankAndScore();
		StepUntil(() => ScoreoidManager.playerRetrievedScore == score);
	}

	// Left and Right swap the two pages of the game-over screen.
	[Fact]
	public void GameOverPagesSwapWithLeftAndRight()
	{
		Build();
		SignIn("alice");
		StartRun();
		Die();

		Press(KeyCode.RightArrow);
		Assert.DoesNotContain("sound: SwipeRight", lines);
		Press(KeyCode.LeftArrow);
		Assert.Contains("sound: SwipeLeft", lines);
		StepUntil(() => GameOver.contentRoot.localPosition == Vector3.zero);
		Press(KeyCode.RightArrow);
		// The eased move ends a float step or so short of -1620.
		StepUntil(() => System.Math.Abs(GameOver.contentRoot.localPosition.x + 1620f) < 0.01f);
	}

	// No new best shows no banner and no effect, and the menu still opens.
	[Fact]
	public void NoNewBestShowsNoBannerAndStillOpensTheMenu()
	{
		Build();
		PlayerPrefs.SetInt("HighestBasicScore", 100000);
		PlayerPrefs.SetInt("HighestBasicMultiplier", 9);
		SignIn("alice");
		StartRun();
		Die();

		Assert.Equal(string.Empty, Find<HighScoreBannerManager>().bannerLabel.text);
		Assert.DoesNotContain("sound: Achievement2", lines);
		Assert.Equal("100000", GameOver.highScoreLabel.text);
		MenuNavigation menu = Find<MenuButton>().menuNavigation;
		Press(KeyCode.DownArrow);
		Assert.Equal(menu.highlightColor, menu.selections[1].GetComponent<UILabel>().color);
	}

	// Jobs 6 and 8: the planes dissolve in at a run's start and out at its end, and each dissolve ends.
	[Fact]
	public void ThePlaneDissolvesEnd()
	{
		Build();
		PlaneDissolver dissolver = Find<PlaneDissolver>();
		foreach (System.Collections.IEnumerator dissolve in new[] { dissolver.DissolveInAll(), dissolver.DissolveOutAll(), dissolver.DissolveInByParts(VelociboxPlane.left) })
		{
			int frames = 0;
			while (dissolve.MoveNext() && frames < 1000)
			{
				frames++;
			}
			Assert.InRange(frames, 1, 999);
		}
	}

	// Replay slams the cube and starts a new run; Menu returns to the title.
	[Fact]
	public void ReplayStartsANewRunAndMenuReturnsToTheTitle()
	{
		Build();
		SignIn("alice");
		StartRun();
		StepUntil(() => GameManager.score >= 5);
		Die();

		Press(KeyCode.Return);
		Assert.Contains("sound: Replay", lines);
		StepUntil(() => Find<PlayerStateManager>().playerController.enabled);
		Assert.True(GameManager.score < 5);
		Assert.True(Find<HudManager>().gameHudPanel.enabled);
		Assert.False(GameOver.gameOverPanel.gameObject.activeSelf);
		Die();
		Press(KeyCode.DownArrow);
		Press(KeyCode.Return);
		StepUntil(() => Find<MainTitleManager>().mainTitleRoot.activeSelf && !GameOver.gameOverPanel.gameObject.activeSelf);
	}

	// Escape freezes the run and shows the pause panel; again resumes.
	[Fact]
	public void EscapePausesAndResumesTheRun()
	{
		Build();
		SignIn("alice");
		StartRun();
		Step(10);
		Transform pattern = Find<BlockPatternManager>().blockPatternSpawnPoint1.GetChild(0);

		Press(KeyCode.Escape, 1);
		float z = pattern.position.z;
		int score = GameManager.score;
		Step(30);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Find<HudManager>().pausePanel.enabled);
		Assert.False(Find<HudManager>().gameHudPanel.enabled);
		Assert.Equal(z, pattern.position.z);
		Assert.Equal(score, GameManager.score);
		Press(KeyCode.Escape, 1);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Find<HudManager>().gameHudPanel.enabled);
		Step(2);
		Assert.True(pattern.position.z < z);
	}

	// Once unlocked, Left and Right switch the modes with a flash, a sound and the mode's colours.
	[Fact]
	public void DifficultyModesCycleOnceUnlocked()
	{
		Build();
		PlayerPrefs.SetInt("SuperUnlocked", 1);
		SignIn("alice");
		DifficultyColorSwapper title = Find<DifficultyColorSwapper>();

		Press(KeyCode.RightArrow);
		Assert.Equal(Difficulty.super, GameManager.Instance.difficulty);
		Assert.Equal(title.superColor, title.sprite.color);
		Assert.Contains("sound: SuperVelocibox", lines);
		Assert.Contains("WhiteFlash shown", lines);
		Press(KeyCode.LeftArrow);
		Assert.Equal(Difficulty.basic, GameManager.Instance.difficulty);

		DifficultyModeSelector.ultraUnlocked = true;
		Press(KeyCode.LeftArrow);
		Assert.Equal(Difficulty.ultra, GameManager.Instance.difficulty);
		Press(KeyCode.LeftArrow);
		Assert.Equal(Difficulty.super, GameManager.Instance.difficulty);
		Press(KeyCode.RightArrow);
		Assert.Equal(Difficulty.ultra, GameManager.Instance.difficulty);
		Press(KeyCode.RightArrow);
		Assert.Equal(Difficulty.basic, GameManager.Instance.difficulty);
	}

	// A run in ultra shows the ultra planes, in the generated colours.
	[Fact]
	public void AnUltraRunShowsTheUltraPlanes()
	{
		Build();
		SignIn("alice");
		GameManager.Instance.difficulty = Difficulty.ultra;
		StartRun();
		Step(2);

		PlaneSwapper planes = Find<PlaneSwapper>();
		Assert.True(planes.ultraSet.activeSelf);
		Assert.False(planes.planeSet.activeSelf);
		Assert.NotEqual(Color.white, planes.ultraSet.transform.GetChild(0).GetComponent<UltraColorPlanes>()._renderer.material.color);
		Assert.Contains(Find<BlockPatternManager>().blockPatternSpawnPoint1.GetChild(0).name, Find<BlockPatternManager>().ultraPoolList[0].blockPatterns.Select(p => p.name));
	}

	// Multiplier 9 in basic plays the super-unlock sequence, unlocks super and ends in game over.
	[Fact]
	public void NineInBasicUnlocksSuper()
	{
		Build();
		SignIn("alice");
		StartRun();
		OnePickupFrom(8);
		StepUntil(() => GameManager.multiplier == 9);

		Assert.Equal(1, PlayerPrefs.GetInt("SuperUnlocked"));
		Assert.False(Find<PlayerStateManager>().playerController.enabled);
		StepUntil(() => GameOver.gameOverPanel.gameObject.activeSelf);
		Assert.Contains("sound: Achievement3", lines);
		Assert.Equal(1, PlayerPrefs.GetInt("Achievement9"));
		Assert.DoesNotContain("sound: BadBlock", lines);
		Step(100);
		Press(KeyCode.DownArrow);
		Press(KeyCode.Return);
		StepUntil(() => Find<MainTitleManager>().mainTitleRoot.activeSelf);
		Assert.True(DifficultyModeSelector.superUnlocked);
	}

	// Multiplier 9 in super plays the congratulations, records the win and unlocks ultra.
	[Fact]
	public void NineInSuperWinsTheGameAndUnlocksUltra()
	{
		Build();
		PlayerPrefs.SetInt("SuperUnlocked", 1);
		SignIn("alice");
		Press(KeyCode.RightArrow);
		StartRun();
		OnePickupFrom(8);
		StepUntil(() => PlayerPrefs.GetInt("GameWon") == 1);

		Assert.True(Find<EndGamePanelManager>().endGameObject.activeSelf);
		Assert.Contains("sound: Congratulations", lines);
		Assert.Equal(1, PlayerPrefs.GetInt("SuperAchievement9"));
		Press(KeyCode.Space);
		StepUntil(() => GameOver.gameOverPanel.gameObject.activeSelf);
		Assert.False(Find<EndGamePanelManager>().endGameObject.activeSelf);
		Step(100);
		Press(KeyCode.DownArrow);
		Press(KeyCode.Return);
		StepUntil(() => Find<MainTitleManager>().mainTitleRoot.activeSelf);
		Assert.True(DifficultyModeSelector.ultraUnlocked);
	}

	// The demo ends a run at multiplier 4 with its score; Return replays. The trial check is in force.
	[Fact]
	public void TheDemoEndsARunAtFourAndReplaysOnReturn()
	{
		Build(behindChecks: false);
		UnityEngine.Object.Destroy(Find<AlphaValidation>().gameObject);
		SignIn("alice");
		StartRun();
		OnePickupFrom(3);
		StepUntil(() => GameManager.multiplier == 4);

		DemoManager demo = Find<DemoManager>();
		Assert.True(demo.demoMenu.activeSelf);
		Assert.Equal("SCORE: " + GameManager.score, demo.scoreLabel.text);
		Assert.False(Find<PlayerStateManager>().playerController.enabled);
		Assert.Equal(1, PlayerPrefs.GetInt("TotalSessions"));
		int score = GameManager.score;
		Step(30);
		Assert.Equal(score, GameManager.score);
		Press(KeyCode.Return);
		Assert.False(demo.demoMenu.activeSelf);
		StepUntil(() => Find<PlayerStateManager>().playerController.enabled);
		Assert.Equal(1, GameManager.multiplier);
	}
}
