// Stand-in for the MasterAudio plugin: each sound, bus volume and playlist change is printed; no audio device.
using UnityEngine;

public static class MasterAudio
{
    public static void PlaySoundAndForget(string sType)
    {
        Engine.Print("sound: " + sType);
    }

    public static void SetBusVolumeByName(string busName, float newVolume)
    {
        Engine.Print("bus " + busName + " volume " + newVolume);
    }

    public static void MutePlaylist(string playlistControllerName)
    {
        Engine.Print("playlist " + playlistControllerName + " muted");
    }

    public static void UnmutePlaylist(string playlistControllerName)
    {
        Engine.Print("playlist " + playlistControllerName + " unmuted");
    }

    public static void PausePlaylist(string playlistControllerName)
    {
        Engine.Print("playlist " + playlistControllerName + " paused");
    }
}
