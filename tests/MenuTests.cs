/*
 * Drives a freshly built scene with key presses and frame steps to check the sign-in screen, the
 * title menu and the screens it opens, and the field-of-view key. Most tests sign in, store
 * PlayerPrefs values first where a screen should show them, then reach a screen with Choose.
 * Choose counts Down presses from PLAY, whose title entries run PLAY, LEADERBOARD, ACHIEVEMENTS,
 * STATISTICS, SETTINGS, CREDITS, QUIT. Panels fade over several frames, so the tests wait with
 * StepUntil on a panel's alpha or visibility rather than a fixed number of frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The sign-in and the title's menu and screens.</summary>
public class MenuTests : SceneTest
{
	// Sign in without Steam.
	[Fact]
	public void SignInRegistersTheNameWithTheScoreServiceAndShowsTheTitle()
	{
		Build();
		Step(2);
		SignIn("alice");

		SignInManager signIn = Find<SignInManager>();
		Assert.Equal("ALICE", signIn.confirmedNameLabel.text);
		Assert.Equal(0f, signIn.uiPanel.alpha);
		Assert.Contains("sound: Confirm", lines);
		// Zeroing the rank first means the wait below can pass only once the service has answered.
		// Build gives each test its own board, so the new player is alone on it, ranked 1 with
		// score 0.
		ScoreoidManager.playerRankNumber = 0;
		ScoreoidManager.Instance.GetThisPlayerRankAndScore();
		StepUntil(() => ScoreoidManager.playerRankNumber == 1);
		Assert.Equal(0, ScoreoidManager.playerRetrievedScore);
	}

	// An empty name or PLAYER is refused.
	[Theory]
	[InlineData("")]
	[InlineData("PLAYER")]
	public void SignInRefusesAnEmptyNameAndPlayer(string name)
	{
		Build();
		Step(2);
		Engine.Type(name);
		// Stepping the name's length plus 60 frames after Return leaves time for any fade or
		// confirm sound to show before the asserts check that none did.
		Press(KeyCode.Return, name.Length + 60);

		Assert.Equal(string.Empty, Find<SignInManager>().confirmedNameLabel.text);
		Assert.Equal(1f, Find<SignInManager>().uiPanel.alpha);
		Assert.False(Find<MainTitleManager>().mainTitleRoot.activeSelf);
		Assert.DoesNotContain("sound: Confirm", lines);
	}

	// Up and Down wrap through the entries; Return confirms the shown one.
	[Fact]
	public void TitleMenuWrapsAndConfirmsTheShownEntry()
	{
		Build();
		SignIn("alice");
		UILabel label = Find<LoopMenuNavigation>().selectionLabel;

		// Up from PLAY, index 0, wraps to the last entry, QUIT, and Down wraps back to PLAY.
		Press(KeyCode.UpArrow);
		Assert.Equal("QUIT", label.text);
		Press(KeyCode.DownArrow);
		Assert.Equal("PLAY", label.text);
		Press(KeyCode.DownArrow);
		Press(KeyCode.DownArrow);
		Assert.Equal("ACHIEVEMENTS", label.text);
		Press(KeyCode.Return);
		StepUntil(() => Visible(Find<AchievementsManager>().uiPanel) && !Find<MainTitleManager>().mainTitleRoot.activeSelf);
	}

	// A thousand Ups in a row still wrap, and the menu goes on listening.
	[Fact]
	public void TitleMenuWrapsAfterAThousandUps()
	{
		Build();
		SignIn("alice");
		for (int i = 0; i < 1002; i++)
		{
			Engine.Press(KeyCode.UpArrow);
		}
		// After 1002 Ups from PLAY, the position is 1002 mod 7 = 1 step back, which is QUIT at
		// index 6. The two Downs then go 6 to 0 to 1, which is LEADERBOARD.
		Step(1010);
		Press(KeyCode.DownArrow);
		Press(KeyCode.DownArrow);

		Assert.Equal("LEADERBOARD", Find<LoopMenuNavigation>().selectionLabel.text);
	}

	/// <summary>Moves the title's selection down to the entry at that index and confirms it.</summary>
	void Choose(int entry)
	{
		// Counts from PLAY, so it holds only while the selection starts there after sign-in. For
		// example, 2 reaches ACHIEVEMENTS and 5 reaches CREDITS.
		for (int i = 0; i < entry; i++)
		{
			Press(KeyCode.DownArrow);
		}
		Press(KeyCode.Return);
	}

	// Nine tiles, the earned ones coloured, for the difficulty.
	[Fact]
	public void AchievementsColourTheEarnedTilesOfTheDifficulty()
	{
		Build();
		PlayerPrefs.SetInt("Achievement1", 1);
		PlayerPrefs.SetInt("Achievement2", 1);
		PlayerPrefs.SetInt("SuperAchievement5", 1);
		SignIn("alice");
		Choose(2);
		AchievementsManager achievements = Find<AchievementsManager>();
		StepUntil(() => Visible(achievements.uiPanel));

		// Basic tiles read AchievementN, so keys 1 and 2 light the first two tiles. Their labels
		// show white against the off colour of the third.
		Assert.Equal(new[] { true, true, false, false, false, false, false, false, false },
			achievements.achievementSprites.Select(s => s.color == achievements.achievementOnColor));
		Assert.Equal(Color.white, achievements.achievementLabels[1].color);
		Assert.Equal(achievements.achievementTextOffColor, achievements.achievementLabels[2].color);

		// Switching to super and recolouring directly shows that the tiles read SuperAchievementN
		// instead. Only key 5, the tile at index 4, lights, and the two basic keys no longer
		// count.
		GameManager.Instance.difficulty = Difficulty.super;
		achievements.InitializeAchievementColours();
		Assert.Equal(new[] { false, false, false, false, true, false, false, false, false },
			achievements.achievementSprites.Select(s => s.color == achievements.superAchievementOnColor));
		Press(KeyCode.Escape);
		StepUntil(() => achievements.uiPanel.alpha == 0f && Find<MainTitleManager>().mainTitleRoot.activeSelf);
	}

	// Best score, top multiplier, sessions, cubes, total and average play time.
	[Fact]
	public void StatisticsShowTheKeptResults()
	{
		Build();
		PlayerPrefs.SetInt("HighestBasicScore", 321);
		PlayerPrefs.SetInt("HighestBasicMultiplier", 4);
		PlayerPrefs.SetInt("TotalSessions", 2);
		PlayerPrefs.SetInt("CubesCollected", 17);
		PlayerPrefs.SetFloat("TotalPlayTime", 3725f);
		SignIn("alice");
		Choose(3);
		StatisticsManager statistics = Find<StatisticsManager>();
		StepUntil(() => Visible(statistics.uiPanel));

		Assert.Equal("321", statistics.highscoreLabel.text);
		Assert.Equal("4", statistics.topMultiplierLabel.text);
		Assert.Equal("2", statistics.totalSessionsLabel.text);
		Assert.Equal("17", statistics.cubesCollectedLabel.text);
		// 3725 seconds is 1 h 2 min 5 s. Over 2 sessions the average is 1862.5 seconds, shown as
		// 31 min 2 s, so the fraction is dropped.
		Assert.Equal("01h:02m:05s", statistics.totalPlaytimeLabel.text);
		Assert.Equal("00h:31m:02s", statistics.averageSessionLabel.text);
		Press(KeyCode.Return);
		StepUntil(() => statistics.uiPanel.alpha == 0f);
	}

	// No play time kept yet reads as zero.
	[Fact]
	public void StatisticsWithoutPlayTimeShowZero()
	{
		Build();
		SignIn("alice");
		Choose(3);
		StatisticsManager statistics = Find<StatisticsManager>();
		StepUntil(() => Visible(statistics.uiPanel));

		// With nothing stored, the total reads without the h, m and s letters the kept-time format
		// uses.
		Assert.Equal("00:00:00", statistics.totalPlaytimeLabel.text);
		Assert.Equal("0", statistics.highscoreLabel.text);
	}

	// The check marks toggle and are stored; Back returns to the title.
	[Fact]
	public void SettingsToggleAndStoreTheChoicesAndGoBack()
	{
		Build();
		SignIn("alice");
		Choose(4);
		SettingsManager settings = Find<SettingsManager>();
		StepUntil(() => Visible(settings.uiPanel));
		Step(2);
		Transform[] entries = settings.menuNavigation.selections;

		// The first entry is sound, which starts on because the base constructor sets soundOn.
		// Return turns it off, stores 0 and sets the Game bus volume to 0.
		Press(KeyCode.Return);
		Assert.Equal(0, PlayerPrefs.GetInt("SoundEnabled"));
		Assert.False(entries[0].GetComponent<SoundToggleButton>().checkMark.activeSelf);
		Assert.Contains("bus Game volume 0", lines);
		Press(KeyCode.DownArrow);
		Press(KeyCode.Return);
		Assert.Equal(0, PlayerPrefs.GetInt("MusicEnabled"));
		Assert.Contains("playlist PlaylistController_TranceRoute muted", lines);
		Press(KeyCode.DownArrow);
		Press(KeyCode.Return);
		// The tutorial entry stores TutorialPlayed = 1 with its check mark hidden. A second Return
		// stores 0 and shows the mark, so the mark means the tutorial will play.
		Assert.Equal(1, PlayerPrefs.GetInt("TutorialPlayed"));
		Assert.False(entries[2].GetComponent<TutorialToggleButton>().checkMark.activeSelf);
		Press(KeyCode.Return);
		Assert.Equal(0, PlayerPrefs.GetInt("TutorialPlayed"));
		Assert.True(entries[2].GetComponent<TutorialToggleButton>().checkMark.activeSelf);

		// Down from the tutorial entry highlights the fourth entry, and another Down wraps to the
		// first. Up returns to the fourth, whose Return closes the screen.
		Press(KeyCode.DownArrow);
		Assert.Equal(highlight(settings), entries[3].GetComponent<UILabel>().color);
		Press(KeyCode.DownArrow);
		Assert.Equal(highlight(settings), entries[0].GetComponent<UILabel>().color);
		Press(KeyCode.UpArrow);
		Press(KeyCode.Return);
		StepUntil(() => settings.uiPanel.alpha == 0f && Find<MainTitleManager>().mainTitleRoot.activeSelf);
	}

	static Color highlight(SettingsManager settings)
	{
		return settings.menuNavigation.highlightColor;
	}

	// Escape also leaves the settings.
	[Fact]
	public void SettingsCloseOnEscape()
	{
		Build();
		SignIn("alice");
		Choose(4);
		SettingsManager settings = Find<SettingsManager>();
		StepUntil(() => Visible(settings.uiPanel));
		Press(KeyCode.Escape);
		StepUntil(() => settings.uiPanel.alpha == 0f && Find<MainTitleManager>().mainTitleRoot.activeSelf);
	}

	// The field-of-view key cycles 45, 80, 120, 170, 20.
	[Fact]
	public void FieldOfViewKeyCyclesTheAngles()
	{
		Build();
		FieldOfVisionButton button = Find<FieldOfVisionButton>();
		// Starting from 45, each Tab moves to the next angle, so after five presses the cycle is
		// back at 45. The 120 frames after each press give the change time to show.
		foreach (int angle in new[] { 80, 120, 170, 20, 45 })
		{
			Press(KeyCode.Tab, 120);
			Assert.Equal("FOV: " + angle, button.buttonLabel.text);
			Assert.Equal(angle, button._camera.fieldOfView);
		}
	}

	// Credits show and close on Return; Quit ends the program.
	[Fact]
	public void CreditsShowAndCloseAndQuitEndsTheProgram()
	{
		Build();
		SignIn("alice");
		Choose(5);
		CreditsManager credits = Find<CreditsManager>();
		StepUntil(() => Visible(credits.uiPanel));
		Press(KeyCode.Return);
		StepUntil(() => credits.uiPanel.alpha == 0f && Find<MainTitleManager>().mainTitleRoot.activeSelf);
		// Like the end of SignIn, this leaves frames after the title reappears before the next key
		// is pressed.
		Step(70);

		// Quitting with one Up relies on the selection being back at PLAY after the credits close,
		// since Up from PLAY wraps to QUIT.
		Press(KeyCode.UpArrow);
		Press(KeyCode.Return);
		Assert.True(Engine.quit);
		Assert.Equal("quit", lines.Last());
	}
}
