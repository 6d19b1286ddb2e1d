/*
 * Cycles a camera's field of view through 45, 80, 120, 170 and 20 degrees, one step per press, and
 * updates the button label. The camera then eases toward the new value at 200 degrees per second.
 */
using UnityEngine;
using System.Collections;

public class FieldOfVisionButton : MonoBehaviour {
	
	public Camera _camera;
	public UILabel buttonLabel;
	private float targetFOV = 45f;
	
	public void ToggleFieldOfVision () {
		// Stops any ease still running, so only one coroutine drives the camera.
		StopAllCoroutines();
		switch ((int)targetFOV)
		{
		case 45:
			targetFOV = 80f;
			break;
		case 80:
			targetFOV = 120f;
			break;
		case 120:
			targetFOV = 170f;
			break;
		case 170:
			targetFOV = 20f;
			break;
		case 20:
			targetFOV = 45f;
			break;
		}
		buttonLabel.text = "FOV: " + targetFOV.ToString();
		StartCoroutine("InterpolateToNewTargetFOV");
	}
	
	public IEnumerator InterpolateToNewTargetFOV () {
		while (true)
		{
			_camera.fieldOfView = Mathf.MoveTowards(_camera.fieldOfView, targetFOV, Time.deltaTime * 200f);
			if (_camera.fieldOfView == targetFOV)
			{
				StopAllCoroutines();
			}
			yield return null;
		}
	}
}
