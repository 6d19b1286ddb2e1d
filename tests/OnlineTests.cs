using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;

/// <summary>The build check, the score service, Steam, the cheat codes and the debug log.</summary>
public class OnlineTests : SceneTest
{
	// The validation service refuses, or is not there; the label shows and the game quits 3 s later.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TheBuildCheckIsRefusedAndTheGameQuits(bool online)
	{
		Build(behindChecks: false, server: online ? null : "http://127.0.0.1:" + FreePort());
		AlphaValidation validation = Find<AlphaValidation>();
		StepUntil(() => validation.uiCamera.activeSelf);
		int refused = Engine.frameCount;

		Assert.Contains(online ? "log: Game Online But Not Validated -> Quit" : "log: Game Not Online -> Quit", lines);
		Assert.True((online ? validation.invalidatedLabel : validation.onlineLabel).activeSelf);
		Assert.False((online ? validation.onlineLabel : validation.invalidatedLabel).activeSelf);
		StepUntil(() => Engine.quit, 400);
		Assert.InRange(Engine.frameCount - refused, 178, 182);
	}

	/// <summary>Players saved on the service through the game's own ScoreoidManager, after the one signed in.</summary>
	void Seed(params (string name, int score)[] players)
	{
		StepUntil(() => lines.Any(l => l.StartsWith("log: WWW Ok!")));
		int saved = lines.Count(l => l.StartsWith("log: WWW Ok!"));
		foreach ((string name, int score) in players)
		{
			GameManager.playerName = name;
			ScoreoidManager.Instance.SaveScore(score);
		}
		StepUntil(() => lines.Count(l => l.StartsWith("log: WWW Ok!")) == saved + players.Length);
	}

	static (string, int)[] Others(int count)
	{
		return Enumerable.Range(1, count).Select(i => ("P" + i.ToString("000"), 2000 - 10 * i)).ToArray();
	}

	void OpenLeaderboard()
	{
		Press(KeyCode.DownArrow);
		Press(KeyCode.Return);
	}

	// Ten rows from the player's rank, the cheater removed, Down past the page fetches the next hundred.
	[Fact]
	public void TheLeaderboardShowsThePlayersRankRemovesCheatersAndPages()
	{
		Build();
		SignIn("alice");
		Seed(Others(120));
		Seed(("cheater", 1105), ("ALICE", 1045));
		GameManager.playerName = "ALICE";
		OpenLeaderboard();
		LeaderboardManager board = Find<LeaderboardManager>();
		StepUntil(() => Visible(board.uiPanel));
		Step(2);

		Assert.Equal("VELOCIBOX", board.leaderboardTitle.text);
		Assert.Equal("00000097", board.leaderboardNodes[9].rankingLabel.text);
		Assert.Equal("ALICE", board.leaderboardNodes[9].nameLabel.text);
		Assert.Equal("1045", board.leaderboardNodes[9].scoreLabel.text);
		Assert.Equal("00000088", board.leaderboardNodes[0].rankingLabel.text);
		Assert.Equal("REMOVED", board.leaderboardNodes[2].nameLabel.text);
		Assert.Equal("0", board.leaderboardNodes[2].scoreLabel.text);
		for (int i = 0; i < 3; i++)
		{
			Press(KeyCode.DownArrow, 20);
		}
		Assert.Equal("00000091", board.leaderboardNodes[0].rankingLabel.text);
		Press(KeyCode.DownArrow, 1);
		Assert.Contains("Loading shown", lines);
		StepUntil(() => ScoreoidManager.bottomRange == "101" && board.leaderboardNodes[0].nameLabel.text == "P100");
		Assert.Equal("00000101", board.leaderboardNodes[0].rankingLabel.text);

		StepUntil(() => Visible(board.uiPanel));
		Press(KeyCode.Escape);
		StepUntil(() => board.uiPanel.alpha == 0f && Find<MainTitleManager>().mainTitleRoot.activeSelf);
		ScoreoidManager.Instance.GetThisPlayerRankAndScore();
		StepUntil(() => ScoreoidManager.playerRankNumber == 96);
	}

