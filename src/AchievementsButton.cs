/*
 * Confirming this menu entry plays a sound, hides the title, opens the achievements panel and
 * stops the looping menu from reading input.
 */
using UnityEngine;

public class AchievementsButton : MonoBehaviour {
	public LoopMenuNavigation menuNavigation;
	
	public void ConfirmSelection () {
		MasterAudio.PlaySoundAndForget("Confirm");
		MainTitleManager.Instance.HideTitle();
		AchievementsManager.Instance.ShowAchievements();
		menuNavigation.StopListenForInputs();
	}
}
