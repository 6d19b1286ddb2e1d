/*
 * Reads and writes Steam user stats. GetCurrentStats requests the stats and, three seconds later,
 * checks whether the ninth basic achievement stat unlocks super difficulty. Each highscore setter
 * reads the stored stat, writes the new score only when it is higher, and then stores the stats.
 * The UserStatsStored callback logs when storing finishes.
 */
using UnityEngine;
using Steamworks;

public class SteamStatsManager : MonoBehaviour {
	/// <summary>
	/// Kept in a field so the handler stays registered and logs every stats-store completion.
	/// </summary>
	protected Callback<UserStatsStored_t> m_UserStatsStored;
	private CallResult<UserStatsReceived_t> UserStatsReceived;
	
	#region Properties
	private static SteamStatsManager _instance;
	public static SteamStatsManager Instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType(typeof(SteamStatsManager)) as SteamStatsManager;
			return _instance;
		}
	}
	#endregion
	
	public void OnEnable () {
		m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
		UserStatsReceived = CallResult<UserStatsReceived_t>.Create(OnUserStatsReceived);
	}

	public void GetCurrentStats () {
		bool gotStats = SteamUserStats.RequestCurrentStats();
		Debugger.Instance.AddLog("Get Stats. Success = " + gotStats);
		
		// The unlock check runs on a fixed three-second delay; OnUserStatsReceived only logs and
		// does not trigger it.
		Invoke("CheckDifficultyUnlock", 3);		
	}

	public void ResetAllStats () {
		// The true argument resets achievements as well as stats.
		bool reset = SteamUserStats.ResetAllStats(true);
		Debugger.Instance.AddLog("Reset All Stats. Success = " + reset);
	}

	public void SetVelociboxHighscore (int score) {
		// GetStat writes the current value into the shared SteamAllStats field even when no new
		// score is set. With 120 stored and a score of 95, nothing is written or stored.
		bool gotStat = SteamUserStats.GetStat("HighestBasicScore", out SteamAllStats.Instance.HighestBasicScore);
		Debugger.Instance.AddLog("Get HighestBasicScore - " + gotStat);
		
		if (score > SteamAllStats.Instance.HighestBasicScore) {
			bool setStat = SteamUserStats.SetStat("HighestBasicScore", score);
			Debugger.Instance.AddLog("Set HighestBasicScore. Success = " + setStat);
			
			StoreStats();
		}
	}
	
	public void SetSuperVelociboxHighscore (int score) {
		bool gotStat = SteamUserStats.GetStat("HighestSuperScore", out SteamAllStats.Instance.HighestSuperScore);
		Debugger.Instance.AddLog("Get HighestSuperScore - " + gotStat);
		
		if (score > SteamAllStats.Instance.HighestSuperScore) {
			bool setStat = SteamUserStats.SetStat("HighestSuperScore", score);
			Debugger.Instance.AddLog("Set HighestSuperScore. Success = " + setStat);
			StoreStats();
		}
	}

	public void StoreStats () {
		bool stored = SteamUserStats.StoreStats();
		Debugger.Instance.AddLog("Storing All Stats. Success = " + stored);
	}
	
	public void CheckDifficultyUnlock () {
		int newAchievementStatus = 0;
		SteamUserStats.GetStat("Achievement9", out newAchievementStatus);
		
		if (newAchievementStatus > 0) {
			// Unlocking super also marks the first super achievement in PlayerPrefs, so it shows
			// as earned offline, and reveals the difficulty selector arrows.
			PlayerPrefs.SetInt("SuperAchievement1", 1);
			PlayerPrefs.SetInt("SuperUnlocked", 1);
			DifficultyModeSelector.superUnlocked = true;
			DifficultyModeSelector.Instance.ShowArrows();
		}
	}

	void OnUserStatsStored (UserStatsStored_t pCallback) {
		Debug.Log("[" + UserStatsStored_t.k_iCallback + " - UserStatsStored] - " + pCallback.m_nGameID + " -- " + pCallback.m_eResult);
		Debugger.Instance.AddLog("Stored stats. Success = " + pCallback.m_eResult);
	}

	void OnUserStatsReceived (UserStatsReceived_t pCallback, bool bIOFailure) {
		Debug.Log("[" + UserStatsStored_t.k_iCallback + " - UserStatsReceived] - " + pCallback.m_nGameID + " -- " + pCallback.m_eResult + " -- " + pCallback.m_steamIDUser);
	}
}
