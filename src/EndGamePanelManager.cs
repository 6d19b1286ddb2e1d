/*
 * Runs the end-of-game sequence. ShowCongratulations hides the HUD panels and plays this object's
 * animation. StartListeningForInputs records the win in PlayerPrefs, sets a Steam achievement when
 * the steam flag is on, and starts a loop waiting for any key or the gamepad start or jump button.
 * ShowGameOver stops that loop, flashes the screen, hides the end object and shows the game-over
 * panel.
 */
using UnityEngine;
using System.Collections;

public class EndGamePanelManager : MonoBehaviour {

	private static EndGamePanelManager _instance;

	public GameObject endGameObject;
	
	// singleton
	public static EndGamePanelManager Instance {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(EndGamePanelManager)) as EndGamePanelManager;
			}
			return _instance;
		}
	}

	public void PlayCongratulationsSFX(){
		MasterAudio.PlaySoundAndForget ("Congratulations");
	}

	public void FlashScreen(){
		ScreenFlashManager.Instance.FlashWhite ();
	}

	public void ShowCongratulations(){

		HudManager.Instance.HideAllPanels ();
		animation.Play ();

	}

	public void StartListeningForInputs(){

		if (GameManager.Instance.steam) {
			Steamworks.SteamUserStats.SetAchievement ("completeGame");
			Steamworks.SteamUserStats.StoreStats ();
		}

		PlayerPrefs.SetInt ("GameWon", 1);

		StartCoroutine ("ListenForInputs");

	}

	public IEnumerator ListenForInputs(){
	
		while (true){
			if (Input.anyKeyDown || Input.GetButtonDown ("GamePadStart") || Input.GetButtonDown ("GamePadJump")) {
				ShowGameOver ();
			}
			
			yield return null;
		}

	}

	public void ShowGameOver(){
		StopAllCoroutines ();
		ScreenFlashManager.Instance.FlashWhite ();
		MasterAudio.PlaySoundAndForget ("Multiplier");
		endGameObject.SetActive (false);
		HudManager.Instance.ShowGameOverPanel ();
	}
}
