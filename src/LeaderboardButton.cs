/*
 * Confirms the leaderboard choice: plays a sound and covers the title. It then requests data from
 * the Steam leaderboard manager when running on Steam, or from LeaderboardManager otherwise, and
 * stops the menu's input listening.
 */
using UnityEngine;

public class LeaderboardButton : MonoBehaviour {
	
	public LoopMenuNavigation menuNavigation;
	
	public void ConfirmSelection () {
		MasterAudio.PlaySoundAndForget("Confirm");
		MainTitleCoverPanelManager.Instance.TweenIn();
		if (GameManager.Instance.steam)
		{
			SteamLeaderboardManager.Instance.leaderboardAction = SteamLeaderboardManager.LeaderboardAction.findAndDownload;
			SteamLeaderboardManager.Instance.GetLeaderboardData();
		}
		else
		{
			LeaderboardManager.Instance.GetLeaderboardData();
		}

		menuNavigation.StopListenForInputs();
	}
}
