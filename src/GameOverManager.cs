/*
 * Shows the game-over panel with the round's score, the stored best score for the current
 * difficulty, and the multiplier. It then lets left and right inputs slide the content between two
 * pages. The best score comes from Steam user stats when GameManager reports Steam, and from
 * PlayerPrefs otherwise. The two achievement checks clear GameManager's per-round flags.
 * ActivateNavigations raises the navigation event only once both flags are clear, so those checks
 * have to run before it.
 */
using UnityEngine;
using System.Collections;

public class GameOverManager : MonoBehaviour
{
	public delegate void NavigationMenuHandler(NavigationMenu navigationMenu);
	/// <summary>
	/// Raised with NavigationMenu.gameOverMenu at most once per showing of the panel.
	/// </summary>
	public static event NavigationMenuHandler ActivateNavigationMenu;
	public UIPanel gameOverPanel;
	public Animation gameOverAnimation;
	public UILabel scoreLabel, scoreBackgroundLabel, highScoreLabel, highScoreBackgroundLabel, multiplierLabel;
	public Transform contentRoot;
	public Vector3 contentRootTargetPosition;
	public UISprite leftArrow, rightArrow;
	public Transform multiplierAchievementEffect, multiplierBoxTransform;
	/// <summary>
	/// Keeps ActivateNavigations from raising the event again until HideGameOver resets it.
	/// </summary>
	private bool menuNavigationsEnabled;
	private static GameOverManager _instance;
	
