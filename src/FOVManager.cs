/*
 * Animates the level camera's field of view for warp effects. Each effect coroutine sets a start
 * angle, eases the shared fov field toward 45 or 180 degrees every frame, and stops itself once
 * within one degree. The Start methods stop conflicting coroutines by name first, because all of
 * them write the same field.
 */
using UnityEngine;
using System.Collections;

public class FOVManager : MonoBehaviour {

	public Camera levelCamera;

	private static FOVManager _instance;
	public float fov = 45f;
	public float transitionSpeed = 10f;
	
	public static FOVManager Instance{
		get{
			
			if(_instance == null)
				
				_instance = FindObjectOfType(typeof(FOVManager)) as FOVManager;
			return _instance;
		}
	}
	
		public void StartWarpSpeed(){
		StopCoroutine ("WarpSpeed");
		StopCoroutine ("SlowWarp");
		StartCoroutine("WarpSpeed");
		}
	
		public IEnumerator WarpSpeed(){
			fov = 180;

			while(true){
			// Lerp moves a fixed fraction of the remaining gap each frame. At 60 fps with speed
			// 10, the first step goes from 180 to about 157.5.
			fov = Mathf.Lerp (fov , 45f , Time.deltaTime * transitionSpeed);
			levelCamera.fieldOfView = fov;
			if(fov < (45f + 1f)){
				fov = 45f;
				levelCamera.fieldOfView = fov;
				StopCoroutine ("WarpSpeed");
			}	
			yield return null;
			}
		}
	
	public void StartQuickWarpSpeed(){
		StopCoroutine ("QuickWarpSpeed");
		StopCoroutine ("WarpSpeed");
		StopCoroutine ("SlowWarp");
		StartCoroutine("QuickWarpSpeed");
	}
	
	public IEnumerator QuickWarpSpeed(){
		fov = 80;
		
		while(true){
			fov = Mathf.Lerp (fov , 45f , Time.deltaTime * transitionSpeed);
			levelCamera.fieldOfView = fov;
			if(fov < (45f + 1f)){
				fov = 45f;
				levelCamera.fieldOfView = fov;
				StopCoroutine ("QuickWarpSpeed");
			}	
			yield return null;
		}
	}

	public void StartSlowWarp(){
		StopCoroutine ("SlowWarp");
		StartCoroutine ("SlowWarp");
	}
	
	public IEnumerator SlowWarp(){
		fov = 45f;
		
		while(true){
			fov = Mathf.Lerp (fov , 180f , Time.deltaTime * transitionSpeed);
			levelCamera.fieldOfView = fov;
			if(fov > (180f - 1f)){
				fov = 180;
				levelCamera.fieldOfView = fov;
				StopCoroutine ("SlowWarp");
			}	
			yield return null;
		}
	}
}
