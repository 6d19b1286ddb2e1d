/*
 * Eases the fisheye effect's horizontal strength toward 3 when distorted or toward -0.2 when
 * normal. Each coroutine stops the other on entry, then keeps running every frame and holds the
 * value at its target.
 */
using UnityEngine;
using System.Collections;

public class FishEyeController : MonoBehaviour {

	public Fisheye fisheye;
	private static FishEyeController _instance;

	public static FishEyeController Instance{
		get{
			if(_instance == null)
			_instance = FindObjectOfType(typeof(FishEyeController)) as FishEyeController;
			return _instance;
		}
	}

	public void InterpolateFishEye(bool isDistorted){
		if(isDistorted)
			StartCoroutine("DistortFishEye");

		else if(!isDistorted)
			StartCoroutine("NormalizeFishEye");	
	}

	IEnumerator DistortFishEye () {
		StopCoroutine ("NormalizeFishEye");
		while(true){
			// Lerp alone never passes 3, so the else branch only clamps a value that is already at
			// or above it.
			if(fisheye.strengthX < 3)
				fisheye.strengthX = Mathf.Lerp(fisheye.strengthX , 3 , Time.deltaTime * 5);
			
			else
				fisheye.strengthX = 3;
			yield return null;
		}
	}

	IEnumerator NormalizeFishEye () {
		StopCoroutine ("DistortFishEye");
		while(true){
			if(fisheye.strengthX > -0.2f)
				fisheye.strengthX = Mathf.Lerp(fisheye.strengthX, -0.2f , Time.deltaTime * 5);

			else
				fisheye.strengthX = -0.2f;
			yield return null;
		}
	}
}
