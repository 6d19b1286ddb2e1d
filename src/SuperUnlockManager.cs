/*
 * Provides hooks for the super-difficulty unlock sequence: sound and screen-flash helpers, plus
 * ShowSuperUnlocked, which hides the HUD, records the unlock and instructions flags in PlayerPrefs
 * and plays the attached animation. ShowGameOver then brings up the game-over panel.
 */
using UnityEngine;
using Steamworks;

public class SuperUnlockManager : MonoBehaviour {
	#region Properties
	private static SuperUnlockManager _instance;
	public static SuperUnlockManager Instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType(typeof(SuperUnlockManager)) as SuperUnlockManager;
			return _instance;
		}
	}
	#endregion
	
	public void PlayChargeSFX () {
		MasterAudio.PlaySoundAndForget("Charge");
	}

	public void PlayImpactSFX () {
		MasterAudio.PlaySoundAndForget("CubeSlam");
	}
	
	public void PlayAchievementSFX () {
		MasterAudio.PlaySoundAndForget("Achievement3");
	}

	public void FlashScreen () {
		ScreenFlashManager.Instance.FlashWhite();
	}

	public void ShowSuperUnlocked () {
		HudManager.Instance.HideAllPanels();
		PlayerPrefs.SetInt("SuperUnlocked", 1);
		// This plays the default clip of the Animation component on this GameObject.
		animation.Play();
		PlayerPrefs.SetInt("DifficultyInstructions", 1);
	}

	public void ShowGameOver () {
		HudManager.Instance.ShowGameOverPanel();
	}
}
