/*
 * Chooses render modes for the four lights around the play area from the quality level, which is
 * read once at Start. Above level 2, a coroutine polls GameManager.currentPlane every 0.1 seconds.
 * It sets the light on that plane's side to vertex lighting and the other three to per-pixel. At
 * level 2 or below, all four lights are set to vertex lighting and nothing polls.
 */
using UnityEngine;
using System.Collections;

public class DynamicLightModeSwitcher : MonoBehaviour {

	public Light topLight;
	public Light bottomLight;
	public Light leftLight;
	public Light rightLight;

	void Start () {

	// if quality settings is high or above
	if(QualitySettings.GetQualityLevel () > 2 )
	StartCoroutine ("SwitchLightsContinuously");

	// Change lightmode to vertex if quality settings is low or below
	if(QualitySettings.GetQualityLevel () <= 2 ){
	topLight.renderMode = LightRenderMode.ForceVertex;
	bottomLight.renderMode = LightRenderMode.ForceVertex;
	leftLight.renderMode = LightRenderMode.ForceVertex;
	rightLight.renderMode = LightRenderMode.ForceVertex;
	}
	}

	IEnumerator SwitchLightsContinuously () {
		while(true){
			yield return new WaitForSeconds (0.1f);
			// For example, on the ground plane bottomLight is vertex lit while top, left and right
			// are per-pixel. A plane value outside these four cases leaves the modes as they were.
			switch (GameManager.currentPlane) {
			case VelociboxPlane.ceiling:
				topLight.renderMode = LightRenderMode.ForceVertex;
				bottomLight.renderMode = LightRenderMode.ForcePixel;
				leftLight.renderMode = LightRenderMode.ForcePixel;
				rightLight.renderMode = LightRenderMode.ForcePixel;
				break;
			case VelociboxPlane.ground :
				topLight.renderMode = LightRenderMode.ForcePixel;
				bottomLight.renderMode = LightRenderMode.ForceVertex;
				leftLight.renderMode = LightRenderMode.ForcePixel;
				rightLight.renderMode = LightRenderMode.ForcePixel;
				break;
			case VelociboxPlane.left :
				topLight.renderMode = LightRenderMode.ForcePixel;
				bottomLight.renderMode = LightRenderMode.ForcePixel;
				leftLight.renderMode = LightRenderMode.ForceVertex;
				rightLight.renderMode = LightRenderMode.ForcePixel;
				break;
			case VelociboxPlane.right :
				topLight.renderMode = LightRenderMode.ForcePixel;
				bottomLight.renderMode = LightRenderMode.ForcePixel;
				leftLight.renderMode = LightRenderMode.ForcePixel;
				rightLight.renderMode = LightRenderMode.ForceVertex;
				break;
			}
		}
	}
}
