/*
 * Shows and toggles the TutorialPlayed flag in PlayerPrefs. The check mark is shown when the value
 * is 0 and hidden when it is 1.
 */
using UnityEngine;

public class TutorialToggleButton : MonoBehaviour
{
	public GameObject checkMark;
	
	private static TutorialToggleButton _instance;
	
	public static TutorialToggleButton Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance =  FindObjectOfType(typeof(TutorialToggleButton)) as TutorialToggleButton;
			}
			
			return _instance;
		}
	}
	
	public void CheckIfTutorialWasPlayed()
	{
		// A missing key reads as 0, so the check mark shows; any value other than 0 or 1 leaves it
		// unchanged.
		if(PlayerPrefs.GetInt("TutorialPlayed") == 1)
		{
			checkMark.SetActive(false);
		}
		
		if(PlayerPrefs.GetInt("TutorialPlayed") == 0)
		{
			checkMark.SetActive(true);
		}
	}
	
	public void ConfirmSelection()
	{
		MasterAudio.PlaySoundAndForget("Confirm");
		
		// Each confirm flips the stored value between 0 and 1 and the check mark with it; any
		// other stored value changes nothing.
		if(PlayerPrefs.GetInt("TutorialPlayed") == 1)
		{
			checkMark.SetActive(true);
			PlayerPrefs.SetInt("TutorialPlayed", 0);
		}
		else if(PlayerPrefs.GetInt("TutorialPlayed") == 0)
		{
			checkMark.SetActive(false);
			PlayerPrefs.SetInt("TutorialPlayed", 1);
		}		
	}
}
