/*
 * Checks at startup whether the game may run. Start posts a form to a remote best-scores endpoint,
 * and a coroutine waits for the reply. If the first entry of the reply has score "1", play
 * continues. Any other score, or a request error, turns on the UI camera and a label, plays the
 * alpha tween forward and quits three seconds later.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;

public class AlphaValidation : MonoBehaviour {

	public GameObject uiCamera;
	public TweenAlpha tweenAlpha;
	public GameObject invalidatedLabel;
	public GameObject onlineLabel;

	void Start () {
	
		GetValidation ();

	}
	
	public void GetValidation(){

		string url = "https://api.scoreoid.com/v1/getBestScores";
		
		WWWForm form = new WWWForm ();
		form.AddField ("api_key", "YOUR_API_KEY");
		form.AddField ("game_id", "YOUR_GAME_ID");
		form.AddField ("response", "JSON");
		WWW www = new WWW(url,form);

		StartCoroutine (WaitForValidationRequest (www));

	}

	IEnumerator WaitForValidationRequest(WWW www){
		yield return www;

		// check for errors
		if (www.error == null) {

			JSONNode jNode = JSONNode.Parse(www.text);

			string validationCode = (string) jNode[0]["Score"]["score"];

			if(validationCode == "1") {
				Debug.Log ("Game Validated.");
			} else {
				Debug.Log ("Game Online But Not Validated -> Quit");
				uiCamera.SetActive(true);
				invalidatedLabel.SetActive(true);
				tweenAlpha.PlayForward();
				// Quit is called by name after a three-second delay, so the label and tween have
				// time to show before the application exits.
				Invoke ("Quit", 3f);
			}
		} else {
			Debug.Log ("Game Not Online -> Quit");
			Debug.Log ("Game Online But Not Validated -> Quit");
			uiCamera.SetActive(true);
			onlineLabel.SetActive(true);
			tweenAlpha.PlayForward();
			Invoke ("Quit", 3f);
		}
	}

	void Quit(){
		Application.Quit ();
	}


}
