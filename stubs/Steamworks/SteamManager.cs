// Stand-in for the SteamManager behaviour that starts the Steam client and pumps its callbacks each frame.
using UnityEngine;
using Steamworks;

public class SteamManager : MonoBehaviour
{
    private static SteamManager _instance;
    public static SteamManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(SteamManager)) as SteamManager;
            }
            return _instance;
        }
    }

    public bool m_bInitialized;

    void Awake()
    {
        _instance = this;
        m_bInitialized = SteamAPI.Init();
    }

    void Update()
    {
        if (m_bInitialized)
        {
            SteamAPI.RunCallbacks();
        }
    }
}
