/*
 * Wraps a few Steam calls behind SteamManager's initialized flag. It shuts the API down on quit
 * and returns the persona name or Steam ID, or null and CSteamID.Nil when Steam is not
 * initialized.
 */
using UnityEngine;
using Steamworks;

public class SteamWrapper : MonoBehaviour {
	#region Properties
	private static SteamWrapper _instance;
	public static SteamWrapper Instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType(typeof(SteamWrapper)) as SteamWrapper;
			return _instance;
		}
	}
	#endregion
	
	public void OnApplicationQuit () {
		if (!SteamManager.Instance.m_bInitialized)
			return;
		
		SteamAPI.Shutdown();
	}
	
	public string GetPersonaName () {
		if (!SteamManager.Instance.m_bInitialized)
			return null;
		
		return SteamFriends.GetPersonaName();
	}
	
	public CSteamID GetSteamID () {
		if (!SteamManager.Instance.m_bInitialized)
			return CSteamID.Nil;
		
		return SteamUser.GetSteamID();
	}
}
