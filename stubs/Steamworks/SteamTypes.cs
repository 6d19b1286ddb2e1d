// Stand-in for the Steamworks.NET API: the ids, handles, enums and callback structs the scripts read.
using System;

namespace Steamworks
{
    public struct CSteamID : IEquatable<CSteamID>
    {
        public static readonly CSteamID Nil = new CSteamID();

        internal readonly ulong value;

        internal CSteamID(ulong value)
        {
            this.value = value;
        }

        public bool Equals(CSteamID other)
        {
            return value == other.value;
        }

        public override bool Equals(object obj)
        {
            return obj is CSteamID && Equals((CSteamID)obj);
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override string ToString()
        {
            return value.ToString();
        }

        public static bool operator ==(CSteamID a, CSteamID b)
        {
            return a.value == b.value;
        }

        public static bool operator !=(CSteamID a, CSteamID b)
        {
            return a.value != b.value;
        }
    }

    public struct SteamAPICall_t
    {
        internal readonly ulong value;

        internal SteamAPICall_t(ulong value)
        {
            this.value = value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }

    public struct SteamLeaderboard_t
    {
        internal readonly ulong value;

        internal SteamLeaderboard_t(ulong value)
        {
            this.value = value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }

    public struct SteamLeaderboardEntries_t
    {
        internal readonly ulong value;

        internal SteamLeaderboardEntries_t(ulong value)
        {
            this.value = value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }

    /// <summary>
    /// Holds only the OK result, with the same value 1 as in Steamworks.NET; the library's enum
    /// also names the failure results, and none of them exists in this stub.
    /// </summary>
    public enum EResult
    {
        k_EResultOK = 1
    }

    public enum ELeaderboardDataRequest
    {
        k_ELeaderboardDataRequestGlobal,
        k_ELeaderboardDataRequestGlobalAroundUser,
        k_ELeaderboardDataRequestFriends
    }

    /// <summary>
    /// Only the keep-best method exists in this stub; Steamworks.NET's enum also has the none and
    /// force-update methods.
    /// </summary>
    public enum ELeaderboardUploadScoreMethod
    {
        k_ELeaderboardUploadScoreMethodKeepBest = 1
    }

    /// <summary>
    /// This stub's entry lacks the details count and the UGC handle that Steamworks.NET's entry
    /// also carries.
    /// </summary>
    public struct LeaderboardEntry_t
    {
        public CSteamID m_steamIDUser;
        public int m_nGlobalRank;
        public int m_nScore;
    }

    public struct UserStatsReceived_t
    {
        public const int k_iCallback = 9101;
        public ulong m_nGameID;
        public EResult m_eResult;
        public CSteamID m_steamIDUser;
    }

    public struct UserStatsStored_t
    {
        public const int k_iCallback = 9102;
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserAchievementStored_t
    {
        public const int k_iCallback = 9103;
        public ulong m_nGameID;
        public bool m_bGroupAchievement;
        public string m_rgchAchievementName;
        public uint m_nCurProgress;
        public uint m_nMaxProgress;
    }

    public struct LeaderboardFindResult_t
    {
        public const int k_iCallback = 9104;
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public byte m_bLeaderboardFound;
    }

    public struct LeaderboardScoresDownloaded_t
    {
        public const int k_iCallback = 9105;
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
        public int m_cEntryCount;
    }

    public struct LeaderboardScoreUploaded_t
    {
        public const int k_iCallback = 9106;
        public byte m_bSuccess;
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public int m_nScore;
        public byte m_bScoreChanged;
        public int m_nGlobalRankNew;
        public int m_nGlobalRankPrevious;
    }
}
