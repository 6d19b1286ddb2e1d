/*
 * Shows the player's lifetime statistics in a fading panel. ShowStatistics refreshes every label
 * before the fade-in. On Steam it first pulls values from SteamUserStats into the shared
 * SteamAllStats object and reads them back; otherwise it reads PlayerPrefs. High score and top
 * multiplier follow the current difficulty, while sessions, cubes and play time do not. Once input
 * listening starts at full opacity, confirm, Escape or a gamepad button closes the panel.
 */
using UnityEngine;
using System.Collections;
using Steamworks;

public class StatisticsManager : MonoBehaviour
{
	private static StatisticsManager _instance;
	public static StatisticsManager Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance =  FindObjectOfType(typeof(StatisticsManager)) as StatisticsManager;
			}
			
			return _instance;
		}
	}
	
	public UILabel highscoreLabel;
	public UILabel topMultiplierLabel;
	public UILabel totalPlaytimeLabel;
	public UILabel totalSessionsLabel;
	public UILabel averageSessionLabel;
	public UILabel cubesCollectedLabel;
	public TweenAlpha tweenAlpha;
	public UIPanel uiPanel;
	public MenuNavigation menuNavigation;

	public void ShowStatistics()
	{
		UpdateStatistics();
		tweenAlpha.PlayForward();
	}
	
	public void HideThisPanel()
	{
		// Reverses the fade only when the panel is not already fully transparent.
		if(uiPanel.alpha != 0.0f)
		{
			tweenAlpha.PlayReverse();
		}
	}
	
	public delegate void NavigationMenuHandler(NavigationMenu navigationMenu);	
	public static event NavigationMenuHandler ActivateNavigationMenu;
	
	/// <summary>
	/// Raised only while the panel is at least partly visible, and it passes settingsMenu as the
	/// menu to activate.
	/// </summary>
	public void ActivateNavigations()
	{
		if(uiPanel.alpha != 0.0f)
		{
			ActivateNavigationMenu(NavigationMenu.settingsMenu);
		}
	}
	
	public void StartListeningForInputs()
	{
		// Listening begins only when the panel is fully opaque.
		if(GetComponent<UIPanel>().alpha == 1.0f)
		{
			StartCoroutine("ListenForInputs");
		}
	}

	private IEnumerator ListenForInputs()
	{
		while(true)
		{
			// Return, keypad Enter, Escape, gamepad Start or gamepad Jump all close the panel and
			// bring back the title.
			if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) ||
			   Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("GamePadStart") ||
			   Input.GetButtonDown("GamePadJump"))
			{
				MasterAudio.PlaySoundAndForget("Confirm");
				HideThisPanel();
				MainTitleManager.Instance.ShowTitle();
				// Stops the coroutine by the same string it was started with, so further presses
				// are ignored until listening starts again.
				StopCoroutine("ListenForInputs");
			}
			
			yield return null;
		}
	}

	// ================================================================== //

	private void UpdateStatistics()
	{
		// Runs first so the Steam branches below read freshly fetched SteamAllStats fields instead
		// of older values.
		if( GameManager.Instance.steam )
		{
			GetAndAssignSteamStats();
		}

		// Difficulties other than basic and super leave the label as it was.
		switch(GameManager.Instance.difficulty)
		{
			case Difficulty.basic:
				if( GameManager.Instance.steam )
				{
					highscoreLabel.text = SteamAllStats.Instance.HighestBasicScore.ToString();
				}
				else
				{
					highscoreLabel.text = PlayerPrefs.GetInt("HighestBasicScore").ToString();
				}
				break;
			
			case Difficulty.super:
				if( GameManager.Instance.steam )
				{
					highscoreLabel.text = SteamAllStats.Instance.HighestSuperScore.ToString();
				}
				else
				{
					highscoreLabel.text = PlayerPrefs.GetInt("HighestSuperScore").ToString();
				}
				break;
		}

		
		switch(GameManager.Instance.difficulty)
		{
			case Difficulty.basic:
				if( GameManager.Instance.steam )
				{
					topMultiplierLabel.text = SteamAllStats.Instance.HighestBasicMultiplier.ToString();
				}
				else
				{
					topMultiplierLabel.text = PlayerPrefs.GetInt("HighestBasicMultiplier").ToString();
				}
				break;
			
			case Difficulty.super:
				if( GameManager.Instance.steam )
				{
					topMultiplierLabel.text = SteamAllStats.Instance.HighestSuperMultiplier.ToString();
				}
				else
				{
					topMultiplierLabel.text = PlayerPrefs.GetInt("HighestSuperMultiplier").ToString();
				}
				break;
		}

		// ==============================================================
		// Total sessions

		if( GameManager.Instance.steam )
		{
			totalSessionsLabel.text = SteamAllStats.Instance.TotalSessions.ToString();
		}
		else
		{
			totalSessionsLabel.text = PlayerPrefs.GetInt("TotalSessions").ToString();
		}

		// Cubes collected

		if( GameManager.Instance.steam )
		{
			cubesCollectedLabel.text = SteamAllStats.Instance.CubesCollected.ToString();
		}
		else
		{
			cubesCollectedLabel.text = PlayerPrefs.GetInt("CubesCollected").ToString();
		}

		// Time played

		if( GameManager.Instance.steam )
		{
			// The average is total seconds divided by sessions. For example, 7200 seconds over 4
			// sessions gives 02h:00m:00s total and 00h:30m:00s per session. With no play time,
			// both labels get a fixed zero text.
			if(SteamAllStats.Instance.TotalPlayTime > 0)
			{
				totalPlaytimeLabel.text = ConvertSecondsToTimeFormat(SteamAllStats.Instance.TotalPlayTime);
				averageSessionLabel.text = ConvertSecondsToTimeFormat(SteamAllStats.Instance.TotalPlayTime / SteamAllStats.Instance.TotalSessions);
			}
			else
			{
				totalPlaytimeLabel.text = "00:00:00";
				averageSessionLabel.text = "00:00:00";
			}
		}
		else
		{
			// Offline, whether the TotalPlayTime key exists decides which branch runs; the average
			// divides it by the TotalSessions value.
			if(PlayerPrefs.HasKey("TotalPlayTime"))
			{
				totalPlaytimeLabel.text = ConvertSecondsToTimeFormat(PlayerPrefs.GetFloat("TotalPlayTime"));
				averageSessionLabel.text = ConvertSecondsToTimeFormat(PlayerPrefs.GetFloat("TotalPlayTime") / PlayerPrefs.GetInt("TotalSessions"));
			}
			else
			{
				totalPlaytimeLabel.text = "00:00:00";
				averageSessionLabel.text = "00:00:00";
			}
		}
	}

	/// <summary>
	/// Each GetStat call writes straight into a SteamAllStats field and logs whether it succeeded.
	/// Score and multiplier are fetched only for the current difficulty; sessions, play time and
	/// cubes are fetched every time.
	/// </summary>
	private void GetAndAssignSteamStats()
	{

		if( GameManager.Instance.difficulty == Difficulty.basic )
		{
			bool highestBasicScoreGet = SteamUserStats.GetStat("HighestBasicScore", out SteamAllStats.Instance.HighestBasicScore);
			Debugger.Instance.AddLog("Get HighestBasicScore - " + highestBasicScoreGet);
			
			bool highestBasicMultiplierGet = SteamUserStats.GetStat("HighestBasicMultiplier", out SteamAllStats.Instance.HighestBasicMultiplier);
			Debugger.Instance.AddLog("Get HighestBasicMultiplier - " + highestBasicMultiplierGet);
		}
		else if( GameManager.Instance.difficulty == Difficulty.super )
		{
			bool highestSuperScoreGet = SteamUserStats.GetStat("HighestSuperScore", out SteamAllStats.Instance.HighestSuperScore);
			Debugger.Instance.AddLog("Get HighestSuperScore - " + highestSuperScoreGet);
			
			bool highestSuperMultiplierGet = SteamUserStats.GetStat("HighestSuperMultiplier", out SteamAllStats.Instance.HighestSuperMultiplier);
			Debugger.Instance.AddLog("Get HighestSuperMultiplier - " + highestSuperMultiplierGet);
		}
		
		bool totalSessionsGet = SteamUserStats.GetStat("TotalSessions", out SteamAllStats.Instance.TotalSessions);
		Debugger.Instance.AddLog("Get TotalSessions - " + totalSessionsGet);
		bool totalPlayTimeGet = SteamUserStats.GetStat("TotalPlayTime", out SteamAllStats.Instance.TotalPlayTime);
		Debugger.Instance.AddLog("Get TotalPlayTime - " + totalPlayTimeGet);
		bool cubesCollectedGet = SteamUserStats.GetStat("CubesCollected", out SteamAllStats.Instance.CubesCollected);
		Debugger.Instance.AddLog("Get CubesCollected - " + cubesCollectedGet);
	}

	/// <summary>
	/// Hours come from TotalHours cut to an int, so they can pass 24. For example, 90061 seconds
	/// gives 25h:01m:01s.
	/// </summary>
	private string ConvertSecondsToTimeFormat(float s)
	{
		System.TimeSpan t = System.TimeSpan.FromSeconds(s);

		string formattedTime = string.Format("{0:D2}h:{1:D2}m:{2:D2}s", 
		                                     (int)t.TotalHours, 
		                                     t.Minutes, 
		                                     t.Seconds);
		                                     
		return formattedTime;
	}
}