	// A rank past the first hundred fetches its own hundred, with the player's row first.
	[Fact]
	public void ALowerRankFetchesItsOwnHundred()
	{
		Build();
		SignIn("alice");
		Seed(Others(120));
		Seed(("ALICE", 815));
		GameManager.playerName = "ALICE";
		OpenLeaderboard();
		LeaderboardManager board = Find<LeaderboardManager>();
		StepUntil(() => Visible(board.uiPanel));

		Assert.Equal("101", ScoreoidManager.bottomRange);
		Assert.Equal("200", ScoreoidManager.topRange);
		Assert.Equal("00000119", board.leaderboardNodes[0].rankingLabel.text);
		Assert.Equal("ALICE", board.leaderboardNodes[0].nameLabel.text);
		Assert.Equal("P120", board.leaderboardNodes[2].nameLabel.text);
		Assert.Equal(string.Empty, board.leaderboardNodes[3].rankingLabel.text);
	}

	// A board shorter than ten rows does not scroll past its end; a player with no score closes it to the title.
	[Fact]
	public void AShortBoardStaysAndAPlayerWithNoScoreClosesIt()
	{
		Build();
		SignIn("alice");
		Seed(Others(3));
		GameManager.playerName = "ALICE";
		OpenLeaderboard();
		LeaderboardManager board = Find<LeaderboardManager>();
		StepUntil(() => Visible(board.uiPanel));
		Step(2);
		Press(KeyCode.DownArrow, 20);

		Assert.Equal("00000004", board.leaderboardNodes[0].rankingLabel.text);
		Assert.Equal("ALICE", board.leaderboardNodes[0].nameLabel.text);
		Press(KeyCode.Escape);
		StepUntil(() => board.uiPanel.alpha == 0f && Find<MainTitleManager>().mainTitleRoot.activeSelf);
		GameManager.playerName = "NOBODY";
		Step(70);
		OpenLeaderboard();
		StepUntil(() => lines.Contains("log: WWW Error: ") && lines.Last() == "Loading hidden" && Find<MainTitleManager>().mainTitleRoot.activeSelf);
	}

	// The 4-digit score and the 8-digit rank paddings.
	[Fact]
	public void ScoresPadToFourDigitsAndRanksToEight()
	{
		Build();
		GameOverManager gameOver = Find<HudManager>().gameOverManager;
		LeaderboardNode node = Find<LeaderboardManager>().leaderboardNodes[0];
		foreach ((int value, string shown) in new[] { (7, "0007"), (42, "0042"), (123, "0123"), (12345, "12345") })
		{
			gameOver.SetScoreLabels(gameOver.scoreLabel, gameOver.scoreBackgroundLabel, value);
			Assert.Equal(shown, gameOver.scoreLabel.text);
			Assert.Equal(new string('0', shown.Length), gameOver.scoreBackgroundLabel.text);
		}
		foreach ((int rank, string shown) in new[] { (7, "00000007"), (1234, "00001234"), (654321, "00654321"), (12345678, "12345678"), (-1, "") })
		{
			node.SetNode(rank, "bob", "10");
			Assert.Equal(shown, node.rankingLabel.text);
		}
		Assert.Equal("BOB", node.nameLabel.text);
		Assert.False(node.uiColor.enabled);
		GameManager.playerName = "bob";
		node.SetNode(1, "bob", "10");
		Assert.True(node.uiColor.enabled);
	}

	/// <summary>Stats and board entries of other Steam users, kept in the stand-in's file beside the prefs.</summary>
	void SeedSteam(string persona, int basicScore, params (string stat, int value)[] stats)
	{
		PlayerPrefs.FilePath = prefs;
		SteamAPI.ClientRunning = true;
		SteamAPI.PersonaName = persona;
		SteamAPI.Init();
		foreach ((string stat, int value) in stats)
		{
			SteamUserStats.SetStat(stat, value);
		}
		SteamUserStats.StoreStats();
		if (basicScore > 0)
		{
			SteamLeaderboard_t board = default(SteamLeaderboard_t);
			CallResult<LeaderboardFindResult_t> found = CallResult<LeaderboardFindResult_t>.Create((result, failure) => board = result.m_hSteamLeaderboard);
			found.Set(SteamUserStats.FindLeaderboard("Velocibox Highscores Leaderboard"));
			// A call result comes back some frames later, as over a network.
			Step(10);
			SteamAPI.RunCallbacks();
			SteamUserStats.UploadLeaderboardScore(board, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, basicScore, null, 0);
		}
		SteamAPI.Shutdown();
	}

