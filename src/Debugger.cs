/*
 * Shows an on-screen debug log and handles developer keys, but only when GameManager is not in
 * publish mode. In publish mode the label is cleared and no keys are polled.
 */
using UnityEngine;
using System.Collections;

public class Debugger : MonoBehaviour {

	public UILabel debugLabel;

	bool debugEnabled;

	void Start () {
		if(!GameManager.Instance.publish)
		StartCoroutine("DebugRoutine");

		if(GameManager.Instance.publish)
		debugLabel.text = string.Empty;
	}

	IEnumerator DebugRoutine () {
		while(true){

			if(Input.GetKeyDown(KeyCode.Backspace)){
				debugLabel.text = string.Empty;
			}

			// Home toggles logging, and AddLog does nothing until logging is switched on.
			if (Input.GetKeyDown (KeyCode.Home)) {
				if(debugEnabled){
					debugLabel.text = string.Empty;
					debugEnabled = false;
				} else{
					debugEnabled = true;
					debugLabel.text = "LOGS ENABLED";
				}
			}

			if(Input.GetKeyDown(KeyCode.Keypad8)){
			SteamAchievementsManager.Instance.ClearAchievements();	
			}

			if(Input.GetKeyDown(KeyCode.Keypad7)){
				SteamStatsManager.Instance.ResetAllStats();
			}

			yield return null;
		}
	}

	private static Debugger _instance;

	public static Debugger Instance{
		get{
			if(_instance == null)
			_instance = FindObjectOfType(typeof(Debugger)) as Debugger;
			return _instance;
		}
	}

	public void AddLog(string t)
    {
		if(debugEnabled)
		debugLabel.text = t + "\n" + debugLabel.text;
	}
}
