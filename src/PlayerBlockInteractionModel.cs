using UnityEngine;

/// <summary>
/// Takes the pickup blocks the cube touches and ends the run on a bad block.
/// </summary>
public class PlayerBlockInteractionModel : MonoBehaviour
{
	public delegate void PickUpHandler();
	public static event PickUpHandler OnPickUp;

	public delegate void DeathHandler();
	public static event DeathHandler TriggerOnDeath;

	void OnTriggerEnter(Collider other)
	{
		// The engine sends triggers to disabled scripts too; blocks count only during a run.
		if (!enabled)
		{
			return;
		}
		switch (other.tag)
		{
		case "PickUp":
			other.gameObject.SetActive(false);
			MasterAudio.PlaySoundAndForget("PickUp");
			if (OnPickUp != null)
			{
				OnPickUp();
			}
			GameManager.Instance.PickUp();
			break;
		case "BadBlock":
			BadBlockFeedback.Instance.FeedbackFailure();
			if (TriggerOnDeath != null)
			{
				TriggerOnDeath();
			}
			GameManager.Instance.GameOver();
			break;
		}
	}

	/// <summary>
	/// Stops the cube and the run's counting without a death.
	/// </summary>
	public void StopPlayerRun()
	{
		PlayerStateManager.Instance.DisablePlayerControls();
		GameManager.Instance.StopCounting();
	}
}
