/*
 * Toggles the pixelate and analog TV effects together and plays a "Secret" sound. The TV effect
 * always follows the pixelate state, so a mismatched pair is brought back in step.
 */
using UnityEngine;

public class RetroManager : MonoBehaviour {

	public CC_Pixelate pixelator;
	public CC_AnalogTV analoguer;
	
	private static RetroManager _instance;
	
	public static RetroManager Instance{
		get{
			
			if(_instance == null)
				
				_instance = FindObjectOfType(typeof(RetroManager)) as RetroManager;
			return _instance;
		}
	}

	public void ToggleRetro(){
		MasterAudio.PlaySoundAndForget("Secret");
		if(pixelator.enabled){
			pixelator.enabled = false;
			analoguer.enabled = false;
		} else if(!pixelator.enabled){
			pixelator.enabled = true;
			analoguer.enabled = true;
		}
	}
}
