/*
 * Menu entry that toggles the game's music and stores the choice in PlayerPrefs under
 * MusicEnabled. Start applies the stored value. Confirming flips GameManager.musicOn, mutes or
 * unmutes the two named MasterAudio playlists, and shows or hides the check mark.
 */
using UnityEngine;

public class MusicToggleButton : MonoBehaviour
{
    public GameObject       checkMark;

    void Start()
    {
        InitializeMusicSettings();
    }

    void InitializeMusicSettings()
    {   
        if(PlayerPrefs.HasKey("MusicEnabled"))
        {
            switch(PlayerPrefs.GetInt("MusicEnabled"))
            {
                case 0:
                    DisableMusic();
                    break;
                
                case 1:
                    EnableMusic();
                    break;
                
                // Any stored value other than 0 turns music on.
                default:
                    EnableMusic();
                    break;
            }
        }
        else
        {
            // With no stored key, only the key is written; musicOn, the playlists and the check
            // mark keep their current state.
            PlayerPrefs.SetInt("MusicEnabled", 1);
        }
    }

    public void ConfirmSelection()
    {   
        MasterAudio.PlaySoundAndForget("Confirm");
    
        if(GameManager.musicOn)
        {   
            DisableMusic();
        }
        else if(!GameManager.musicOn)
        {   
            EnableMusic();
        }
    }

    public void EnableMusic()
    {   
        PlayerPrefs.SetInt("MusicEnabled", 1);
        GameManager.musicOn = true;
        MasterAudio.UnmutePlaylist("PlaylistController_Temptation");
        MasterAudio.UnmutePlaylist("PlaylistController_TranceRoute");
        checkMark.SetActive(true);
    }

    public void DisableMusic()
    {   
        PlayerPrefs.SetInt("MusicEnabled", 0);
        GameManager.musicOn = false;
        MasterAudio.MutePlaylist("PlaylistController_TranceRoute");
        MasterAudio.MutePlaylist("PlaylistController_Temptation");
        checkMark.SetActive(false);
    }
}
