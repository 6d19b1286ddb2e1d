/*
 * Talks to the Scoreoid web API to post scores, fetch the signed-in player's rank and best score,
 * load a slice of the leaderboard around that rank, and delete accounts whose names are not all
 * upper case. Each request builds a WWWForm with the game id and an encrypted "s" field that holds
 * the API parameters, and a coroutine then waits for the reply. Ranking replies are decrypted and
 * parsed into jNode, and HandleCheaters edits them before LeaderboardManager receives them. The
 * player lookup chains into the first-time ranking request with a computed range, and a failed
 * parse hides the leaderboard panel.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;


public class ScoreoidManager : MonoBehaviour 
{
	/// <summary>
	/// Set by WaitForPlayerRequest from the player's server entry and kept in static fields so
	/// other scripts can read them.
	/// </summary>
	public static int playerRankNumber = 0;
	public static int playerRetrievedScore = 0;
	/// <summary>
	/// Bounds of the 100-entry leaderboard window that holds the player's rank, kept as strings for
	/// the request's limit field.
	/// </summary>
	public static string topRange = string.Empty;
	public static string bottomRange = string.Empty;

	public string ek;
	/// <summary>
	/// Holds the most recently parsed reply; HandleCheaters reads and rewrites it, so each handler
	/// assigns it before calling that method.
	/// </summary>
	private JSONNode jNode;

	private static ScoreoidManager _instance;
	
	/// <summary>
	/// Finds the instance in the scene on first access and caches it.
	/// </summary>
	public static ScoreoidManager Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance =  FindObjectOfType(typeof(ScoreoidManager)) as ScoreoidManager;
			}
			
			return _instance;
		}
	}

	// ============================================================= //

	public void GetThisPlayerRankAndScore()
	{
		// The username is URL-escaped so that characters such as & cannot split the parameter
		// string before it is encrypted into the s field.
		string url = "https://api.scoreoid.com/v1/getPlayer";

		WWWForm form = new WWWForm();
		form.AddField("game_id", GameManager.Instance.leaderboardIdA);

		string data = "api_key=YOUR_API_KEY&response=json&username=" + WWW.EscapeURL(GameManager.playerName); 
		data = Crypto.Encrypt(data);
		form.AddField("s", data);
		
		WWW www = new WWW(url, form);
		
		// WaitForPlayerRequest handles the reply and continues into loading the leaderboard.
		StartCoroutine(WaitForPlayerRequest(www));
	}
	
	private IEnumerator WaitForPlayerRequest(WWW www)
	{
		yield return www;
		
		// The reply body is decrypted before parsing; rank and best_score are read from the Player
		// object of the first element.
		jNode = JSON.Parse(Crypto.Decrypt(www.text));
		
		// A null parse or an empty rank takes the else branch, which hides the leaderboard panel.
		if(jNode != null && !string.IsNullOrEmpty(jNode[0]["Player"]["rank"]))
		{
			string playerRank = jNode[0]["Player"]["rank"];
			string playerScore = jNode[0]["Player"]["best_score"];

			playerRankNumber = int.Parse(playerRank);
			playerRetrievedScore = int.Parse(playerScore);
			
			// Rounds the rank down to the start of its block of 100: ranks 1 to 100 give 1, ranks
			// 101 to 200 give 101, and so on up to 901 to 1000, which give 901. Ranks above 1000
			// fall back to the first block.
			if(playerRankNumber <= 100)
			{
				bottomRange = "1";
			}
			else if(playerRankNumber <= 200)
			{
				bottomRange = "101";
			}
			else if(playerRankNumber <= 300)
			{
				bottomRange = "201";
			}
			else if(playerRankNumber <= 400)
			{
				bottomRange = "301";
			}
			else if(playerRankNumber <= 500)
			{
				bottomRange = "401";
			}
			else if(playerRankNumber <= 600)
			{
				bottomRange = "501";
			}
			else if(playerRankNumber <= 700)
			{
				bottomRange = "601";
			}
			else if(playerRankNumber <= 800)
			{
				bottomRange = "701";
			}
			else if(playerRankNumber <= 900)
			{
				bottomRange = "801";
			}
			else if(playerRankNumber <= 1000)
			{
				bottomRange = "901";
			}
			else if(playerRankNumber > 1000)
			{
				bottomRange = "1";
			}

			// topRange is bottomRange plus 99. For example, rank 457 gives 401 and 500. A rank
			// over 1000 has bottomRange 1, so it gets topRange 100.
			if(playerRankNumber <= 100)
			{
				topRange = "100";
			}
			else
			{
				topRange = (int.Parse(bottomRange) + 99).ToString();
			}

			// Produces a string such as "401,500", which becomes the limit field of the ranking
			// request.
			string playerRange = bottomRange + "," + topRange;

			Debug.Log("Range: " + playerRange);

			GetRankingLeaderboardTheFirstTime(playerRange);
		}
		else
		{
			Debug.Log("WWW Error: " + www.error);

			LeaderboardManager.Instance.HideThisPanel();
		}
	}


	/// <summary>
	/// Requests players ordered by score, descending, limited by _range. WaitForPlayerRequest calls
	/// this, and the reply goes to LeaderboardManager.InitializeLeaderboardTheFirstTime.
	/// </summary>
	public void GetRankingLeaderboardTheFirstTime(string _range)
	{
		string url = "https://api.scoreoid.com/v1/getPlayers";
		
		WWWForm form = new WWWForm();
		form.AddField("game_id", GameManager.Instance.leaderboardIdA);
		form.AddField("order_by", "score");
		form.AddField("order", "desc");
		form.AddField("limit", _range);
		
		string data = "api_key=YOUR_API_KEY&response=json&";
		data = Crypto.Encrypt(data);
		form.AddField("s", data);
		
		WWW www = new WWW(url, form);
		
		StartCoroutine(WaitForRankingRequestTheFirstTime(www));
	}
	
	/// <summary>
	/// Runs HandleCheaters before logging and handing jNode on, so flagged entries already read
	/// REMOVED with score 0 in both the log and the leaderboard.
	/// </summary>
	private IEnumerator WaitForRankingRequestTheFirstTime(WWW www)
	{
		yield return www;
		
		jNode = JSON.Parse(Crypto.Decrypt(www.text));
		
		if(jNode != null)
		{
			string leaderboard = "Leaderboards"; 
			
			HandleCheaters();
			
			for (int i=0; i<jNode.Count; i++) 
			{
				string playerName = jNode[i]["Player"]["username"];
				string playerScore = jNode[i]["Player"]["best_score"];
				
				leaderboard += "\n" + playerName + ": " + playerScore;
			}
			Debug.Log(leaderboard);

			LeaderboardManager.Instance.InitializeLeaderboardTheFirstTime(jNode);

			Debug.Log("JNODE COUNT: " + jNode.Count);
		}
		else
		{
			Debug.Log("WWW Error: " + www.error);

			LeaderboardManager.Instance.HideThisPanel();
		}
	}


	/// <summary>
	/// Sends the same request as GetRankingLeaderboardTheFirstTime; only its completion handler
	/// differs.
	/// </summary>
	public void GetRankingLeaderboard(string _range)
	{
		string url = "https://api.scoreoid.com/v1/getPlayers";
		
		WWWForm form = new WWWForm();
		form.AddField("game_id", GameManager.Instance.leaderboardIdA);
		form.AddField("order_by", "score");
		form.AddField("order", "desc");
		form.AddField("limit", _range);	

		string data = "api_key=YOUR_API_KEY&response=json&";
		data = Crypto.Encrypt(data);
		form.AddField("s", data);

		WWW www = new WWW(url, form);
		
		StartCoroutine(WaitForRankingRequest(www));
	}
	
	/// <summary>
	/// Same steps as WaitForRankingRequestTheFirstTime, except that the edited reply goes to
	/// LeaderboardManager.InitializeLeaderboard.
	/// </summary>
	private IEnumerator WaitForRankingRequest(WWW www)
	{
		yield return www;

		jNode = JSON.Parse(Crypto.Decrypt(www.text));

		if(jNode != null)
		{
			string leaderboard = "Leaderboards"; 
			
			HandleCheaters();
			
			for (int i=0; i<jNode.Count; i++) 
			{
				string playerName = jNode[i]["Player"]["username"];
				string playerScore = jNode[i]["Player"]["best_score"];
				
				leaderboard += "\n" + playerName + ": " + playerScore;
			}
			Debug.Log(leaderboard);

			LeaderboardManager.Instance.InitializeLeaderboard(jNode);

			Debug.Log("JNODE COUNT: " + jNode.Count);
		}
		else
		{
			Debug.Log("WWW Error: " + www.error);

			LeaderboardManager.Instance.HideThisPanel();
		}
	}

	// ============================================================ // 

	public void SaveScore(int score)
	{
		// Joins the score and today's date (DateTime.ToBinary) with an "x", giving for example
		// "1500x" followed by that number. The plain score is also sent inside the encrypted
		// parameters together with the escaped username.
		string data = score.ToString() + "x" + System.DateTime.Today.ToBinary();
		
		string url = "https://api.scoreoid.com/v1/createScore";
		
		WWWForm  form = new WWWForm();
		form.AddField("game_id", GameManager.Instance.leaderboardIdA);
		form.AddField("data", data);
		
		
		string dataToEncrypt = "api_key=YOUR_API_KEY&response=json&username=" + WWW.EscapeURL(GameManager.playerName) + "&score=" + score;
		dataToEncrypt = Crypto.Encrypt(dataToEncrypt);
		form.AddField("s", dataToEncrypt);
		
		// ==================================================== // 
		
		WWW www = new WWW(url, form);
		
		// WaitForSendRequest only logs the outcome. SignInManager calls this with 0 right after a
		// name is accepted.
		StartCoroutine(WaitForSendRequest(www));	
	}
	

	/// <summary>
	/// Logs the reply text on success or the error otherwise; a failed request is not retried.
	/// </summary>
	private IEnumerator WaitForSendRequest(WWW www)
	{
		yield return www;
		
		// check for errors
		if (www.error == null) 
		{
			Debug.Log("WWW Ok!: " + www.text);
		} 
		else 
		{
			Debug.Log("WWW Error: " + www.error);
		}    
	}


	// ============================================================ //

	public void HandleCheaters()
	{
		// this will change any names that don't match their upper case
		for(int i=0; i<jNode.Count; i++)
		{
			// Any name containing a lower-case letter differs from its ToUpper form. SignInManager
			// stores typed names upper-cased, so such entries are flagged here.
			string playerName = jNode[i]["Player"]["username"];
			
			if(playerName != playerName.ToUpper())
			{
				// Starts the server deletion and then overwrites the local entry right away,
				// without waiting for the deletion to finish.
				DeleteCheater(playerName);
				
				jNode[i]["Player"]["username"] = "REMOVED";
				jNode[i]["Player"]["best_score"] = "0";
			}
		}
	}


	public void DeleteCheater(string name)
	{
		string url = "https://api.scoreoid.com/v1/deletePlayer";
		
		WWWForm form = new WWWForm();
		form.AddField("game_id", GameManager.Instance.leaderboardIdA);
		
		// The player to delete is identified by the escaped username alone.
		string data = "api_key=YOUR_API_KEY&response=json&username=" + WWW.EscapeURL(name); 
		data = Crypto.Encrypt(data);
		form.AddField("s", data);
		
		WWW www = new WWW(url, form);
		
		StartCoroutine(WaitForCheatHandler(www));
	}
	
	/// <summary>
	/// Only logs the result. When the call came from HandleCheaters, the local entry has already
	/// been replaced.
	/// </summary>
	private IEnumerator WaitForCheatHandler(WWW www)
	{
		yield return www;
		
		// check for errors
		if (www.error == null) 
		{
			Debug.Log("Cheater removed");
		} 
		else 
		{
			Debug.Log("WWW Error: " + www.error);
		}    
	}
}
