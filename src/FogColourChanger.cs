/*
 * Sets the scene fog colour from one of three colour arrays, chosen by the current difficulty;
 * colorID indexes that array and must be within its length.
 */
using UnityEngine;

public class FogColourChanger : MonoBehaviour {

	public Color[] fogColours;
	public Color[] superFogColours;
	public Color[] ultraFogColours;
	private static FogColourChanger _instance;

	// singleton
	public static FogColourChanger Instance {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(FogColourChanger)) as FogColourChanger;
			}
			return _instance;
		}
	}

	public void SetFogColour(int colorID){
		switch (GameManager.Instance.difficulty) {
		case Difficulty.basic:
			RenderSettings.fogColor = fogColours[colorID];
			break;
		case Difficulty.super:
			RenderSettings.fogColor = superFogColours[colorID];
			break;
		case Difficulty.ultra:
			RenderSettings.fogColor = ultraFogColours[colorID];
			break;
		}
	}
}
