/*
 * Finds the Steam leaderboard for the current difficulty, downloads pages of ten entries to
 * display, and uploads scores. Each Steam request returns a call handle that is bound to a
 * CallResult made in OnEnable, and the matching callback continues the chain. For findAndDownload,
 * the chain runs find, then a download around the player, then rendering and a fade-in. While the
 * panel is visible, the input coroutine pages through ranks in steps of ten, switches between
 * global and friends, or closes the panel. The start and end fields hold the current page, and
 * both rendering and paging update them.
 */
using UnityEngine;
using System.Collections;
using Steamworks;

public class SteamLeaderboardManager : MonoBehaviour {
	/// <summary>
	/// find only resolves the leaderboard handle, which SaveScore needs before it can upload;
	/// findAndDownload also downloads and shows the entries.
	/// </summary>
	public enum LeaderboardAction {
		find,
		findAndDownload
	}
	
	public enum LeaderboardType {
		global,
		friends
	}
	
	public LeaderboardAction leaderboardAction;	
	public LeaderboardType leaderboardType;	
	
	private int scoreToSave;
	private string statToSave;
		
	public TweenAlpha panelAlphaTween;
	public UIPanel uiPanel;
	public LeaderboardNode[] leaderboardNodes;
	public UILabel leaderboardTitle;
	
	/// <summary>
	/// Current page range, as 1-based ranks for plain global and friends requests; -4 to 5 is the
	/// offset range used around the user.
	/// </summary>
	private int start = 1;
	private int end = 10;
	
	/// <summary>
	/// Set only by a successful find; downloads and uploads use it, so they must come after that
	/// callback.
	/// </summary>
	private SteamLeaderboard_t m_SteamLeaderboard;	
	private SteamLeaderboardEntries_t m_SteamLeaderboardEntries;
	
	/// <summary>
	/// Each CallResult is bound to a request by Set, and its handler runs when Steam completes that
	/// request.
	/// </summary>
	private CallResult<LeaderboardFindResult_t> LeaderboardFindResult;
	private CallResult<LeaderboardScoresDownloaded_t> LeaderboardScoresDownloaded;
	private CallResult<LeaderboardScoreUploaded_t> LeaderboardScoreUploaded;
	
	private float scrollDelay = 0.3f;
	private float keyDownTime;
	/// <summary>
	/// Counts consecutive failed uploads and returns to zero once an upload succeeds or the retries
	/// run out.
	/// </summary>
	private int uploadRetries;
	
