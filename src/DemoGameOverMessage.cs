/*
 * Found lazily as a singleton; its only job is to write a given string into the game-over label.
 */
using UnityEngine;

public class DemoGameOverMessage : MonoBehaviour {

	public UILabel gameOverLabel;

	private static DemoGameOverMessage _instance;

	// singleton
	public static DemoGameOverMessage Instance {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(DemoGameOverMessage)) as DemoGameOverMessage;
			}
			return _instance;
		}
	}

	public void SetGameOverMessage(string _message){
		gameOverLabel.text = _message;
	}

}
