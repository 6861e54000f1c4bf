// Stands in for the Steamworks user stats API (the platform's stats and achievements), kept in steamstats.json in the data folder.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace Steamworks
{
    public static class SteamUserStats
    {
        sealed class Store
        {
            public Dictionary<string, int> Stats = new();
            public HashSet<string> Achieved = new();
        }

        static Store _store;

        static string StoreFile => Path.Combine(Application.persistentDataPath, "steamstats.json");

        /// <summary>Every SetAchievement call in order, for tests to read what was unlocked.</summary>
        public static readonly List<string> AchievementsSet = new List<string>();

        /// <summary>The values of the data folder, read at the first call of a start.</summary>
        static Store Data => _store ??= File.Exists(StoreFile) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(StoreFile)) ?? new Store() : new Store();

        public static bool GetStat(string pchName, out int pData)
        {
            Data.Stats.TryGetValue(pchName, out pData);
            return true;
        }

        public static bool SetStat(string pchName, int nData)
        {
            Data.Stats[pchName] = nData;
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = Data.Achieved.Contains(pchName);
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            AchievementsSet.Add(pchName);
            Data.Achieved.Add(pchName);
            return true;
        }

        /// <summary>Writes the values to the data folder, where the next start finds them.</summary>
        public static bool StoreStats()
        {
            File.WriteAllText(StoreFile, JsonConvert.SerializeObject(Data));
            return true;
        }

        public static bool ResetAllStats(bool bAchievementsToo)
        {
            Data.Stats.Clear();
            if (bAchievementsToo)
            {
                Data.Achieved.Clear();
                AchievementsSet.Clear();
            }
            return StoreStats();
        }

        /// <summary>A new start: the values are read again from the data folder.</summary>
        internal static void Reset() => _store = null;
    }
}
