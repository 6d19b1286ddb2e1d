// Stand-in for the Steamworks.NET API: SteamUser, SteamFriends and SteamUserStats for the one local user.
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public static class SteamUser
    {
        public static CSteamID GetSteamID()
        {
            return SteamAPI.IsRunning ? SteamStore.User : CSteamID.Nil;
        }
    }

    public static class SteamFriends
    {
        public static string GetPersonaName()
        {
            return SteamAPI.IsRunning ? SteamStore.Current.Name : "";
        }

        public static string GetFriendPersonaName(CSteamID steamIDFriend)
        {
            SteamUserRecord record;
            if (SteamAPI.IsRunning && SteamStore.Data.Users.TryGetValue(steamIDFriend.value, out record))
            {
                return record.Name;
            }
            return "";
        }
    }

    public static class SteamUserStats
    {
        private static List<string> boards = new List<string>();
        private static Dictionary<ulong, List<LeaderboardEntry_t>> downloads = new Dictionary<ulong, List<LeaderboardEntry_t>>();

        public static bool RequestCurrentStats()
        {
            if (!SteamAPI.IsRunning)
            {
                return false;
            }
            UserStatsReceived_t received = new UserStatsReceived_t();
            received.m_eResult = EResult.k_EResultOK;
            received.m_steamIDUser = SteamStore.User;
            SteamAPI.PostCallback(received);
            return true;
        }

        /// <summary>A stat never set reads as 0, as the stats are loaded.</summary>
        public static bool GetStat(string pchName, out int pData)
        {
            // Any name succeeds here, and no finished RequestCurrentStats is needed first; Steam
            // gives false for a stat the app does not define, or before the user's stats have
            // arrived.
            pData = 0;
            if (!SteamAPI.IsRunning)
            {
                return false;
            }
            SteamStore.Current.IntStats.TryGetValue(pchName, out pData);
            return true;
        }

        public static bool GetStat(string pchName, out float pData)
        {
            pData = 0;
            if (!SteamAPI.IsRunning)
            {
                return false;
            }
            SteamStore.Current.FloatStats.TryGetValue(pchName, out pData);
            return true;
        }

        /// <summary>
        /// Any name is stored here; Steam gives false for a stat the app does not define or one of
        /// the other type.
        /// </summary>
        public static bool SetStat(string pchName, int nData)
        {
            if (!SteamAPI.IsRunning)
            {
                return false;
            }
            SteamStore.Current.IntStats[pchName] = nData;
            return true;
        }

        public static bool SetStat(string pchName, float fData)
        {
            if (!SteamAPI.IsRunning)
            {
                return false;
            }
            SteamStore.Current.FloatStats[pchName] = fData;
            return true;
        }

        public static bool StoreStats()
        {
            if (!SteamAPI.IsRunning)
            {
                return false;
            }
            SteamStore.KeepStats();
            UserStatsStored_t stored = new UserStatsStored_t();
            stored.m_eResult = EResult.k_EResultOK;
            SteamAPI.PostCallback(stored);
            foreach (string name in SteamStore.UnlockedSinceStore)
            {
                UserAchievementStored_t achievement = new UserAchievementStored_t();
                achievement.m_rgchAchievementName = name;
                SteamAPI.PostCallback(achievement);
                Engine.Print("steam: achievement unlocked " + name);
            }
            SteamStore.UnlockedSinceStore.Clear();
            Engine.Print("steam: stats stored");
            return true;
        }

        public static bool ResetAllStats(bool bAchievementsToo)
        {
            if (!SteamAPI.IsRunning)
            {
                return false;
            }
            SteamStore.Current.IntStats.Clear();
            SteamStore.Current.FloatStats.Clear();
            if (bAchievementsToo)
            {
                SteamStore.Current.Achievements.Clear();
                SteamStore.UnlockedSinceStore.Clear();
            }
            SteamStore.KeepStats();
            Engine.Print(bAchievementsToo ? "steam: stats and achievements reset" : "steam: stats reset");
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = SteamAPI.IsRunning && SteamStore.Current.Achievements.Contains(pchName);
            return SteamAPI.IsRunning;
        }

        /// <summary>
        /// Any name is unlocked here; Steam gives false for an achievement the app does not define.
        /// </summary>
        public static bool SetAchievement(string pchName)
        {
            if (!SteamAPI.IsRunning)
            {
                return false;
            }
            if (!SteamStore.Current.Achievements.Contains(pchName))
            {
                SteamStore.Current.Achievements.Add(pchName);
                SteamStore.UnlockedSinceStore.Add(pchName);
            }
            return true;
        }

        public static bool ClearAchievement(string pchName)
        {
            if (!SteamAPI.IsRunning)
            {
                return false;
            }
            SteamStore.Current.Achievements.Remove(pchName);
            SteamStore.UnlockedSinceStore.Remove(pchName);
            return true;
        }

        /// <summary>Any name is found; a board is created on first use.</summary>
        public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
        {
            if (!SteamAPI.IsRunning)
            {
                return new SteamAPICall_t();
            }
            if (!SteamStore.Data.Leaderboards.ContainsKey(pchLeaderboardName))
            {
                SteamStore.Data.Leaderboards[pchLeaderboardName] = new List<SteamBoardEntry>();
            }
            if (!boards.Contains(pchLeaderboardName))
            {
                boards.Add(pchLeaderboardName);
            }
            LeaderboardFindResult_t result = new LeaderboardFindResult_t();
            result.m_hSteamLeaderboard = new SteamLeaderboard_t((ulong)(boards.IndexOf(pchLeaderboardName) + 1));
            result.m_bLeaderboardFound = 1;
            return SteamAPI.PostCallResult(result);
        }

        /// <summary>Ranks are 1-based and inclusive; around the user they are relative to the user's rank.</summary>
        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
        {
            string board = BoardName(hSteamLeaderboard);
            if (board == null)
            {
                return new SteamAPICall_t();
            }
            // The friends request is cut to nRangeStart..nRangeEnd below as well, whereas Steam
            // ignores the range for it and returns every friend on the board.
            List<SteamBoardEntry> ranked = SteamStore.Ranked(board, eLeaderboardDataRequest == ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends);
            int first = nRangeStart;
            int last = nRangeEnd;
            if (eLeaderboardDataRequest == ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser)
            {
                int rank = SteamStore.RankOf(board, SteamStore.User.value);
                if (rank == 0)
                {
                    first = 1;
                    last = nRangeEnd - nRangeStart + 1;
                }
                else
                {
                    first = rank + nRangeStart;
                    last = rank + nRangeEnd;
                }
            }
            List<LeaderboardEntry_t> entries = new List<LeaderboardEntry_t>();
            for (int rank = first < 1 ? 1 : first; rank <= last && rank <= ranked.Count; rank++)
            {
                LeaderboardEntry_t entry = new LeaderboardEntry_t();
                entry.m_steamIDUser = new CSteamID(ranked[rank - 1].User);
                entry.m_nGlobalRank = rank;
                entry.m_nScore = ranked[rank - 1].Score;
                entries.Add(entry);
            }
            ulong handle = (ulong)downloads.Count + 1;
            downloads[handle] = entries;

            LeaderboardScoresDownloaded_t result = new LeaderboardScoresDownloaded_t();
            result.m_hSteamLeaderboard = hSteamLeaderboard;
            result.m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t(handle);
            result.m_cEntryCount = entries.Count;
            return SteamAPI.PostCallResult(result);
        }

        /// <summary>An index past the download gives false and an entry whose user prints "0".</summary>
        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
        {
            // pDetails and cDetailsMax are ignored, so no details are written, unlike Steam, which
            // fills up to cDetailsMax details kept with the score.
            pLeaderboardEntry = new LeaderboardEntry_t();
            List<LeaderboardEntry_t> entries;
            if (!SteamAPI.IsRunning || !downloads.TryGetValue(hSteamLeaderboardEntries.value, out entries) || index < 0 || index >= entries.Count)
            {
                return false;
            }
            pLeaderboardEntry = entries[index];
            return true;
        }

        /// <summary>Keeps the better of the stored and the uploaded score.</summary>
        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            // eLeaderboardUploadScoreMethod and the score details are ignored, so the better score
            // is kept even for Steam's force-update method, which replaces the stored score with a
            // lower one.
            string board = BoardName(hSteamLeaderboard);
            if (board == null)
            {
                return new SteamAPICall_t();
            }
            ulong user = SteamStore.User.value;
            int previousRank = SteamStore.RankOf(board, user);
            SteamBoardEntry mine = null;
            foreach (SteamBoardEntry entry in SteamStore.Data.Leaderboards[board])
            {
                if (entry.User == user)
                {
                    mine = entry;
                }
            }
            bool changed = mine == null || nScore > mine.Score;
            if (mine == null)
            {
                mine = new SteamBoardEntry();
                mine.User = user;
                SteamStore.Data.Leaderboards[board].Add(mine);
            }
            if (changed)
            {
                mine.Score = nScore;
                mine.Upload = ++SteamStore.Data.Uploads;
            }
            SteamStore.Write();

            LeaderboardScoreUploaded_t result = new LeaderboardScoreUploaded_t();
            result.m_bSuccess = 1;
            result.m_hSteamLeaderboard = hSteamLeaderboard;
            result.m_nScore = nScore;
            result.m_bScoreChanged = (byte)(changed ? 1 : 0);
            result.m_nGlobalRankNew = SteamStore.RankOf(board, user);
            result.m_nGlobalRankPrevious = previousRank;
            if (changed)
            {
                Engine.Print("steam: " + board + ": best score " + nScore + ", rank " + result.m_nGlobalRankNew);
            }
            return SteamAPI.PostCallResult(result);
        }

        private static string BoardName(SteamLeaderboard_t hSteamLeaderboard)
        {
            int index = (int)hSteamLeaderboard.value - 1;
            if (!SteamAPI.IsRunning || index < 0 || index >= boards.Count || !SteamStore.Data.Leaderboards.ContainsKey(boards[index]))
            {
                return null;
            }
            return boards[index];
        }
    }
}
