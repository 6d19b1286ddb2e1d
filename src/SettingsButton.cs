/*
 * Opens settings from the title menu: plays a confirm sound, hides the title, shows settings and
 * stops input on the looping menu.
 */
using UnityEngine;

public class SettingsButton : MonoBehaviour
{
	public LoopMenuNavigation menuNavigation;

	public void ConfirmSelection()
	{
		MasterAudio.PlaySoundAndForget("Confirm");
		MainTitleManager.Instance.HideTitle();
		SettingsManager.Instance.ShowSettings();
		menuNavigation.StopListenForInputs();
	}
}
