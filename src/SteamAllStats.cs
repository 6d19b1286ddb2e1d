/*
 * Holds a set of public integer counters and one float play time on a scene component, reached
 * through a lazily found Instance. No method in the class reads or changes them.
 */
using UnityEngine;

public class SteamAllStats : MonoBehaviour {

    private static SteamAllStats _instance;
    public static SteamAllStats Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(SteamAllStats)) as SteamAllStats;
            }

            return _instance;
        }
    }

    /// <summary>
    /// Achievement1, SuperAchievement1 and both highest multipliers start at 1; every other field
    /// starts at 0 until the inspector or a caller sets it.
    /// </summary>
    public int Achievement1 = 1;
    public int Achievement2;
    public int Achievement3;
    public int Achievement4;
    public int Achievement5;
    public int Achievement6;
    public int Achievement7;
    public int Achievement8;
    public int Achievement9;
    public int CubesCollected;
    public int HighestBasicMultiplier = 1;
    public int HighestSuperMultiplier = 1;
    public int HighestBasicScore;
    public int HighestSuperScore;
    public int SuperAchievement1 = 1;
    public int SuperAchievement2;
    public int SuperAchievement3;
    public int SuperAchievement4;
    public int SuperAchievement5;
    public int SuperAchievement6;
    public int SuperAchievement7;
    public int SuperAchievement8;
    public int SuperAchievement9;
    public int TotalSessions;
    public float TotalPlayTime;
}
