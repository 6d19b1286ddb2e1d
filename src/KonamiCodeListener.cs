/*
 * Records the arrow keys as U, D, L and R, and the B and A keys as letters. Any other key, or one
 * second without a listed key, clears the log. When the log ends with UUDDLRLRBA, recording stops
 * and retro mode is toggled through RetroManager.
 */
using UnityEngine;

public class KonamiCodeListener : MonoBehaviour {
	private float refreshTime;
	private bool isRecording;
	private string keyLog = string.Empty;

	void Update(){

		// The timeout check runs before this frame's key is read, so a key pressed in the frame
		// the window expires starts a fresh log.
		if (isRecording)
		{
			if (refreshTime > 0)
			{
				refreshTime -= Time.deltaTime;
			}
			else if (refreshTime <= 0)
			{
				keyLog = string.Empty;
				isRecording = false;
			}
		}
		if (Input.anyKeyDown)
		{
			isRecording = true;
			if (Input.GetKeyDown(KeyCode.UpArrow))
			{
				LogKey("U");
			}
			else if (Input.GetKeyDown(KeyCode.DownArrow))
			{
				LogKey("D");
			}
			else if (Input.GetKeyDown(KeyCode.LeftArrow))
			{
				LogKey("L");
			}
			else if (Input.GetKeyDown(KeyCode.RightArrow))
			{
				LogKey("R");
			}
			else if (Input.GetKeyDown(KeyCode.B))
			{
				LogKey("B");
			}
			else if (Input.GetKeyDown(KeyCode.A))
			{
				LogKey("A");
			}
			else if (Input.anyKeyDown)
			{
				keyLog = string.Empty;
				refreshTime = 0;
				isRecording = false;
			}
			if (keyLog.EndsWith("UUDDLRLRBA"))
			{
				refreshTime = 0;
				isRecording = false;
				RetroManager.Instance.ToggleRetro();
			}
		}
	}
	
	void LogKey(string key)
	{
		refreshTime = 1;
		keyLog += key;
	}
}
