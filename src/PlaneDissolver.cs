/*
 * Coroutines that fade the four play-area planes in or out by animating the "_Cutoff" float on
 * their materials; callers must start them with StartCoroutine. Dissolving in eases the cutoff
 * from 1 to 0, for one plane or all four. Dissolving out eases all four from 0 to 1.
 */
using UnityEngine;
using System.Collections;

public class PlaneDissolver : MonoBehaviour {

	public Renderer groundPlaneRenderer;
	public Renderer ceilingPlaneRenderer;
	public Renderer leftPlaneRenderer;
	public Renderer rightPlaneRenderer;

	private static PlaneDissolver _instance;

	public static PlaneDissolver Instance{
		get{
			
			if(_instance == null)
				
				_instance = FindObjectOfType(typeof(PlaneDissolver)) as PlaneDissolver;
			return _instance;
		}
	}
	
	public IEnumerator DissolveInByParts(VelociboxPlane _plane){
		float cutOffValue = 1;
		while(cutOffValue != 0){
			cutOffValue = Mathf.Lerp(cutOffValue , 0 , Time.deltaTime * 2);
			// The snap to exactly 0 is what lets the != 0 loop end, because Lerp alone only
			// approaches its target. At 60 fps each step keeps about 96.7 percent of the value, so
			// the fade takes about 136 frames, a little over two seconds.
			if(cutOffValue < 0.01f) cutOffValue = 0;

			switch (_plane) {
			case VelociboxPlane.ground :
				groundPlaneRenderer.material.SetFloat("_Cutoff", cutOffValue);
				break;
			case VelociboxPlane.ceiling :
				ceilingPlaneRenderer.material.SetFloat("_Cutoff", cutOffValue);
				break;
			case VelociboxPlane.left :
				leftPlaneRenderer.material.SetFloat("_Cutoff", cutOffValue);
				break;
			case VelociboxPlane.right :
				rightPlaneRenderer.material.SetFloat("_Cutoff", cutOffValue);
				break;
			}
			yield return null;
		}
	}

	public IEnumerator DissolveInAll(){
		float cutOffValue = 1;
		while(cutOffValue != 0){
			cutOffValue = Mathf.Lerp(cutOffValue , 0 , Time.deltaTime * 2);
			if(cutOffValue < 0.01f) cutOffValue = 0;
			groundPlaneRenderer.material.SetFloat("_Cutoff", cutOffValue);
			ceilingPlaneRenderer.material.SetFloat("_Cutoff", cutOffValue);
			leftPlaneRenderer.material.SetFloat("_Cutoff", cutOffValue);
			rightPlaneRenderer.material.SetFloat("_Cutoff", cutOffValue);
			yield return null;
		}
	}

	public IEnumerator DissolveOutAll(){
		float cutOffValue = 0f;
		while(cutOffValue != 1){
			cutOffValue = Mathf.Lerp(cutOffValue , 1 , Time.deltaTime * 1.5f);
			// At the slower rate of 1.5, the value takes about 182 frames at 60 fps to pass 0.99.
			if(cutOffValue > 0.99f) cutOffValue = 1;
			groundPlaneRenderer.material.SetFloat("_Cutoff", cutOffValue);
			ceilingPlaneRenderer.material.SetFloat("_Cutoff", cutOffValue);
			leftPlaneRenderer.material.SetFloat("_Cutoff", cutOffValue);
			rightPlaneRenderer.material.SetFloat("_Cutoff", cutOffValue);
			yield return null;
		}
	}
	


}
