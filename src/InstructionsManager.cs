/*
 * Plays the tutorial overlay's animations and waits for Enter, a left click or a gamepad confirm
 * to hide it and start the game. OnEnable resets the overlay to its hidden pose. ShowTutorial
 * snaps to the first frame of the component's default clip before playing, so the show animation
 * always starts from the beginning.
 */
using UnityEngine;
using System.Collections;

public class InstructionsManager : MonoBehaviour
{	
	public Animation instructionsAnimator;
	private static InstructionsManager _instance;
	
	public static InstructionsManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(InstructionsManager)) as InstructionsManager;
			}
			return _instance;
		}
	}
	void OnEnable () {
		instructionsAnimator.Play("TutorialHidden");
	}
	
	public void ShowTutorial () {
		gameObject.SampleAnimation(instructionsAnimator.clip, 0f);
		instructionsAnimator.Play("ShowTutorial");
	}
	
	void StartListeningForInputs () {
		StartCoroutine("ListenForInputs");
	}
	
	IEnumerator ListenForInputs () {
		while (true)
		{
			if (Input.GetKeyDown (KeyCode.Return) || Input.GetKeyDown (KeyCode.KeypadEnter) || Input.GetMouseButtonDown (0) || Input.GetButtonDown ("GamePadStart") || Input.GetButtonDown ("GamePadJump"))
			{
				instructionsAnimator.Play("HideTutorialAndStartGame");
				// Stopping at once keeps a second press during the hide animation from replaying
				// it and the sound.
				StopCoroutine("ListenForInputs");
				MasterAudio.PlaySoundAndForget("Replay");
			}
			yield return null;
		}
	}
	
	void StartPlayerCubeSlam () {
		PlayerStateManager.Instance.CubeSlam();
		UINoiseManager.Instance.SetNoiseEffect(false);
	}
	
	void PlaySwooshUp () {
		MasterAudio.PlaySoundAndForget("SwooshUp");
	}

	void PlaySwooshDown () {
		MasterAudio.PlaySoundAndForget("SwooshDown");
	}
}
