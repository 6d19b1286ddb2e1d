/*
 * Drives one run from start to end. StartGame resets the shared static counters, fires the
 * multiplier events and starts three coroutines that count play time, add passive score and drain
 * the multiplier meter. PickUp, called once per collected block, feeds the meter and raises the
 * multiplier. GameOver and CompleteDifficulty both go through EndRun, which saves the results
 * before it stops the coroutines and resets the level. Score, chain, multiplier and meter are
 * static, so they live on the class rather than the instance, and StartGame must run before PickUp
 * for them to start from zero.
 */
using UnityEngine;
using System.Collections;
using Steamworks;

/// <summary>
/// Runs a game: starts and ends runs, counts the score, the chain and the multiplier, and keeps the results.
/// </summary>
public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Raised with the 0-based multiplier level: multiplier 1 sends 0 and multiplier 9 sends 8.
	/// </summary>
	public delegate void LevelMaterialSwapHandler(int materialID);
	public static event LevelMaterialSwapHandler OnMaterialSwap;

	public delegate void MultiplierChangeHandler();
	public static event MultiplierChangeHandler OnMultiplierChange;

	public bool steam;
	public bool publish = true;
	public Difficulty difficulty;
	/// <summary>
	/// The score service's game id.
	/// </summary>
	public string leaderboardIdA;

	/// <summary>
	/// Seconds between passive score steps. Each step adds the current multiplier, so at 0.1 and
	/// multiplier 3 the score rises by about 30 a second.
	/// </summary>
	public float scoreInterval = 0.1f;
	/// <summary>
	/// Base points per pickup, scaled by the multiplier held when the block is taken: at multiplier
	/// 2 a pickup adds 20.
	/// </summary>
	public int pickupScore = 10;
	/// <summary>
	/// Meter units lost per second. A pickup adds 1, so one pickup's worth drains away in 5 seconds
	/// at 0.2.
	/// </summary>
	public float meterDrainPerSecond = 0.2f;

	public static int score;
	public static int scoreChain;
	/// <summary>
	/// 1 to 9; the colour, material and achievement arrays are indexed by it.
	/// </summary>
	public static int multiplier = 1;
	public static float multiplierMeter;
	public static string playerName = string.Empty;
	public static CSteamID playerSteamID;
	public static VelociboxPlane currentPlane;
	public static bool soundOn = true;
	public static bool musicOn = true;
	public static bool didAchieveHighestMultiplierThisRound;
	public static bool didAchieveHighestScoreThisRound;

	/// <summary>
	/// Seconds of this run, added to the saved totals by SaveGameData.
	/// </summary>
	private float playTime;
	private int cubesCollected;

	private static GameManager _instance;

	/// <summary>
	/// Found by a scene search on first use, then cached in _instance.
	/// </summary>
	public static GameManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(GameManager)) as GameManager;
			}
			return _instance;
		}
	}

	public void StartGame()
	{
		score = 0;
		scoreChain = 0;
		multiplierMeter = 0f;
		multiplier = 1;
		playTime = 0f;
		cubesCollected = 0;
		// Announces level 1, so materials and fog go back to their first entry before the run
		// shows.
		ChangeMultiplier();

		HudManager.Instance.ShowGameHudPanel();
		LevelManager.Instance.SetGameSpeed();
		BlockPatternManager.Instance.SpawnBlockPatternFromPool(true);
		// Started by name so that StopCounting can stop them by the same names.
		StartCoroutine("CountTime");
		StartCoroutine("CountScore");
		StartCoroutine("DepleteMultiplierMeter");

		if (difficulty == Difficulty.ultra)
		{
			PlaneSwapper.Instance.ShowUltraSet();
		}
		else
		{
			PlaneSwapper.Instance.ShowPlaneSet();
		}
		FishEyeController.Instance.InterpolateFishEye(false);
		// The dissolve runs as a coroutine on PlaneDissolver, so StopCounting doesn't stop it.
		PlaneDissolver.Instance.StartCoroutine(PlaneDissolver.Instance.DissolveInAll());
	}

	IEnumerator CountTime()
	{
		while (true)
		{
			playTime += Time.deltaTime;
			yield return null;
		}
	}

	IEnumerator CountScore()
	{
		while (true)
		{
			yield return new WaitForSeconds(scoreInterval);
			score += multiplier;
		}
	}

	/// <summary>
	/// The meter drains all the time; the chain ends when it runs empty.
	/// </summary>
	IEnumerator DepleteMultiplierMeter()
	{
		while (true)
		{
			// Clamped at 0 so the meter never goes negative; the upper bound is in effect none.
			multiplierMeter = Mathf.Clamp(multiplierMeter - meterDrainPerSecond * Time.deltaTime, 0f, float.MaxValue);
			if (multiplierMeter == 0f)
			{
				// PickUp zeroes the meter on a level-up, so the chain is also cleared on the frame
				// after a level-up.
				scoreChain = 0;
			}
			yield return null;
		}
	}

	public void PickUp()
	{
		multiplierMeter += 1f;
		scoreChain++;
		// Uses the multiplier as it was before any level-up below, so the pickup that raises 2 to
		// 3 scores 20.
		score += pickupScore * multiplier;
		cubesCollected++;

		// At multiplier 3 the meter needs 8. The guard holds the multiplier at 9 at most, so later
		// pickups at 9 only add score and chain.
		if (multiplier < 9 && multiplierMeter >= MultiplierMeter.NextRequiredMeter(multiplier))
		{
			multiplierMeter = 0f;
			multiplier++;
			ChangeMultiplier();
			// Called with the new level, after the increment.
			AchievementPromptManager.Instance.ShowAchievementPrompt(multiplier);
			FOVManager.Instance.StartQuickWarpSpeed();
			if (multiplier == 9)
			{
				MaxFeedbackController.Instance.EnableMaxFeedback();
				CompleteDifficulty();
			}
		}
	}

	void ChangeMultiplier()
	{
		if (OnMultiplierChange != null)
		{
			OnMultiplierChange();
		}
		if (OnMaterialSwap != null)
		{
			OnMaterialSwap(multiplier - 1);
		}
		FogColourChanger.Instance.SetFogColour(multiplier - 1);
	}

	/// <summary>
	/// Reaching 9 the first time ends the run: basic unlocks super, super wins the game. After that a run at 9 plays on.
	/// </summary>
	void CompleteDifficulty()
	{
		// The run ends here only while the matching flag is 0. Ultra never ends here.
		if (difficulty == Difficulty.basic && PlayerPrefs.GetInt("SuperUnlocked") == 0)
		{
			// EndRun saves first, so the run is counted before the unlock screen appears.
			EndRun();
			FOVManager.Instance.StartSlowWarp();
			SuperUnlockManager.Instance.ShowSuperUnlocked();
		}
		else if (difficulty == Difficulty.super && PlayerPrefs.GetInt("GameWon") == 0)
		{
			EndRun();
			FOVManager.Instance.StartSlowWarp();
			EndGamePanelManager.Instance.ShowCongratulations();
		}
	}

	/// <summary>
	/// A bad block was hit.
	/// </summary>
	public void GameOver()
	{
		EndRun();
		FOVManager.Instance.StartWarpSpeed();
		MasterAudio.PlaySoundAndForget("Disintegrate");
		HudManager.Instance.ShowGameOverPanel();
	}

	void EndRun()
	{
		PlayerStateManager.Instance.DisablePlayerControls();
		// Saved before the counters stop and the level resets, while score, multiplier and
		// playTime still hold this run's values.
		SaveGameData();
		BlockPatternManager.Instance.DespawnAllBlockPatterns();
		LevelManager.Instance.SetMenuSpeed();
		StopCounting();
		FishEyeController.Instance.InterpolateFishEye(true);
		// The next run starts on the ground plane.
		currentPlane = VelociboxPlane.ground;
		UINoiseManager.Instance.SetNoiseEffect(true);
		MaxFeedbackController.Instance.DisableMaxFeedback();
		PlaneDissolver.Instance.StartCoroutine(PlaneDissolver.Instance.DissolveOutAll());
	}

	public void StopCounting()
	{
		StopCoroutine("CountTime");
		StopCoroutine("CountScore");
		StopCoroutine("DepleteMultiplierMeter");
	}

	/// <summary>
	/// Keeps the run's results in PlayerPrefs, and with Steam in its stats and leaderboard, else on the score service.
	/// </summary>
	public void SaveGameData()
	{
		// These totals grow on every run, ultra included.
		PlayerPrefs.SetInt("TotalSessions", PlayerPrefs.GetInt("TotalSessions") + 1);
		PlayerPrefs.SetFloat("TotalPlayTime", PlayerPrefs.GetFloat("TotalPlayTime") + playTime);
		PlayerPrefs.SetInt("CubesCollected", PlayerPrefs.GetInt("CubesCollected") + cubesCollected);

		// Best scores, best multipliers and achievements are kept for basic and super only.
		string mode = difficulty == Difficulty.basic ? "Basic" : difficulty == Difficulty.super ? "Super" : null;
		// Only used where mode isn't null, so its ultra value never reaches PlayerPrefs or Steam.
		string achievement = difficulty == Difficulty.basic ? "Achievement" : "SuperAchievement";
		if (mode != null)
		{
			if (score > PlayerPrefs.GetInt("Highest" + mode + "Score"))
			{
				PlayerPrefs.SetInt("Highest" + mode + "Score", score);
				// Both flags are only ever set to true in this method.
				didAchieveHighestScoreThisRound = true;
			}
			if (multiplier > PlayerPrefs.GetInt("Highest" + mode + "Multiplier"))
			{
				PlayerPrefs.SetInt("Highest" + mode + "Multiplier", multiplier);
				didAchieveHighestMultiplierThisRound = true;
			}
			// Marks every level reached: multiplier 4 sets Achievement1 to Achievement4, or
			// SuperAchievement1 to 4 on super.
			for (int i = 1; i <= multiplier; i++)
			{
				PlayerPrefs.SetInt(achievement + i, 1);
			}
		}

		if (steam)
		{
			int sessions, cubes, bestMultiplier;
			float time;
			// Each total is read, raised by this run and written back.
			SteamUserStats.GetStat("TotalSessions", out sessions);
			SteamUserStats.SetStat("TotalSessions", sessions + 1);
			SteamUserStats.GetStat("TotalPlayTime", out time);
			SteamUserStats.SetStat("TotalPlayTime", time + playTime);
			SteamUserStats.GetStat("CubesCollected", out cubes);
			SteamUserStats.SetStat("CubesCollected", cubes + cubesCollected);
			if (mode != null)
			{
				SteamUserStats.GetStat("Highest" + mode + "Multiplier", out bestMultiplier);
				if (multiplier > bestMultiplier)
				{
					SteamUserStats.SetStat("Highest" + mode + "Multiplier", multiplier);
				}
				for (int i = 1; i <= multiplier; i++)
				{
					SteamUserStats.SetStat(achievement + i, 1);
					SteamAchievementsManager.Instance.SetAchievements(achievement + i);
				}
			}
			// Stored once, after every SetStat of this run.
			SteamUserStats.StoreStats();
			if (mode != null)
			{
				// Keyed by the same name as the local best, for example HighestSuperScore.
				SteamLeaderboardManager.Instance.SaveScore(score, "Highest" + mode + "Score");
			}
		}
		else if (mode != null)
		{
			// Without Steam, only basic and super scores go to the score service. The PlayerPrefs
			// totals above are kept either way.
			ScoreoidManager.Instance.SaveScore(score);
		}
	}
}
