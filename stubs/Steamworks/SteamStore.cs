// Stand-in for the Steam client's own records: users, stats, achievements and leaderboards, kept in a file beside the PlayerPrefs file.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using UnityEngine;

namespace Steamworks
{
    internal class SteamUserRecord
    {
        public string Name { get; set; }
        public Dictionary<string, int> IntStats { get; set; } = new Dictionary<string, int>();
        public Dictionary<string, float> FloatStats { get; set; } = new Dictionary<string, float>();
        public List<string> Achievements { get; set; } = new List<string>();

        public SteamUserRecord Copy()
        {
            SteamUserRecord copy = new SteamUserRecord();
            copy.Name = Name;
            copy.IntStats = new Dictionary<string, int>(IntStats);
            copy.FloatStats = new Dictionary<string, float>(FloatStats);
            copy.Achievements = new List<string>(Achievements);
            return copy;
        }
    }

    internal class SteamBoardEntry
    {
        public ulong User { get; set; }
        public int Score { get; set; }
        public long Upload { get; set; }
    }

    internal class SteamStoreData
    {
        public Dictionary<ulong, SteamUserRecord> Users { get; set; } = new Dictionary<ulong, SteamUserRecord>();
        public Dictionary<string, List<SteamBoardEntry>> Leaderboards { get; set; } = new Dictionary<string, List<SteamBoardEntry>>();
        public long Uploads { get; set; }
    }

    internal static class SteamStore
    {
        internal static SteamStoreData Data;
        internal static CSteamID User;
        /// <summary>The local user's stats and achievements as set, before StoreStats keeps them.</summary>
        internal static SteamUserRecord Current;
        internal static List<string> UnlockedSinceStore = new List<string>();

        private static string path;

        internal static void Open(string persona)
        {
            // Without a PlayerPrefs file each start begins empty, as the prefs do.
            path = PlayerPrefs.FilePath == null ? null : PlayerPrefs.FilePath + ".steam";
            Data = path != null && File.Exists(path) ? JsonSerializer.Deserialize<SteamStoreData>(File.ReadAllText(path)) : new SteamStoreData();

            User = new CSteamID(IdOf(persona));
            SteamUserRecord record;
            if (!Data.Users.TryGetValue(User.value, out record))
            {
                record = new SteamUserRecord();
                Data.Users[User.value] = record;
            }
            record.Name = persona;
            Current = record.Copy();
            UnlockedSinceStore.Clear();
        }

        /// <summary>Keeps the local user's current stats and writes the file.</summary>
        internal static void KeepStats()
        {
            Data.Users[User.value] = Current.Copy();
            Write();
        }

        internal static void Write()
        {
            if (path != null)
            {
                File.WriteAllText(path, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true }));
            }
        }

        /// <summary>The board's entries, best first; ties go to the earlier upload.</summary>
        internal static List<SteamBoardEntry> Ranked(string board, bool friendsOnly)
        {
            List<SteamBoardEntry> list = new List<SteamBoardEntry>();
            foreach (SteamBoardEntry entry in Data.Leaderboards[board])
            {
                // Every user in the store shares this machine, so each is a friend of the others.
                if (!friendsOnly || Data.Users.ContainsKey(entry.User))
                {
                    list.Add(entry);
                }
            }
            list.Sort((a, b) => a.Score != b.Score ? b.Score.CompareTo(a.Score) : a.Upload.CompareTo(b.Upload));
            return list;
        }

        internal static int RankOf(string board, ulong user)
        {
            List<SteamBoardEntry> ranked = Ranked(board, false);
            for (int i = 0; i < ranked.Count; i++)
            {
                if (ranked[i].User == user)
                {
                    return i + 1;
                }
            }
            return 0;
        }

        /// <summary>A stable id from the persona name (FNV-1a), never 0.</summary>
        private static ulong IdOf(string persona)
        {
            ulong hash = 14695981039346656037UL;
            foreach (byte b in Encoding.UTF8.GetBytes(persona ?? ""))
            {
                hash = (hash ^ b) * 1099511628211UL;
            }
            return hash == 0 ? 1 : hash;
        }
    }
}
