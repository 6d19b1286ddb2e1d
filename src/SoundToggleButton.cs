/*
 * Toggles all game audio and saves the choice in PlayerPrefs under SoundEnabled. At start the
 * saved value is applied. Enabling or disabling sets GameManager.soundOn, puts the Game, VoiceOver
 * and UI buses at full or zero volume, and shows or hides the check mark.
 */
using UnityEngine;

public class SoundToggleButton : MonoBehaviour
{
	public GameObject checkMark;
	
	void Start()
	{
		InitializeSoundSettings();
	}
	
	void InitializeSoundSettings()
	{
		if(PlayerPrefs.HasKey("SoundEnabled"))
		{
			switch(PlayerPrefs.GetInt("SoundEnabled"))
			{
				case 0:
					DisableSound();
					break;
					
				case 1:
					EnableSound();
					break;
					
				// Any stored value other than 0 counts as enabled.
				default:
					EnableSound();
					break;
			}
		}
		else
		{
			// A missing key is only written as 1; EnableSound is not called, so the buses and the
			// check mark keep their scene state.
			PlayerPrefs.SetInt("SoundEnabled", 1);
		}	
	}
	
	public void ConfirmSelection()
	{
		MasterAudio.PlaySoundAndForget("Confirm");

		// The toggle follows GameManager.soundOn rather than the saved preference.
		if(GameManager.soundOn)
		{
			DisableSound();
		}
		else if(!GameManager.soundOn)
		{
			EnableSound();
		}		
	}
	
	public void EnableSound()
	{
		PlayerPrefs.SetInt("SoundEnabled", 1);
		GameManager.soundOn = true;
		MasterAudio.SetBusVolumeByName("Game", 1.0f);
		MasterAudio.SetBusVolumeByName("VoiceOver", 1.0f);
		MasterAudio.SetBusVolumeByName("UI", 1.0f);
		checkMark.SetActive(true);
	}
	
	public void DisableSound()
	{
		PlayerPrefs.SetInt("SoundEnabled", 0);
		GameManager.soundOn = false;
		MasterAudio.SetBusVolumeByName("Game", 0.0f);
		MasterAudio.SetBusVolumeByName("VoiceOver", 0.0f);
		MasterAudio.SetBusVolumeByName("UI", 0.0f);
		checkMark.SetActive(false);
	}
}
