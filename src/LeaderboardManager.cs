/*
 * Shows a ten-row online leaderboard built from JSON pages fetched through ScoreoidManager. Each
 * page holds up to 100 entries for the rank range between its bottomRange and topRange. The first
 * load places the view around the player. Later renders draw ten rows starting at playerIndex,
 * labelled from curRankSelection. The listener scrolls one row per press and repeats faster while
 * a direction is held. Scrolling past either end of a page shifts the range by 100 and asks
 * ScoreoidManager for that page.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;

public class LeaderboardManager : MonoBehaviour
{
	public TweenAlpha panelAlphaTween;
	public UIPanel uiPanel;
	public LeaderboardNode[] leaderboardNodes;
	public UILabel leaderboardTitle;
	/// <summary>
	/// Current page: an array of entries, each read through Player.username and Player.best_score.
	/// </summary>
	[HideInInspector] public JSONNode jNode;
	/// <summary>
	/// Index in jNode of the entry shown in the top row.
	/// </summary>
	[HideInInspector] public int playerIndex;
	/// <summary>
	/// Rank shown in the top row. It is static, so every instance shares it.
	/// </summary>
	public static int curRankSelection = 0;
	/// <summary>
	/// Seconds to wait between repeated scrolls while a direction is held. It starts at 0.3 and
	/// drops by 0.1 per repeat, down to 0.1.
	/// </summary>
	private float scrollDelay = 0.3f;
	/// <summary>
	/// How long a direction has been held; repeating starts once it reaches 0.3 seconds.
	/// </summary>
	private float keyDownTime = 0f;
	private static LeaderboardManager _instance;
	private string jsonName = string.Empty;
	
	public static LeaderboardManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(LeaderboardManager)) as LeaderboardManager;
			}
			return _instance;
		}
	}
	
	public void HideThisPanel () {
		LoadingManager.Instance.HideLoadingScreen();
		panelAlphaTween.PlayReverse();
		MainTitleManager.Instance.ShowTitle();
	}
	
	public void ShowLoadingPanel () {
		LoadingManager.Instance.ShowLoadingScreen();
		panelAlphaTween.PlayReverse();
		StopCoroutine ("ListenForInputs");
	}
	
	public void GetLeaderboardData () {
		LoadingManager.Instance.ShowLoadingScreen();
		ScoreoidManager.Instance.GetThisPlayerRankAndScore ();
	}
	
	/// <summary>
	/// Ranks above 1000 use the top-of-page layout with playerIndex 0. Otherwise the player's entry
	/// is found by matching GameManager.playerName. If no entry matches, playerIndex keeps its
	/// earlier value.
	/// </summary>
	public void InitializeLeaderboardTheFirstTime (JSONNode _jNode) {
		jNode = _jNode;
		
		if (ScoreoidManager.playerRankNumber > 1000)
		{
			curRankSelection = 1;
		}
		else
		{
			curRankSelection = ScoreoidManager.playerRankNumber;
		}
		
		if (ScoreoidManager.playerRankNumber > 1000)
		{
			playerIndex = 0;
		}
		else
		{
			for (int i=0; i<jNode.Count; i++)
			{
				jsonName = jNode[i]["Player"]["username"];
				if (GameManager.playerName == jsonName)
				{
					playerIndex = i;
					Debug.Log ("Player index on this JNODE = " + playerIndex);
					break;
				}
			}
		}
		RenderLeaderboardForTheFirstTime(playerIndex);
		LoadingManager.Instance.HideLoadingScreen();
	}
	
	public void InitializeLeaderboard (JSONNode _jNode) {
		jNode = _jNode;
		playerIndex = 0;
		RenderLeaderboard (playerIndex);
		LoadingManager.Instance.HideLoadingScreen();
	}
	
	/// <summary>
	/// Picks one of three layouts from the player's rank and index: player pinned at the bottom
	/// with the page start above, player at the bottom preceded by nine entries, or player at the
	/// top followed by nine entries.
	/// </summary>
	public void RenderLeaderboardForTheFirstTime (int curIndex) {
		switch (GameManager.Instance.difficulty)
		{
		case Difficulty.basic:
			leaderboardTitle.text = "VELOCIBOX";
			break;
		case Difficulty.super:
			leaderboardTitle.text = "SUPER VELOCIBOX";
			break;
		}
		// Rows 0 to 8 show entries from curIndex, labelled 1 to 9. Row 9 shows the player's own
		// name, rank and score.
		if (ScoreoidManager.playerRankNumber > 1000)
		{
			int rankNumber = 1;
			for (int i=0; i<9; i++)
			{
				if (curIndex < jNode.Count)
				{
					leaderboardNodes[i].SetNode (rankNumber, jNode[curIndex]["Player"]["username"], jNode[curIndex]["Player"]["best_score"]);
					rankNumber++;
					curIndex++;
				}
				else
				{
					leaderboardNodes[i].SetNode (-1, string.Empty, string.Empty);
				}
			}
			leaderboardNodes[9].SetNode(ScoreoidManager.playerRankNumber, GameManager.playerName.ToUpper(), ScoreoidManager.playerRetrievedScore.ToString ());
		}
		else if (curIndex > 90)
		{
			int rankNumber = ScoreoidManager.playerRankNumber;
			leaderboardNodes[9].SetNode(ScoreoidManager.playerRankNumber, jNode[curIndex]["Player"]["username"], jNode[curIndex]["Player"]["best_score"]);
			curIndex --;
			for (int i=8; i>-1; i--)
			{
				if (curIndex < jNode.Count)
				{
					rankNumber --;
					leaderboardNodes[i].SetNode (rankNumber, jNode[curIndex]["Player"]["username"], jNode[curIndex]["Player"]["best_score"]);
					curIndex --;
				}
				else
				{
					leaderboardNodes[i].SetNode (-1, string.Empty, string.Empty);
				}
			}
			curRankSelection = ScoreoidManager.playerRankNumber - 9;
			curIndex = ScoreoidManager.playerRankNumber-int.Parse(ScoreoidManager.bottomRange)-9;
			playerIndex = curIndex;
		}
		else
		{
			int rankNumber = ScoreoidManager.playerRankNumber;
			leaderboardNodes[0].SetNode(ScoreoidManager.playerRankNumber, jNode[curIndex]["Player"]["username"], jNode[curIndex]["Player"]["best_score"]);
			
			curIndex ++;
			for (int i=1; i<10; i++)
			{
				if (curIndex < jNode.Count)
				{
					rankNumber ++;
					leaderboardNodes[i].SetNode (rankNumber, jNode[curIndex]["Player"]["username"], jNode[curIndex]["Player"]["best_score"]);
					curIndex ++;
				}
				else
				{
					leaderboardNodes[i].SetNode (-1, string.Empty, string.Empty);
				}
			}
		}
		
		
		// Starts the fade-in only when the panel is fully transparent.
		if (uiPanel.alpha == 0f)
		{
			panelAlphaTween.PlayForward();
		}
	}
	
	/// <summary>
	/// Rows past the end of the page get rank -1, which SetNode shows as blank.
	/// </summary>
	public void RenderLeaderboard (int curIndex) {
		int rankNumber = curRankSelection;
		for (int i=0; i<10; i++)
		{
			if (curIndex < jNode.Count)
			{
				leaderboardNodes[i].SetNode (rankNumber, jNode[curIndex]["Player"]["username"], jNode[curIndex]["Player"]["best_score"]);
				rankNumber ++;
				curIndex ++;
			}
			else 
			{
				leaderboardNodes[i].SetNode (-1, string.Empty, string.Empty);
			}
		}
		// A page that arrives while the loading fade-out still runs turns it back.
		if (uiPanel.alpha != 1f)
		{
			panelAlphaTween.PlayForward();
		}
	}
	
	public void StartListeningForInputs () {
		if (GetComponent<UIPanel>().alpha == 1f)
		{
			StartCoroutine("ListenForInputs");
		}
	}
	
	/// <summary>
	/// A fresh press scrolls once and resets the repeat timing. After 0.3 seconds of holding,
	/// repeats come after waits of 0.3, 0.2, then 0.1 seconds. Holding both directions resets the
	/// timing, so neither repeats. Confirm or back uncovers the title, hides the panel and stops
	/// this listener.
	/// </summary>
	IEnumerator ListenForInputs () {
		while (true)
		{
			if (Input.GetKeyDown (KeyCode.UpArrow) || Input.GetButtonDown("Flip") || GamePadAnalogToDigital.verticalAxisInputValue > 0.1f)
			{
				scrollDelay = 0.3f;
				keyDownTime = 0f;
				ScrollUpLeaderboard();
			}
			else if (Input.GetKeyDown (KeyCode.DownArrow) || Input.GetButtonDown("Alternate Flip") || GamePadAnalogToDigital.verticalAxisInputValue < -0.1f)
			{
				scrollDelay = 0.3f;
				keyDownTime = 0f;
				ScrollDownLeaderboard();
			}
			
			if ((Input.GetKey (KeyCode.UpArrow) && Input.GetKey (KeyCode.DownArrow)) || (Input.GetButton("Flip") && Input.GetButton("Alternate Flip")))
			{
				scrollDelay = 0.3f;
				keyDownTime = 0f;
			}
			else
			{
				if (keyDownTime < 0.3f)
				{
					if (Input.GetKey (KeyCode.UpArrow) || Input.GetKey (KeyCode.DownArrow) || Input.GetButton("Flip") || Input.GetButton("Alternate Flip"))
					{
						keyDownTime += Time.deltaTime;
					}
				}
				else
				{
					if (Input.GetKey (KeyCode.UpArrow) || Input.GetButton("Flip"))
					{
						// The coroutine itself waits here, so the rest of the loop, including the
						// close check, is paused for scrollDelay.
						yield return new WaitForSeconds(scrollDelay);
						ScrollUpLeaderboard();
						scrollDelay -= 0.1f;
						scrollDelay = Mathf.Clamp(scrollDelay, 0.1f, 1f);
					}
					else if (Input.GetKey (KeyCode.DownArrow) || Input.GetButton("Alternate Flip"))
					{
						yield return new WaitForSeconds(scrollDelay);
						ScrollDownLeaderboard();
						scrollDelay -= 0.1f;
						scrollDelay = Mathf.Clamp(scrollDelay, 0.1f, 1f);
					}
				}

			}
			if (Input.GetKeyDown (KeyCode.Return) || Input.GetKeyDown (KeyCode.KeypadEnter) || Input.GetKeyDown (KeyCode.Escape)  || Input.GetButtonDown("GamePadStart") || Input.GetButtonDown("GamePadJump"))
			{
				MainTitleCoverPanelManager.Instance.TweenOut();
				MasterAudio.PlaySoundAndForget("Confirm");
				HideThisPanel();
				StopCoroutine ("ListenForInputs");
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// At the top row of a page that does not start at rank 1, the range moves back by 100 and a
	/// new page is fetched. For example, range "101,200" with rank 101 on top becomes "1,100" with
	/// curRankSelection 1. Otherwise the view moves up one row, redrawing only while
	/// curRankSelection is non-zero.
	/// </summary>
	void ScrollUpLeaderboard () {
		if ((playerIndex <= 0) && (ScoreoidManager.bottomRange != "1"))
		{
			MasterAudio.PlaySoundAndForget("NavigationDown");
			ShowLoadingPanel();
			ScoreoidManager.topRange = (int.Parse(ScoreoidManager.topRange) - 100).ToString();
			ScoreoidManager.bottomRange = (int.Parse(ScoreoidManager.bottomRange) - 100).ToString();
			curRankSelection = curRankSelection - 100;
			string range = ScoreoidManager.bottomRange + "," + ScoreoidManager.topRange;
			ScoreoidManager.Instance.GetRankingLeaderboard (range);
		}
		else if (playerIndex != 0)
		{
			playerIndex --;
			MasterAudio.PlaySoundAndForget ("NavigationUp");
			if (curRankSelection != 0)
			{
				curRankSelection --;
				RenderLeaderboard (playerIndex);
			}
		}
	}
	
	void ScrollDownLeaderboard () {
		// A new page is fetched only when the top row already shows the last ten entries of a full
		// 100-entry page, and the range does not end at 1000. For example, playerIndex 90 on
		// "1,100" becomes "101,200", and curRankSelection goes up by 100 − 90 = 10, from 91 to
		// 101.
		if ((playerIndex >= (jNode.Count - 10)) && (jNode.Count == 100) && ScoreoidManager.topRange != "1000")
		{
			MasterAudio.PlaySoundAndForget("NavigationDown");
			ShowLoadingPanel();
			ScoreoidManager.topRange = (int.Parse(ScoreoidManager.topRange) + 100).ToString();
			ScoreoidManager.bottomRange = (int.Parse(ScoreoidManager.bottomRange) + 100).ToString();
			curRankSelection = curRankSelection + (jNode.Count - playerIndex);
			string range = ScoreoidManager.bottomRange + "," + ScoreoidManager.topRange; 
			ScoreoidManager.Instance.GetRankingLeaderboard (range);
		}
		else if (playerIndex < (jNode.Count - 10))
		{
			playerIndex ++;
			MasterAudio.PlaySoundAndForget ("NavigationDown");
			curRankSelection ++;
			RenderLeaderboard (playerIndex);
		}
	}
	
	/// <summary>
	/// Logs the current range, top rank and top index.
	/// </summary>
	void PrintRangeAndSelection () {
		Debug.Log ("RANGE : " + ScoreoidManager.bottomRange + "," + ScoreoidManager.topRange + "\nCURRANKSELECT : " + curRankSelection + "\nPLAYERINDEX : " + playerIndex);
	}
}
