/*
 * Plays the failure feedback for a bad block: restarts a pixelation tween, shakes all cameras and
 * plays a one-shot sound. The instance is found in the scene on first use.
 */
using UnityEngine;
using System.Collections;

public class BadBlockFeedback : MonoBehaviour {

	public CC_Pixelate pixellator;

	private static BadBlockFeedback _instance;

	public static BadBlockFeedback Instance{
		get{
			if(_instance == null)
			_instance = FindObjectOfType(typeof(BadBlockFeedback)) as BadBlockFeedback;
			return _instance;
		}
	}
	
		public void FeedbackFailure(){
		// Stopping the tween by name first keeps only one running when failures arrive in quick
		// succession.
		StopCoroutine("TweenPixellation");
		StartCoroutine("TweenPixellation");
		Thinksquirrel.Utilities.CameraShake.ShakeAll();
		MasterAudio.PlaySoundAndForget("BadBlock");
		}

		IEnumerator TweenPixellation () {
			pixellator.scale = 100f;
			pixellator.enabled = true;

			while(true){
				// The scale climbs 500 per second from 100, so it passes 1023 after about 1.85
				// seconds and the effect switches off.
				pixellator.scale = Mathf.MoveTowards(pixellator.scale , 1024f , Time.deltaTime * 500f);

				if(pixellator.scale > 1023f){
				pixellator.enabled = false;
				StopCoroutine("TweenPixellation");
				}

				yield return null;
			}
		}
}
