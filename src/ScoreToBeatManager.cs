/*
 * Looks up the stored best score for the current difficulty and shows it as the score to beat. The
 * score comes from Steam user stats when GameManager.Instance.steam is set, and from PlayerPrefs
 * otherwise. The label's animation plays only when that score is non-zero.
 */
using UnityEngine;
using Steamworks;

public class ScoreToBeatManager : MonoBehaviour
{
	public UILabel scoreToBeatLabel;
	public Animation _anim;

	private static ScoreToBeatManager _instance;

	/// <summary>
	/// Finds the instance in the scene on first access and caches it for later calls.
	/// </summary>
	public static ScoreToBeatManager Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance =  FindObjectOfType(typeof(ScoreToBeatManager)) as ScoreToBeatManager;
			}
			
			return _instance;
		}
	}

	public void GetAndShowHighscore()
	{
		// Stays 0 for any difficulty other than basic or super.
		int score = 0;

		if( GameManager.Instance.steam )
		{
			switch(GameManager.Instance.difficulty)
			{
				case Difficulty.basic:
					SteamUserStats.GetStat("HighestBasicScore", out score);
					break;
				
				case Difficulty.super:
					SteamUserStats.GetStat("HighestSuperScore", out score);
					break;
			}
		}
		else
		{
			switch(GameManager.Instance.difficulty)
			{
				case Difficulty.basic:
					score = PlayerPrefs.GetInt("HighestBasicScore");
					break;
				
				case Difficulty.super:
					score = PlayerPrefs.GetInt("HighestSuperScore");
					break;
			}
		}

		scoreToBeatLabel.text = score.ToString();

		// A missing PlayerPrefs key reads as 0, so a player with no record gets no animation.
		if(score != 0)
		{
			_anim.Play();

		}
	}
}
