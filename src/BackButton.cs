/*
 * Confirming plays a sound and asks the assigned manager script to close its panel through a
 * HideThisPanel message.
 */
using UnityEngine;

public class BackButton : MonoBehaviour {
	public MenuNavigation menuNavigation;
	public MonoBehaviour managerScript;
	
	public void ConfirmSelection () {
		MasterAudio.PlaySoundAndForget("Confirm");
		// SendMessage calls HideThisPanel on every script on the manager's GameObject and, by
		// default, logs an error if none has it.
		managerScript.SendMessage("HideThisPanel");
	}
}
