/*
 * Shows and hides the achievements panel. ShowAchievements colours the nine achievement entries
 * for the current difficulty, then fades the panel in and restarts its grid animation. The colours
 * come from Steam stats when Steam is on and from PlayerPrefs otherwise. StartListeningForInputs
 * starts a per-frame input coroutine only once the panel is fully visible. A confirm or back key
 * then hides the panel, restores the title and stops that coroutine by name.
 */
using UnityEngine;
using System.Collections;
using Steamworks;

public class AchievementsManager : MonoBehaviour {
	public TweenAlpha tweenAlpha;
	
	public UIPanel uiPanel;
	
	public Animation gridAnimation;

	public Color achievementOnColor;
	public Color superAchievementOnColor;
	public Color achievementOffColor;
	public Color achievementTextOffColor;
	
	public UI2DSprite[] achievementSprites;
	public UILabel[] achievementLabels;
		
	#region Properties
	private static AchievementsManager _instance;
	public static AchievementsManager Instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType(typeof(AchievementsManager)) as AchievementsManager;
			return _instance;
		}
	}
	#endregion
	
	public void ShowAchievements () {
		InitializeAchievementColours();
		
		tweenAlpha.PlayForward();
		
		gameObject.SampleAnimation(gridAnimation.GetClip("ShowAchievements"), 0);
		gridAnimation.Play("ShowAchievements");
	}

	public void HideThisPanel () {
		// The fade-out is skipped when the panel is already fully transparent; the title is
		// restored and input listening stopped either way.
		if (uiPanel.alpha != 0f) {
			tweenAlpha.PlayReverse();
		}
		MainTitleManager.Instance.ShowTitle();
		
		// Stopping by name only affects the coroutine started with the string overload in
		// StartListeningForInputs.
		StopCoroutine("ListenForInputs");
	}

	public void InitializeAchievementColours () {
		// Entry i (1 to 9) uses array index i - 1, so both the sprite and label arrays need at
		// least nine elements; stat and key names run from "Achievement1" to "Achievement9", with
		// a "Super" prefix on super difficulty.
		for (int i = 1; i < 10; i++) {
			if (GameManager.Instance.steam) {
				if (GameManager.Instance.difficulty == Difficulty.basic) {
					int achievementStatus = 0;
					if (i != 0) {
						SteamUserStats.GetStat("Achievement" + i, out achievementStatus);
					}

					// On Steam, any stat above zero counts as earned, and the first entry is
					// always drawn as unlocked whatever its stat; the status stays 0 if the stat
					// is not read.
					if (achievementStatus > 0 || i == 1) {
						achievementSprites[i - 1].color = achievementOnColor;
						achievementLabels[i - 1].color = Color.white;
					}
					else {
						achievementSprites[i - 1].color = achievementOffColor;
						achievementLabels[i - 1].color = achievementTextOffColor;
					}
				}
				else if (GameManager.Instance.difficulty == Difficulty.super) {
					int superAchievementStatus = 0;
					if (i != 0) {
						SteamUserStats.GetStat("SuperAchievement" + i, out superAchievementStatus);
					}

					if (superAchievementStatus > 0 || i == 1) {
						achievementSprites[i - 1].color = superAchievementOnColor;
						achievementLabels[i - 1].color = Color.white;
					}
					else {
						achievementSprites[i - 1].color = achievementOffColor;
						achievementLabels[i - 1].color = achievementTextOffColor;
					}
				}
			}
			else {
				if (GameManager.Instance.difficulty == Difficulty.basic) {
					// Offline, only a stored value of exactly 1 counts, and a missing key reads as
					// 0, so the entry shows as locked; here the first entry is not forced on.
					if (PlayerPrefs.GetInt("Achievement" + i.ToString()) == 1) {
						achievementSprites[i - 1].color = achievementOnColor;
						achievementLabels[i - 1].color = Color.white;
					}
					else {
						achievementSprites[i - 1].color = achievementOffColor;
						achievementLabels[i - 1].color = achievementTextOffColor;
					}
				}
				else if (GameManager.Instance.difficulty == Difficulty.super) {
					if (PlayerPrefs.GetInt("SuperAchievement" + i.ToString()) == 1) {
						achievementSprites[i - 1].color = superAchievementOnColor;
						achievementLabels[i - 1].color = Color.white;
					}
					else {
						achievementSprites[i - 1].color = achievementOffColor;
						achievementLabels[i - 1].color = achievementTextOffColor;
					}
				}
			}
		}
	}
	
	public void StartListeningForInputs () {
		// The exact comparison means listening starts only after the fade-in has fully finished;
		// an earlier call starts nothing.
		if (GetComponent<UIPanel>().alpha == 1) {
			StartCoroutine("ListenForInputs");
		}
	}

	IEnumerator ListenForInputs () {
		while (true) {
			// Polled once per frame through the yield below until HideThisPanel stops the
			// coroutine.
			if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("GamePadStart") || Input.GetButtonDown("GamePadJump")) {
				MasterAudio.PlaySoundAndForget("Confirm");
				HideThisPanel();
			}
			
			yield return null;
		}
	}
	
	private void PlayClickSFX () {
		MasterAudio.PlaySoundAndForget("Click");
	}
}
