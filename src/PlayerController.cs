using UnityEngine;

/// <summary>
/// Reads the player's keys during a run: left and right move, up flips, escape pauses.
/// </summary>
public class PlayerController : MonoBehaviour
{
	public PlayerMovementModel playerMovementModel;
	public PauseButton pauseButton;

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("GamePadStart"))
		{
			pauseButton.TogglePause();
			if (Time.timeScale == 0f)
			{
				HudManager.Instance.ShowPausePanel();
			}
			else
			{
				HudManager.Instance.ShowGameHudPanel();
			}
		}

		// A frozen run takes no moves.
		if (Time.timeScale == 0f)
		{
			return;
		}

		bool left = Input.GetKey(KeyCode.LeftArrow) || Input.GetButton("Left");
		bool right = Input.GetKey(KeyCode.RightArrow) || Input.GetButton("Right");
		playerMovementModel.SetKeyPressed(-1, left);
		playerMovementModel.SetKeyPressed(1, right);

		if (left)
		{
			playerMovementModel.TranslateLaterally(-1);
		}
		if (right)
		{
			playerMovementModel.TranslateLaterally(1);
		}
		if (!left && !right)
		{
			playerMovementModel.TranslateLaterally(0);
		}

		if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetButtonDown("Flip"))
		{
			playerMovementModel.Flip180Degrees();
		}
	}
}
