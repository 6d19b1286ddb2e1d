/*
 * Drives one pooled block set as it moves toward negative z. Crossing pausePosition slows
 * LevelManager time to a quarter for pauseTime seconds, and crossing animatePosition plays a
 * random or default clip. On the last set of a pattern, crossing callPosition spawns the next
 * pattern, and passing z -400 despawns the parent pattern. OnEnable restores the starting
 * position, rewinds the clip and clears the once-only flags, so a reused set fires its triggers
 * again.
 */
using UnityEngine;
using System.Collections;

public class BlockSet : MonoBehaviour {		
	
	[HideInInspector]
	public bool routineEnabled;

	private bool hasPaused;
	private bool hasAnimated;
	private bool hasCalled;

	public bool isLastSet;

	public float pauseTime;
	public float pausePosition;

	public float animatePosition;
	public string[] randomClip;
	
	public float callPosition;
	
	private Vector3 _initPosition = Vector3.zero;
	private Animation _animation;
	private Transform _transform;
	
	void Awake ()
	{
		
		InitializeVariables ();
		
	}
	
	void OnEnable ()
	{
		
		RefreshVariables ();
		
	}
	
	void InitializeVariables ()
	{
		
		if (_transform == null)
		{
			_transform = transform;
		}
		if (_animation == null)
		{
			_animation = animation;
		}
		// The start position is read only once, in Awake; an object placed at the origin keeps
		// zero here.
		if (_initPosition == Vector3.zero)
		{
			_initPosition = _transform.position;
		}
		
	}
	
	void RefreshVariables ()
	{
		
		if (_animation != null)
		{
			gameObject.SampleAnimation (_animation.clip, 0);
		}
		
		_transform.position = _initPosition;
		hasPaused = false;
		hasAnimated = false;
		hasCalled = false;
	}
	
	void Update ()
	{
	
		// A pauseTime of zero turns the pause off.
		if (pauseTime != 0f && hasPaused == false) {
			if (_transform.position.z < pausePosition) {
				hasPaused = true;
				StartCoroutine ("PauseTime");
			}
		}

		if (_animation && hasAnimated == false) {
			if (_transform.position.z < animatePosition) {
				hasAnimated = true;
				if (randomClip.Length > 0) {
					_animation.Play (randomClip [Random.Range (0, randomClip.Length)]);
				} else {
					_animation.Play ();
				}
			}
		}
		
		if (isLastSet == true) {
			if (hasCalled == false) {
				if (_transform.position.z < callPosition) {
					hasCalled = true;
					BlockPatternManager.Instance.SpawnBlockPatternFromPool (false);
				}
			}
		}

		
		if (isLastSet) {
			if (_transform.position.z < -400 ) {
				BlockPatternManager.Instance.DespawnSpecificBlockPattern (transform.parent);
			}
		}

	} 
	
	private IEnumerator PauseTime ()
	{

		LevelManager.timeDilation = 0.25f;
		yield return new WaitForSeconds (pauseTime);
		LevelManager.timeDilation = 1f;
		StopCoroutine ("PauseTime");
		
	}
}