	// With Steam, the persona name shows without typing; 3 s after the stats, a stored Achievement9 unlocks super.
	[Fact]
	public void SteamSignInShowsThePersonaAndUnlocksSuperFromTheStats()
	{
		SeedSteam("Alice", 0, ("Achievement9", 1));
		Build(steam: true, persona: "Alice");
		StepUntil(() => Find<MainTitleManager>().mainTitleRoot.activeSelf);

		Assert.Contains("ConfirmedName: Alice", lines);
		Assert.Equal("Alice", GameManager.playerName);
		Assert.Null(Find<SignInManager>());
		Assert.False(DifficultyModeSelector.superUnlocked);
		Step(180);
		Assert.True(DifficultyModeSelector.superUnlocked);
		Assert.Equal(1, PlayerPrefs.GetInt("SuperUnlocked"));
		Assert.True(Find<DifficultyModeSelector>().arrowInstructions.activeSelf);
	}

	// Jobs 9 and 13: with Steam the run's results go to the stats and the board, which shows them around the player;
	// Left and Right switch global and friends; Up and Down page by ten.
	[Fact]
	public void SteamKeepsTheRunAndItsBoardPagesAroundThePlayer()
	{
		for (int i = 1; i <= 25; i++)
		{
			SeedSteam("Rival" + i, 5000 - i * 100);
		}
		Build(steam: true, persona: "Alice");
		StepUntil(() => Find<MainTitleManager>().mainTitleRoot.activeSelf);
		Step(70);
		StartRun();
		Press(KeyCode.UpArrow, 1);
		StepUntil(() => Find<HudManager>().gameOverManager.gameOverPanel.gameObject.activeSelf);
		int score = GameManager.score;
		int stored;
		SteamUserStats.GetStat("HighestBasicScore", out stored);
		Assert.Equal(score, stored);
		SteamUserStats.GetStat("TotalSessions", out stored);
		Assert.Equal(1, stored);
		bool achieved;
		SteamUserStats.GetAchievement("Achievement1", out achieved);
		Assert.True(achieved);
		Assert.Equal(score.ToString("0000"), Find<HudManager>().gameOverManager.highScoreLabel.text);

		Step(100);
		Press(KeyCode.DownArrow);
		Press(KeyCode.Return);
		StepUntil(() => Find<MainTitleManager>().mainTitleRoot.activeSelf);
		Step(70);
		OpenLeaderboard();
		SteamLeaderboardManager board = Find<SteamLeaderboardManager>();
		StepUntil(() => Visible(board.uiPanel));
		Assert.Equal("VELOCIBOX | GLOBAL", board.leaderboardTitle.text);
		Assert.Equal("00000026", board.leaderboardNodes[4].rankingLabel.text);
		Assert.Equal("ALICE", board.leaderboardNodes[4].nameLabel.text);
		Assert.Equal("00000022", board.leaderboardNodes[0].rankingLabel.text);

		// Each switch and page ends with the board shown and the loading overlay hidden.
		System.Func<bool> shown = () => Visible(board.uiPanel) && LoadingManager.Instance.uiPanel.alpha == 0f;
		Press(KeyCode.UpArrow);
		StepUntil(shown, 300);
		Assert.Equal("00000011", board.leaderboardNodes[0].rankingLabel.text);
		Press(KeyCode.RightArrow);
		StepUntil(shown, 300);
		Assert.Equal("VELOCIBOX | FRIENDS", board.leaderboardTitle.text);
		Assert.Equal("00000001", board.leaderboardNodes[0].rankingLabel.text);
		Press(KeyCode.DownArrow);
		StepUntil(shown, 300);
		Assert.Equal("00000011", board.leaderboardNodes[0].rankingLabel.text);
		Press(KeyCode.Return);
		StepUntil(() => board.uiPanel.alpha == 0f);
	}

	/// <summary>Each key in a frame of its own, as a person types.</summary>
	static void Keys(params KeyCode[] keys)
	{
		foreach (KeyCode key in keys)
		{
			Press(key, 2);
		}
	}

