/*
 * Handles the replay menu choice: hides the game-over screen, restarts play through
 * PlayerStateManager.CubeSlam, plays a sound and stops menu input.
 */
using UnityEngine;

public class ReplayButton : MonoBehaviour
{
	public MenuNavigation menuNavigation;

	public void ConfirmSelection()
	{
		GameOverManager.Instance.HideGameOver();
		PlayerStateManager.Instance.CubeSlam();
		MasterAudio.PlaySoundAndForget("Replay");

		menuNavigation.StopListenForInputs();
	}
}
