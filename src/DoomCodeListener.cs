/*
 * Watches typed letters for IDDQD. Each listed letter is appended and restarts a one-second
 * window, while any other key or an expired window clears the log. On a match it shows the
 * difficulty arrows and then, through Invoke on a later frame, plays a sound, stores the unlock
 * flags in PlayerPrefs and sets superUnlocked.
 */
using UnityEngine;

public class DoomCodeListener : MonoBehaviour {
	private float refreshTime;
	private bool isRecording;
	private string keyLog = string.Empty;
	
	void Update(){
		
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
			if (Input.GetKeyDown(KeyCode.I))
			{
				LogKey("I");
			}
			else if (Input.GetKeyDown(KeyCode.D))
			{
				LogKey("D");
			}
			else if (Input.GetKeyDown(KeyCode.Q))
			{
				LogKey("Q");
			}
			else if (Input.GetKeyDown(KeyCode.K))
			{
				LogKey("K");
			}
			else if (Input.GetKeyDown(KeyCode.F))
			{
				LogKey("F");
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
			// EndsWith lets earlier stray listed letters stay in the log, so "AIDDQD" still
			// matches.
			if (keyLog.EndsWith("IDDQD"))
			{
				refreshTime = 0;
				isRecording = false;
				DifficultyModeSelector.Instance.ShowArrows();
				Invoke ("UnlockSuperMode", 0.001f);
				
			}
		}
	}

	void UnlockSuperMode(){
		MasterAudio.PlaySoundAndForget ("Secret");
		PlayerPrefs.SetInt ("SuperAchievement1", 1);
		PlayerPrefs.SetInt ("SuperUnlocked", 1);
		DifficultyModeSelector.superUnlocked = true;
	}

	void LogKey(string key)
	{
		refreshTime = 1;
		keyLog += key;
	}
}
