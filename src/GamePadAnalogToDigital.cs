/*
 * Turns the gamepad D-pad axes into one-frame presses. The first frame an axis leaves the ±0.1
 * dead zone, its value is published in a static field for one frame. The field is then reset to 0
 * and that axis is latched.
 */
using UnityEngine;
using System.Collections;

public class GamePadAnalogToDigital : MonoBehaviour {
	
	bool hasPressedVerticalDirectionalPad;
	bool hasPressedHorizontalDirectionalPad;
	
	public static float verticalAxisInputValue = 0;
	public static float horizontalAxisInputValue = 0;

	void Start () {
		StartCoroutine("DetectGamePadAxisInputs");
	}

	IEnumerator DetectGamePadAxisInputs () {
		while(true){

			if (Input.GetAxis("GamePadVerticalDPad") > 0.1f || Input.GetAxis("GamePadVerticalDPad") < -0.1f) {
				if (!hasPressedVerticalDirectionalPad) {
					verticalAxisInputValue = Input.GetAxis("GamePadVerticalDPad");
					yield return 0;
					verticalAxisInputValue = 0.0f;
					hasPressedVerticalDirectionalPad = true;
				}				
			}

			
			// The latch clears only when the axis reads exactly 0, so a value held inside the dead
			// zone but not at zero blocks the next press.
			if (Input.GetAxis("GamePadVerticalDPad") == 0) {
				hasPressedVerticalDirectionalPad = false;
			}
			
			if (Input.GetAxis("GamePadHorizontalDPad") > 0.1f || Input.GetAxis("GamePadHorizontalDPad") < -0.1f) {
				if (!hasPressedHorizontalDirectionalPad) {
					horizontalAxisInputValue = Input.GetAxis("GamePadHorizontalDPad");
					yield return 0;
					horizontalAxisInputValue = 0.0f;
					hasPressedHorizontalDirectionalPad = true;
				}
			}
			
			if (Input.GetAxis("GamePadHorizontalDPad") == 0) {
				hasPressedHorizontalDirectionalPad = false;
			}

			yield return null;
		}
	}

}
