using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ScoreoidServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the scene as the start does, behind the licence and trial checks unless a test asks for them, with the score
/// service stand-in on a loopback port, and drives it with keys and frames.
/// </summary>
public abstract class SceneTest : IDisposable
{
	static readonly int port = FreePort();
	static readonly ScoreService service = StartService();
	protected static readonly string serviceUrl = "http://127.0.0.1:" + port;

	protected readonly List<string> lines = new List<string>();
	protected readonly string prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected SceneTest()
	{
		Engine.Clear();
		Engine.output = line => lines.Add(line);
		GameManager.playerName = string.Empty;
		GameManager.multiplier = 1;
		GameManager.currentPlane = VelociboxPlane.ground;
		GameManager.soundOn = GameManager.musicOn = true;
		GameManager.didAchieveHighestMultiplierThisRound = GameManager.didAchieveHighestScoreThisRound = false;
		DifficultyModeSelector.superUnlocked = DifficultyModeSelector.ultraUnlocked = false;
		PlayerStateManager.inTutorial = false;
		LevelManager.timeDilation = 1f;
		Steamworks.SteamAPI.Shutdown();
	}

	public void Dispose()
	{
		Engine.Clear();
		Engine.output = Console.WriteLine;
		foreach (string file in Directory.GetFiles(Path.GetTempPath(), Path.GetFileName(prefs) + "*"))
		{
			File.Delete(file);
		}
	}

	protected static int FreePort()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int free = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return free;
	}

	static ScoreService StartService()
	{
		ScoreService started = new ScoreService();
		started.Start(port);
		return started;
	}

	/// <summary>The scene as the start builds it; behind the checks, AlphaValidation and DemoManager are destroyed before the first frame.</summary>
	protected void Build(bool steam = false, bool debug = false, string persona = "Player", bool behindChecks = true, string server = null)
	{
		Scene.Build(new Program.Options { steam = steam, debug = debug, persona = persona, prefs = prefs, server = server ?? serviceUrl });
		// Each test's players go to a board of their own on the service.
		GameManager.Instance.leaderboardIdA = Path.GetFileName(prefs);
		if (behindChecks)
		{
			UnityEngine.Object.Destroy(Find<AlphaValidation>().gameObject);
			UnityEngine.Object.Destroy(Find<DemoManager>().gameObject);
		}
	}

	protected static T Find<T>() where T : UnityEngine.Object
	{
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	protected static void Step(int frames = 1)
	{
		for (int i = 0; i < frames; i++)
		{
			Engine.Step();
		}
	}

	/// <summary>Steps until the condition holds, giving the loopback service time to answer.</summary>
	protected static void StepUntil(Func<bool> condition, int maxFrames = 20000)
	{
		for (int i = 0; i < maxFrames && !condition(); i++)
		{
			Engine.Step();
			Thread.Sleep(1);
		}
		Assert.True(condition(), "condition not reached in " + maxFrames + " frames");
	}

	/// <summary>Presses a key and steps a few frames after it.</summary>
	protected static void Press(KeyCode key, int frames = 3)
	{
		Engine.Press(key);
		Step(frames);
	}

	protected static bool Visible(UIPanel panel)
	{
		return panel.enabled && panel.gameObject.activeInHierarchy && panel.alpha == 1f;
	}

	/// <summary>Types a name, submits it and waits for the title's menu to listen.</summary>
	protected void SignIn(string name)
	{
		Engine.Type(name);
		Press(KeyCode.Return, name.Length + 1);
		StepUntil(() => lines.Contains("TitleSelection: PLAY") && Find<MainTitleManager>().mainTitleRoot.activeSelf);
		Step(70);
	}

	/// <summary>From the title, the first play: difficulty basic with the tutorial done before.</summary>
	protected void StartRun()
	{
		PlayerPrefs.SetInt("TutorialPlayed", 1);
		Press(KeyCode.Return);
		StepUntil(() => Find<InstructionsManager>().transform.FindChild("InstructionsPanel").gameObject.activeSelf);
		Step(70);
		Press(KeyCode.Return);
		StepUntil(() => Find<PlayerStateManager>().playerController.enabled);
	}
}