	#region Properties
	private static SteamLeaderboardManager _instance;
	public static SteamLeaderboardManager Instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType(typeof(SteamLeaderboardManager)) as SteamLeaderboardManager;
			return _instance;
		}
	}
	#endregion
	
	void OnEnable () {
		// The handlers are recreated each time the component is enabled, so they exist before any
		// request below binds a handle.
		LeaderboardFindResult = CallResult<LeaderboardFindResult_t>.Create(OnLeaderboardFindResult);
		LeaderboardScoresDownloaded = CallResult<LeaderboardScoresDownloaded_t>.Create(OnLeaderboardScoresDownloaded);
		LeaderboardScoreUploaded = CallResult<LeaderboardScoreUploaded_t>.Create(OnLeaderboardScoreUploaded);		
	}

	public void HideThisPanel () {
		LoadingManager.Instance.HideLoadingScreen();
		panelAlphaTween.PlayReverse();
		MainTitleManager.Instance.ShowTitle();
	}

	/// <summary>
	/// Used while a new page downloads: it hides the list and stops input, and RenderLeaderboard
	/// later fades the list back in.
	/// </summary>
	public void ShowLoadingPanel () {
		LoadingManager.Instance.ShowLoadingScreen();
		panelAlphaTween.PlayReverse();
		StopCoroutine("ListenForInputs");
	}

	public void GetLeaderboardData () {
		if (GameManager.Instance.difficulty == Difficulty.basic) {
			// The leaderboard name depends on difficulty, and the answer arrives in
			// OnLeaderboardFindResult.
			SteamAPICall_t handle = SteamUserStats.FindLeaderboard("Velocibox Highscores Leaderboard");
			LeaderboardFindResult.Set(handle);
		}
		else if (GameManager.Instance.difficulty == Difficulty.super) {
			SteamAPICall_t handle = SteamUserStats.FindLeaderboard("Super Velocibox Highscores Leaderboard");
			LeaderboardFindResult.Set(handle);
		}
		
		if (leaderboardAction == LeaderboardAction.findAndDownload) {
			LoadingManager.Instance.ShowLoadingScreen();
		}
	}

	void OnLeaderboardFindResult (LeaderboardFindResult_t pCallback, bool bIOFailure) {	
		Debug.Log("[" + LeaderboardFindResult_t.k_iCallback + " - LeaderboardFindResult] - " + pCallback.m_hSteamLeaderboard + " -- " + pCallback.m_bLeaderboardFound);
		
		// Nonzero means found. Around the user, -4 to 5 asks for four entries above the player,
		// the player and five below, which is ten rows.
		if (pCallback.m_bLeaderboardFound != 0) {
			m_SteamLeaderboard = pCallback.m_hSteamLeaderboard;
			Debugger.Instance.AddLog("Finding Leaderboard. Success = " + pCallback.m_bLeaderboardFound);
			
			if (leaderboardAction == LeaderboardAction.findAndDownload) {
				DownloadLeaderboardFromSteam(true, -4, 5);
			}
		}
		else {
			// If the board is not found in findAndDownload mode, the panel closes; in find mode
			// the previous handle is kept.
			if (leaderboardAction == LeaderboardAction.findAndDownload) {
				HideThisPanel();
				StopCoroutine("ListenForInputs");
			}
		}
	}

	void DownloadLeaderboardFromSteam (bool getAroundPlayer, int _start, int _end) {
		if (leaderboardType == LeaderboardType.global) {
			// The around-user request always uses -4 and 5, whatever _start and _end are passed.
			if (getAroundPlayer) {
				SteamAPICall_t handle = SteamUserStats.DownloadLeaderboardEntries(m_SteamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser, -4, 5);
				LeaderboardScoresDownloaded.Set(handle);
			}
			else {
				SteamAPICall_t handle = SteamUserStats.DownloadLeaderboardEntries(m_SteamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, _start, _end);
				LeaderboardScoresDownloaded.Set(handle);
			}
		}
		else if (leaderboardType == LeaderboardType.friends) {
			// Friends requests ignore getAroundPlayer and use the given range.
			SteamAPICall_t handle = SteamUserStats.DownloadLeaderboardEntries(m_SteamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends, _start, _end);
			LeaderboardScoresDownloaded.Set(handle);
		}
	}

	void OnLeaderboardScoresDownloaded (LeaderboardScoresDownloaded_t pCallback, bool bIOFailure) {		
		Debug.Log("[" + LeaderboardScoresDownloaded_t.k_iCallback + " - LeaderboardScoresDownloaded] - " + pCallback.m_hSteamLeaderboard + " -- " + pCallback.m_hSteamLeaderboardEntries + " -- " + pCallback.m_cEntryCount);
		
		Debugger.Instance.AddLog("[" + LeaderboardScoresDownloaded_t.k_iCallback + " - LeaderboardScoresDownloaded] - " + pCallback.m_hSteamLeaderboard + " -- " + pCallback.m_hSteamLeaderboardEntries + " -- " + pCallback.m_cEntryCount + " -- bIOFailure: " + bIOFailure);
				
		// On an I/O failure the panel closes and the previously downloaded entries handle is kept.
		if (bIOFailure) {
			HideThisPanel();
			return;
		}
		
		m_SteamLeaderboardEntries = pCallback.m_hSteamLeaderboardEntries;
		
		InitializeLeaderboard();
	}
	
	public void InitializeLeaderboard () {
		RenderLeaderboard();
		LoadingManager.Instance.HideLoadingScreen();
	}
		
	public void RenderLeaderboard () {
		// The title is built in two parts, so super difficulty on the friends board gives "SUPER
		// VELOCIBOX | FRIENDS".
		switch (GameManager.Instance.difficulty) {
			case Difficulty.basic:
				leaderboardTitle.text = "VELOCIBOX";
				break;
			case Difficulty.super:
				leaderboardTitle.text = "SUPER VELOCIBOX";
				break;
		}
		
		switch (leaderboardType) {
			case LeaderboardType.global:
				leaderboardTitle.text += " | GLOBAL";
				break;
			case LeaderboardType.friends:
				leaderboardTitle.text += " | FRIENDS";
				break;
		}
				
		LeaderboardEntry_t leaderboardEntry;
		
		// Exactly ten entries are read, one per node, so leaderboardNodes needs at least ten
		// elements; a row whose user ID prints as "0" shows "<NONE>" with rank and score 0.
		for (int i = 0; i < 10; i++) {
			SteamUserStats.GetDownloadedLeaderboardEntry(m_SteamLeaderboardEntries, i, out leaderboardEntry, null, 0);
			
			Debugger.Instance.AddLog("i=" + i + " -- R:" + leaderboardEntry.m_nGlobalRank + " -- U:" + leaderboardEntry.m_steamIDUser + " -- S:" + leaderboardEntry.m_nScore);

			if (leaderboardEntry.m_steamIDUser.ToString () == "0") {
				leaderboardNodes[i].SetNode (0, "<NONE>", "0");
			} else {
				leaderboardNodes[i].SetNode(leaderboardEntry.m_nGlobalRank, SteamFriends.GetFriendPersonaName(leaderboardEntry.m_steamIDUser), leaderboardEntry.m_nScore.ToString());
			}
			
			// When a row is the local user, start and end move to the block of ten holding their
			// rank, so later scrolling continues from the player's page.
			if (SteamUser.GetSteamID() == leaderboardEntry.m_steamIDUser) {
				int playerRank = leaderboardEntry.m_nGlobalRank;	
				
				if (playerRank <= 10) {
					start = 1;
					end = 10;					
				}
				else {
					// The rank minus one has its last digit replaced with 1. Rank 37 gives 36,
					// then "3" plus "1", so the page is 31 to 40. Rank 40 gives 39, again 31 to
					// 40. Rank 41 gives 40, which makes 41 to 50.
					string startString = (playerRank - 1).ToString();
					startString = startString.Remove(startString.Length - 1);
					startString += "1";
					
					start = int.Parse(startString);
					end = start + 9;
				}
			}
		}

		panelAlphaTween.PlayForward();
	}

	/// <summary>
	/// The stat is updated first, and only for the two known names, while any name still uploads.
	/// KeepBest means Steam keeps the higher of the old and new leaderboard scores.
	/// </summary>
	public void SaveScore (int score, string statName) {
		scoreToSave = score;
		statToSave = statName;
		
		switch (statName) {
			case "HighestBasicScore":
				SteamStatsManager.Instance.SetVelociboxHighscore(scoreToSave);
				break;
			case "HighestSuperScore":
				SteamStatsManager.Instance.SetSuperVelociboxHighscore(scoreToSave);
				break;
		}
		
		SteamAPICall_t handle = SteamUserStats.UploadLeaderboardScore(m_SteamLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, scoreToSave, null, 0);
		LeaderboardScoreUploaded.Set(handle);
		
		Debugger.Instance.AddLog("Uploading to leaderboards. Stat = " + score);
	}

	void OnLeaderboardScoreUploaded (LeaderboardScoreUploaded_t pCallback, bool bIOFailure) {
		Debug.Log("[" + LeaderboardScoreUploaded_t.k_iCallback + " - LeaderboardScoreUploaded] - " + pCallback.m_bSuccess + " -- " + pCallback.m_hSteamLeaderboard + " -- " + pCallback.m_nScore + " -- " + pCallback.m_bScoreChanged + " -- " + pCallback.m_nGlobalRankNew + " -- " + pCallback.m_nGlobalRankPrevious);
		
		Debugger.Instance.AddLog("Uploaded to leaderboards. Success: " + pCallback.m_bSuccess + ". Sent Score: " + pCallback.m_nScore + ". ScoreChange: " + pCallback.m_bScoreChanged);
		
		// m_bSuccess is zero on failure. Up to three retries repeat the whole SaveScore, including
		// the stat update, which only writes a higher score.
		if ((pCallback.m_bSuccess == 0 || bIOFailure) && uploadRetries++ < 3) {
			SaveScore(scoreToSave, statToSave);
		}
		else {
			// Reached on success or after the last retry; the reset gives the next SaveScore its
			// own three retries.
			uploadRetries = 0;
		}
	}

	/// <summary>
	/// This only starts listening once the panel is fully visible, which is the same rule as the
	/// achievements panel.
	/// </summary>
	public void StartListeningForInputs () {
		if (GetComponent<UIPanel>().alpha == 1) {
			StartCoroutine("ListenForInputs");
		}
	}

	IEnumerator ListenForInputs () {	
		while (true) {
			// Up is checked before down, and an analog stick past ±0.1 counts too; each scroll
			// stops this coroutine, so one listening run scrolls only once.
			if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetButtonDown("Flip") || GamePadAnalogToDigital.verticalAxisInputValue > 0.1f) {
				scrollDelay = 0.3f;
				keyDownTime = 0;
				ScrollUpLeaderboard();
			}
			else if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetButtonDown("Alternate Flip") || GamePadAnalogToDigital.verticalAxisInputValue < -0.1f) {
				scrollDelay = 0.3f;
				keyDownTime = 0;
				ScrollDownLeaderboard();
			}
			else if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetButtonDown("Left") || GamePadAnalogToDigital.horizontalAxisInputValue < -0.1f || Input.GetKeyDown(KeyCode.RightArrow) || Input.GetButtonDown("Right") || GamePadAnalogToDigital.horizontalAxisInputValue > 0.1f) {
				StopCoroutine("ListenForInputs");
				
				MasterAudio.PlaySoundAndForget("NavigationDown");
				ShowLoadingPanel();
				
				if (leaderboardType == LeaderboardType.global) {
					leaderboardType = LeaderboardType.friends;
					start = 1;
					end = 10;
					
					DownloadLeaderboardFromSteam(false, start, end);
				}
				else if (leaderboardType == LeaderboardType.friends) {
					leaderboardType = LeaderboardType.global;
					start = -4;
					end = 5;
					
					DownloadLeaderboardFromSteam(true, start, end);
				}
			}
			
			// Confirm or back closes the panel and also tweens out the title cover.
			if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("GamePadStart") || Input.GetButtonDown("GamePadJump")) {
				MainTitleCoverPanelManager.Instance.TweenOut();
				MasterAudio.PlaySoundAndForget("Confirm");
				HideThisPanel();
				StopCoroutine("ListenForInputs");
			}
			
			yield return null;
		}
	}
	
	void ScrollUpLeaderboard () {
		// Scrolling up does nothing on the page that starts at rank 1; otherwise the range moves
		// up ten, so 21 to 30 becomes 11 to 20.
		if (start != 1) {
			StopCoroutine("ListenForInputs");
			
			MasterAudio.PlaySoundAndForget("NavigationUp");
			ShowLoadingPanel();
			
			start -= 10;
			end -= 10;
			
			DownloadLeaderboardFromSteam(false, start, end);			
		}
	}

	/// <summary>
	/// There is no lower limit on the list, so each press moves ten ranks down; 11 to 20 becomes 21
	/// to 30.
	/// </summary>
	void ScrollDownLeaderboard () {
		StopCoroutine("ListenForInputs");
		
		MasterAudio.PlaySoundAndForget("NavigationDown");
		ShowLoadingPanel();

		start += 10;
		end += 10;
		
		DownloadLeaderboardFromSteam(false, start, end);
	}
}
