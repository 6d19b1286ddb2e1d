/*
 * Confirming this menu entry plays a sound, hides the title, opens the credits and stops menu
 * input.
 */
using UnityEngine;

public class CreditsButton : MonoBehaviour {
	public LoopMenuNavigation menuNavigation;
	
	public void ConfirmSelection () {
		MasterAudio.PlaySoundAndForget("Confirm");
		MainTitleManager.Instance.HideTitle();
		CreditsManager.Instance.ShowCredits();
		menuNavigation.StopListenForInputs();
	}
}