	public static GameOverManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(GameOverManager)) as GameOverManager;
			}
			return _instance;
		}
	}
	void OnEnable () {
		gameOverAnimation.Play("GameOverHidden");
	}
	
	void ActivateNavigations () {
		// Navigation is held back while either achievement flag is still set.
		if (!GameManager.didAchieveHighestMultiplierThisRound && !GameManager.didAchieveHighestScoreThisRound && !menuNavigationsEnabled)
		{
			menuNavigationsEnabled = true;
			ActivateNavigationMenu(NavigationMenu.gameOverMenu);
		}
	}
	
	void StartListeningForGameOverScoreMenuInputs () {
		StartCoroutine ("ListenForGameOverScoreMenuInputs");
	}
	
	IEnumerator ListenForGameOverScoreMenuInputs () {
		// Starts on the page at x = -1620, so the first accepted input is a left. Each branch also
		// checks the current target, so holding the analog stick past 0.1 cannot repeat the same
		// swipe every frame.
		contentRootTargetPosition = new Vector3 (-1620f, 0f, 0f);
		while (true)
		{
			if ((Input.GetKeyDown (KeyCode.LeftArrow) || Input.GetButtonDown("Left") || GamePadAnalogToDigital.horizontalAxisInputValue < -0.1f) && contentRootTargetPosition.x == -1620f)
			{
				contentRootTargetPosition = Vector3.zero;
				// Dims the arrow for the direction just taken: after moving to page 0, the left
				// arrow is at 0.1 and the right arrow at 0.551.
				leftArrow.alpha = 0.1f;
				rightArrow.alpha = 0.551f;
				// Restarts the slide so it heads for the new target from wherever the content
				// currently is.
				StopCoroutine ("InterpolateContentPage");
				StartCoroutine ("InterpolateContentPage");
				MasterAudio.PlaySoundAndForget("SwipeLeft");
			}
			else if ((Input.GetKeyDown (KeyCode.RightArrow) || Input.GetButtonDown("Right") || GamePadAnalogToDigital.horizontalAxisInputValue > 0.1f) && contentRootTargetPosition.x == 0f)
			{
				contentRootTargetPosition = new Vector3 (-1620f, 0f, 0f);
				leftArrow.alpha = 0.551f;
				rightArrow.alpha = 0.1f;
				StopCoroutine ("InterpolateContentPage");
				StartCoroutine ("InterpolateContentPage");
				MasterAudio.PlaySoundAndForget("SwipeRight");
			}
			yield return null;
		}
	}
	
	void StopListeningForGameOverScoreMenuInputs () {
		StopCoroutine ("ListenForGameOverScoreMenuInputs");
	}
	
	IEnumerator InterpolateContentPage () {
		while (true)
		{
			// Each frame covers a deltaTime × 10 fraction of the remaining distance, about a sixth
			// at 60 fps, so the content closes in gradually. The stop relies on Vector3's
			// approximate equality.
			contentRoot.localPosition = Vector3.Lerp (contentRoot.localPosition, contentRootTargetPosition, Time.deltaTime * 10f);
			if (contentRoot.localPosition == contentRootTargetPosition)
			{
				StopCoroutine ("InterpolateContentPage");
			}
			yield return null;
		}
	}
	
	public void ShowGameOver () {
		gameOverPanel.enabled = true;
		// Samples the clip's first frame before playing, so the panel starts from the clip's
		// opening pose rather than from the last animation's end.
		gameOverAnimation.gameObject.SampleAnimation(gameOverAnimation.GetClip("ShowGameOver"), 0f);
		gameOverAnimation.Play("ShowGameOver");
		SetScoreLabels (scoreLabel, scoreBackgroundLabel, GameManager.score);
		if (GameManager.Instance.steam)
		{
			// Difficulties other than basic and super leave the high-score labels as they were.
			switch (GameManager.Instance.difficulty)
			{
			case Difficulty.basic:
				int basicScore = 0;
				Steamworks.SteamUserStats.GetStat ("HighestBasicScore", out basicScore);
				SetScoreLabels (highScoreLabel, highScoreBackgroundLabel, basicScore);
				break;
			case Difficulty.super:
				int superScore = 0;
				Steamworks.SteamUserStats.GetStat ("HighestSuperScore", out superScore);
				SetScoreLabels (highScoreLabel, highScoreBackgroundLabel, superScore);
				break;
			}
		}
		else
		{
			switch (GameManager.Instance.difficulty)
			{
			case Difficulty.basic:
				// PlayerPrefs.GetInt returns 0 for a missing key, so a first run shows 0000.
				SetScoreLabels (highScoreLabel, highScoreBackgroundLabel, PlayerPrefs.GetInt("HighestBasicScore"));
				break;
			case Difficulty.super:
				SetScoreLabels (highScoreLabel, highScoreBackgroundLabel, PlayerPrefs.GetInt("HighestSuperScore"));
				break;
			}
		}
		multiplierLabel.text = GameManager.multiplier.ToString();
	}
	
	public void HideGameOver () {
		gameOverAnimation.Play("HideGameOver");
		menuNavigationsEnabled = false;
	}
	
	/// <summary>
	/// Pads the value to at least four digits: 7 gives "0007", 42 gives "0042", 1234 gives "1234".
	/// The background label gets a row of zeros of the same length, such as "0000".
	/// </summary>
	public void SetScoreLabels (UILabel mainLabel, UILabel backgroundLabel, int value) {
		string labelValue = "0";
		if (value < 10)
		{
			labelValue = "000" + value.ToString();
		}
		else if (value < 100)
		{
			labelValue = "00" + value.ToString();
		}
		else if (value < 1000)
		{
			labelValue = "0" + value.ToString();
		}
		else if (value >= 1000)
		{
			labelValue = value.ToString();
		}
		mainLabel.text = labelValue;
		backgroundLabel.text = string.Empty;
		for (int i=0; i < labelValue.Length; i++)
		{
			backgroundLabel.text += "0";
		}
	}
	
	void CheckMultiplierAchievement () {
		if (GameManager.didAchieveHighestMultiplierThisRound)
		{
			GameManager.didAchieveHighestMultiplierThisRound = false;
			MasterAudio.PlaySoundAndForget("Achievement1");
			// Spawns the effect from the pool named "EffectsPool" at the multiplier box, using the
			// effect prefab's own rotation.
			PathologicalGames.PoolManager.Pools["EffectsPool"].Spawn (multiplierAchievementEffect, multiplierBoxTransform.position, multiplierAchievementEffect.rotation);
		}
	}
	
	void CheckHighScoreAchievement () {
		if (GameManager.didAchieveHighestScoreThisRound)
		{
			// Clearing the flag makes the sound and banner play once per round and lets
			// ActivateNavigations proceed.
			GameManager.didAchieveHighestScoreThisRound = false;
			MasterAudio.PlaySoundAndForget("Achievement2");
			HighScoreBannerManager.Instance.ShowNewHighScore();
		}
	}
}