	// The Konami code switches the retro effects; IDDQD unlocks super.
	[Fact]
	public void CheatCodesSwitchRetroAndUnlockSuper()
	{
		Build();
		SignIn("alice");
		KeyCode[] konami = { KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.B, KeyCode.A };
		RetroManager retro = Find<RetroManager>();

		Keys(konami);
		Assert.True(retro.pixelator.enabled);
		Assert.True(retro.analoguer.enabled);
		Keys(KeyCode.X);
		Keys(konami);
		Assert.False(retro.pixelator.enabled);

		Step(70);
		Keys(KeyCode.I, KeyCode.D, KeyCode.D, KeyCode.Q, KeyCode.D);
		Assert.True(DifficultyModeSelector.superUnlocked);
		Assert.Equal(1, PlayerPrefs.GetInt("SuperUnlocked"));
		Assert.Equal(1, PlayerPrefs.GetInt("SuperAchievement1"));
		Assert.Contains("sound: Secret", lines);
	}

	// A code's keys must come less than a second apart and without another key between them.
	[Fact]
	public void CheatCodesNeedTheirKeysInARow()
	{
		Build();
		SignIn("alice");

		Keys(KeyCode.I, KeyCode.D, KeyCode.D, KeyCode.Q);
		Step(70);
		Keys(KeyCode.D);
		Keys(KeyCode.I, KeyCode.D, KeyCode.X, KeyCode.D, KeyCode.Q, KeyCode.D);
		Step(70);
		Assert.False(DifficultyModeSelector.superUnlocked);
		Keys(KeyCode.I, KeyCode.D, KeyCode.D, KeyCode.Q, KeyCode.D);
		Step(5);
		Assert.True(DifficultyModeSelector.superUnlocked);
	}

	// RESETALL resets the Steam stats and achievements.
	[Fact]
	public void ResetAllClearsTheSteamStats()
	{
		SeedSteam("Alice", 0, ("TotalSessions", 4));
		Build(steam: true, persona: "Alice");
		StepUntil(() => Find<MainTitleManager>().mainTitleRoot.activeSelf);
		SteamUserStats.SetAchievement("Achievement1");

		Keys(KeyCode.R, KeyCode.E, KeyCode.S, KeyCode.E, KeyCode.T, KeyCode.A, KeyCode.L, KeyCode.L);
		int sessions;
		SteamUserStats.GetStat("TotalSessions", out sessions);
		Assert.Equal(0, sessions);
		bool achieved;
		SteamUserStats.GetAchievement("Achievement1", out achieved);
		Assert.False(achieved);
	}

	// With --debug, Home switches logging on and off, Backspace clears, keypad 8 and 7 clear and reset.
	[Fact]
	public void TheDebugLogSwitchesOnAndClears()
	{
		Build(steam: true, debug: true, persona: "Alice");
		StepUntil(() => Find<MainTitleManager>().mainTitleRoot.activeSelf);
		UILabel log = Find<Debugger>().debugLabel;

		Press(KeyCode.Home);
		Assert.Equal("LOGS ENABLED", log.text);
		Press(KeyCode.Keypad8);
		Assert.StartsWith("ClearAchievement(\"initialized\") - True", log.text);
		Press(KeyCode.Keypad7);
		Assert.StartsWith("Reset All Stats. Success = True", log.text);
		Press(KeyCode.Backspace);
		Assert.Equal(string.Empty, log.text);
		Press(KeyCode.Home);
		Debugger.Instance.AddLog("unseen");
		Assert.Equal(string.Empty, log.text);
	}

	// Without --debug, Home does nothing.
	[Fact]
	public void WithoutDebugHomeDoesNothing()
	{
		Build();
		Step(2);
		Press(KeyCode.Home);
		Assert.Equal(string.Empty, Find<Debugger>().debugLabel.text);
	}

	// Quitting shuts Steam down only if it was started.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void QuittingShutsSteamDownOnlyIfStarted(bool steam)
	{
		Build(steam: steam);
		Step(2);
		Application.Quit();
		Assert.Equal(steam, lines.Contains("steam: shut down"));
		Assert.Equal("quit", lines.Last());
	}
}
