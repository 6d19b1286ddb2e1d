/*
 * Moves the camera rig after the player. The spawn event supplies a position target and a rotation
 * reference, and the death event clears them. While a target exists, each frame eases the
 * translation transform toward the target plus a plane-dependent offset, and eases the rotation
 * transform toward the reference. Without a target the rig snaps back to initPosition with
 * identity rotation. Pressing the up arrow drops the offset weight to zero, and it then climbs
 * back to one.
 */
using UnityEngine;

public class FollowCam : MonoBehaviour {

	// assigned in the editor
	public Transform camTranslationTransform;
	public Transform camRotationTransform;

	// how fast the camera follow target
	public float camTranslationFollowSpeed;
	public float camRotationFollowSpeed;

	// initial position of the camera is level selection
	public Vector3 initPosition;

	// camera offset so all faces are visible
	public Vector3 normalCamOffset;
	private Vector3 dynamicCamOffset;

	private Transform target;
	private Transform rotationTarget;

	// camera offset weight
	private float cameraOffsetWeight = 1.0f;
	
	// created unity events
	private void OnEnable(){
		SubscribeToEvents();
	}
	private void OnDisable(){
		UnsubscribeToEvents();
	}
	/// <summary>
	/// Unsubscribing again after OnDisable does no harm, because removing a handler that is not
	/// subscribed does nothing.
	/// </summary>
	private void OnDestroy(){
		UnsubscribeToEvents();
	}
	private void SubscribeToEvents(){
		PlayerMovementModel.TriggerOnSpawn            += AssignTarget; 
		PlayerBlockInteractionModel.TriggerOnDeath    += UnassignTarget; 
	}
	private void UnsubscribeToEvents(){
		PlayerMovementModel.TriggerOnSpawn            -= AssignTarget;
		PlayerBlockInteractionModel.TriggerOnDeath    -= UnassignTarget; 
	}
	
	public void AssignTarget(Transform targetTransform, Transform rotationReference){
		target = targetTransform;
		rotationTarget = rotationReference;

		camRotationTransform.rotation = Quaternion.identity;
	}
	
	public void UnassignTarget(){
		target = null;
		rotationTarget = null;

		camRotationTransform.rotation = Quaternion.identity;
	}

	void Update () {
		if(target){
			TranslateCameraToFollowTarget();
			RotateCameraBasedOnCurrentPlane();
		} else {
			camTranslationTransform.position = initPosition;
			camRotationTransform.rotation = Quaternion.identity;
		}

		if(Input.GetKeyDown(KeyCode.UpArrow)){
			cameraOffsetWeight = 0f;
		}

		InterpolateCameraOffsetWeight ();
	}

	// translate position of main camera
	void TranslateCameraToFollowTarget(){
		// The blend factor is deltaTime times the follow speed: a 0.016 s frame at speed 5 covers
		// 8% of the remaining distance.
		camTranslationTransform.position = Vector3.Lerp (camTranslationTransform.position, target.position + OffsetCamera(), Time.deltaTime * camTranslationFollowSpeed);
	}

	// offset camera based on current plane
	Vector3 OffsetCamera(){
		Vector3 _normalCamOffset = normalCamOffset;
		// Ground keeps the offset, clamped to ±27 on x and ±12 on y, and z is never changed. For
		// an offset of (10, 20, -30), ceiling gives (10, -12, -30), left gives (20, 10, -30) and
		// right gives (-20, 10, -30).
		switch (GameManager.currentPlane) {
		case VelociboxPlane.ground:
			_normalCamOffset.x = Mathf.Clamp(normalCamOffset.x, -27f, 27f);
			_normalCamOffset.y = Mathf.Clamp(normalCamOffset.y,-12f,12f);
			break;
		case VelociboxPlane.ceiling:
			_normalCamOffset.x = Mathf.Clamp(normalCamOffset.x, -27f, 27f);
			_normalCamOffset.y = Mathf.Clamp(-normalCamOffset.y,-12f,12f);
			break;
		case VelociboxPlane.left:
			_normalCamOffset.x = Mathf.Clamp(normalCamOffset.y, -27f, 27f);
			_normalCamOffset.y = Mathf.Clamp(normalCamOffset.x,-12f,12f);
			break;
		case VelociboxPlane.right:
			_normalCamOffset.x = Mathf.Clamp(-normalCamOffset.y, -27f, 27f);
			_normalCamOffset.y = Mathf.Clamp(normalCamOffset.x,-12f,12f);
			break;
		}
		// Only x and y are weighted, so z keeps its full offset even when the up arrow sets the
		// weight to zero.
		_normalCamOffset.x *= cameraOffsetWeight;
		_normalCamOffset.y *= cameraOffsetWeight;
		return _normalCamOffset;
	}

	void InterpolateCameraOffsetWeight(){
		if(cameraOffsetWeight < 1f) {
			// The weight rises by 1.5 per second, so from zero it is back to 1 after about 0.67
			// seconds.
			cameraOffsetWeight = Mathf.MoveTowards(cameraOffsetWeight,1f,Time.deltaTime*1.5f);
		} else {
			cameraOffsetWeight = 1f;
		}
	}

	// rotate camera based on the plane
	void RotateCameraBasedOnCurrentPlane(){
		// Any plane not listed leaves the rotation unchanged.
		switch (GameManager.currentPlane) {
		case VelociboxPlane.ground:
			camRotationTransform.rotation = Quaternion.Slerp(camRotationTransform.rotation,rotationTarget.rotation,Time.deltaTime * camRotationFollowSpeed);
			break;
		case VelociboxPlane.ceiling:
			camRotationTransform.rotation = Quaternion.Slerp(camRotationTransform.rotation,rotationTarget.rotation,Time.deltaTime * camRotationFollowSpeed);
			break;
		case VelociboxPlane.left:
			camRotationTransform.rotation = Quaternion.Slerp(camRotationTransform.rotation,rotationTarget.rotation,Time.deltaTime * camRotationFollowSpeed);
			break;
		case VelociboxPlane.right:
			camRotationTransform.rotation = Quaternion.Slerp(camRotationTransform.rotation,rotationTarget.rotation,Time.deltaTime * camRotationFollowSpeed);
			break;
		}
	}

}
