/*
 * Opens the statistics panel from the title menu: plays a confirm sound, hides the title,
 * refreshes and shows the statistics, and stops input on the looping menu.
 */
using UnityEngine;

public class StatisticsButton : MonoBehaviour
{
	public LoopMenuNavigation menuNavigation;

	public void ConfirmSelection()
	{
		MasterAudio.PlaySoundAndForget("Confirm");
		MainTitleManager.Instance.HideTitle();
		StatisticsManager.Instance.ShowStatistics();
		menuNavigation.StopListenForInputs();
	}	
}
