/*
 * Unlocks Steam achievements through Steamworks.NET and logs each step to the game's Debugger.
 * SetAchievements first reads an achievement's state and, only if it is still locked, sets it and
 * calls StoreStats. A callback registered in OnEnable logs the UserAchievementStored_t data Steam
 * returns. Other code reaches the scene's instance through Instance.
 */
using UnityEngine;
using Steamworks;

public class SteamAchievementsManager : MonoBehaviour
{

    private static SteamAchievementsManager _instance;
    public static SteamAchievementsManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(SteamAchievementsManager)) as SteamAchievementsManager;
            }

            return _instance;
        }
    }

    /// <summary>
    /// Kept in a field so the registration stays referenced for as long as the component.
    /// </summary>
    protected Callback<UserAchievementStored_t> m_UserAchievementStored;

    public void OnEnable()
    {
        // Each enable creates a fresh registration and replaces the one held in the field.
        m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnUserAchievementStored);
    }

    public void ClearAchievements()
    {
        // Clears only the achievement named "initialized" and logs whether Steam accepted the
        // call; StoreStats is not called here.
        bool currentStatus = SteamUserStats.ClearAchievement("initialized");
        Debugger.Instance.AddLog("ClearAchievement(\"initialized\") - " + currentStatus);
    }

    public void SetAchievements(string achievement)
    {

        bool currentStatus = false;
        // currentStatus receives whether the achievement is already unlocked; the bool the call
        // returns is not checked.
        SteamUserStats.GetAchievement(achievement, out currentStatus);

        if (currentStatus == false)
        {
            // SetAchievement changes the local state; the StoreStats call below is what sends it
            // to Steam.
            currentStatus = SteamUserStats.SetAchievement(achievement);
            Debugger.Instance.AddLog("SetAchievement(\"" + achievement + "\") - " + currentStatus);

            currentStatus = SteamUserStats.StoreStats();
            Debugger.Instance.AddLog("Stored Achievement - " + currentStatus);
        }
        else
        {
            // Already unlocked: no Steam call is made beyond the read, so repeated calls for one
            // name only log.
            Debugger.Instance.AddLog("Achievement \"" + achievement + "\" exists");
        }

    }

    private void OnUserAchievementStored(UserAchievementStored_t pCallback)
    {
        // Logs the game id, group flag, achievement name and progress pair from the
        // stored-achievement result.
        Debug.Log("[" + UserAchievementStored_t.k_iCallback + " - UserAchievementStored] - " + pCallback.m_nGameID + " -- " + pCallback.m_bGroupAchievement + " -- " + pCallback.m_rgchAchievementName + " -- " + pCallback.m_nCurProgress + " -- " + pCallback.m_nMaxProgress);
    }

}
