/*
 * Watches for the letters RESETALL typed with less than one second between them, then plays a
 * sound and resets all Steam user stats, achievements included.
 */
using UnityEngine;
using Steamworks;

public class ResetCodeListener : MonoBehaviour {
	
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
			if (Input.GetKeyDown(KeyCode.R))
			{
				LogKey("R");
			}
			else if (Input.GetKeyDown(KeyCode.E))
			{
				LogKey("E");
			}
			else if (Input.GetKeyDown(KeyCode.S))
			{
				LogKey("S");
			}
			else if (Input.GetKeyDown(KeyCode.T))
			{
				LogKey("T");
			}
			else if (Input.GetKeyDown(KeyCode.A))
			{
				LogKey("A");
			}
			else if (Input.GetKeyDown(KeyCode.L))
			{
				LogKey("L");
			}
			else if (Input.anyKeyDown)
			{
				keyLog = string.Empty;
				refreshTime = 0;
				isRecording = false;
			}
			// Unlike EndsWith in the other listeners, this needs the whole log to equal the code.
			// A stray listed letter before it, as in "ARESETALL", fails until the one-second
			// window lapses and clears the log.
			if (keyLog == "RESETALL")
			{
				refreshTime = 0;
				isRecording = false;
				ResetAll();
			}
		}
	}

	void ResetAll(){
		MasterAudio.PlaySoundAndForget ("Secret");
		SteamUserStats.ResetAllStats (true);
	}
	
	void LogKey(string key)
	{
		refreshTime = 1;
		keyLog += key;
	}
}
