using UnityEngine;
using System.Collections;

/// <summary>
/// Guides a first-time player through moving and flipping there and back, then starts the real run.
/// </summary>
public class TutorialManager : MonoBehaviour
{
	public UILabel tutorialLabel;

	private static TutorialManager _instance;

	public static TutorialManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(TutorialManager)) as TutorialManager;
			}
			return _instance;
		}
	}

	/// <summary>
	/// The slam's clip calls PlayerStateManager's StartGame and StartTutorial, which comes back to StartStepOneTutorial.
	/// </summary>
	public void StartTutorial()
	{
		PlayerStateManager.inTutorial = true;
		UINoiseManager.Instance.SetNoiseEffect(false);
		PlayerStateManager.Instance.CubeSlam();
	}

	public void StartStepOneTutorial()
	{
		StartCoroutine("StepOneTutorial");
	}

	IEnumerator StepOneTutorial()
	{
		tutorialLabel.text = "LEFT / RIGHT TO MOVE";
		while (!PlayerMovementModel.leftKeyPressed && !PlayerMovementModel.rightKeyPressed)
		{
			yield return null;
		}
		tutorialLabel.text = "UP TO FLIP";
		while (GameManager.currentPlane == VelociboxPlane.ground)
		{
			yield return null;
		}
		tutorialLabel.text = "UP AGAIN TO FLIP BACK";
		while (GameManager.currentPlane != VelociboxPlane.ground)
		{
			yield return null;
		}
		tutorialLabel.text = string.Empty;
		PlayerPrefs.SetInt("TutorialPlayed", 1);
		PlayerStateManager.inTutorial = false;
		PlayerStateManager.Instance.StartGame();
	}
}
