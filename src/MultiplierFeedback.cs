/*
 * Restarts the alpha and scale tweens from their first frame on every pickup event from
 * PlayerBlockInteractionModel, and listens only while enabled.
 */
using UnityEngine;

public class MultiplierFeedback : MonoBehaviour {

	public TweenAlpha tweenAlpha;
	public TweenScale tweenScale;

	void OnEnable () {
		PlayerBlockInteractionModel.OnPickUp += StartFeedbackAnimation;
	}

	void OnDisable () {
		PlayerBlockInteractionModel.OnPickUp -= StartFeedbackAnimation;
	}

	void OnDestroy() {
		PlayerBlockInteractionModel.OnPickUp -= StartFeedbackAnimation;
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
