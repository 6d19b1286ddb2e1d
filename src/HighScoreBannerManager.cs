using UnityEngine;

/// <summary>
/// Shows the new-best-score banner on the game-over screen until that screen is hidden.
/// </summary>
public class HighScoreBannerManager : MonoBehaviour
{
	public UILabel bannerLabel;

	private static HighScoreBannerManager _instance;

	public static HighScoreBannerManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(HighScoreBannerManager)) as HighScoreBannerManager;
			}
			return _instance;
		}
	}

	public void ShowNewHighScore()
	{
		bannerLabel.text = "NEW HIGH SCORE";
	}

	void OnDisable()
	{
		bannerLabel.text = string.Empty;
	}
}
