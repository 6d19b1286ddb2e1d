using UnityEngine;

public class ScoreFeedback : MonoBehaviour {

	public TweenAlpha tweenAlpha;
	public TweenScale tweenScale;

	void OnEnable () {
	PlayerBlockInteractionModel.OnPickUp += new  PlayerBlockInteractionModel.PickUpHandler (StartFeedbackAnimation);
	}

	void OnDisable () {
	PlayerBlockInteractionModel.OnPickUp -= new PlayerBlockInteractionModel.PickUpHandler (StartFeedbackAnimation);
		}

	void OnDestroy() {
		PlayerBlockInteractionModel.OnPickUp -= new PlayerBlockInteractionModel.PickUpHandler (StartFeedbackAnimation);
	}

	void StartFeedbackAnimation () {
		// Reset tweeners
		tweenAlpha.ResetToBeginning();
		tweenAlpha.PlayForward();

		//Play for both scale
		tweenScale.ResetToBeginning();
		tweenScale.PlayForward();
	}
}
