/*
 * Ends the demo when the multiplier-change event reports a multiplier of 4. It shows the score and
 * demo menu, stops the player, saves, clears all block patterns, and switches the level, camera
 * and audio to their menu and game-over state. It then waits for Enter or a left click to slam the
 * cube and hide the menu.
 */
using UnityEngine;
using System.Collections;

public class DemoManager : MonoBehaviour {

	public PlayerBlockInteractionModel player;
	public GameManager gameManager;
	public UILabel scoreLabel;
	public GameObject demoMenu;

	void OnEnable(){
		GameManager.OnMultiplierChange  += EndTheDemo;
	}
	void OnDisable(){
		GameManager.OnMultiplierChange  -= EndTheDemo;
	}

	void EndTheDemo(){
		if (GameManager.multiplier == 4) {
			scoreLabel.text = "SCORE: " + GameManager.score;
			demoMenu.SetActive(true);
			player.StopPlayerRun();
			gameManager.SaveGameData();
			BlockPatternManager.Instance.DespawnAllBlockPatterns();
			LevelManager.Instance.SetMenuSpeed ();
			StopCoroutine ("CountTime");
			StopCoroutine ("DepleteMultiplierMeter");
			StopCoroutine ("CountScore");
			FOVManager.Instance.StartWarpSpeed();  
			FishEyeController.Instance.InterpolateFishEye(true);
			GameManager.currentPlane = VelociboxPlane.ground;
			MasterAudio.PlaySoundAndForget("CubeSlam");
			MasterAudio.PlaySoundAndForget("Disintegrate");
			MasterAudio.PlaySoundAndForget("Distortion");
			MasterAudio.PausePlaylist("PlaylistController_TranceRoute");
			MasterAudio.PlaySoundAndForget("Game Over");
			StartCoroutine("ListenForInputs");
		}
	}

	IEnumerator ListenForInputs(){
		while (true){
			if(Input.GetKeyDown (KeyCode.Return) || Input.GetKeyDown (KeyCode.KeypadEnter) || Input.GetMouseButtonDown(0)){
				PlayerStateManager.Instance.CubeSlam();
				MasterAudio.PlaySoundAndForget("Replay");
				demoMenu.SetActive(false);
				// This also stops the listening loop itself, because that loop runs as a coroutine
				// on this component.
				StopAllCoroutines();
			}
			yield return null;
		}

	}
}
