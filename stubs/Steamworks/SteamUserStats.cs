// Stands in for the Steamworks user stats API (the platform's stats and achievements), kept in memory.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUserStats
    {
        private static readonly Dictionary<string, int> Stats = new Dictionary<string, int>();
        private static readonly HashSet<string> Achieved = new HashSet<string>();

        /// <summary>Every SetAchievement call in order, for tests to read what was unlocked.</summary>
        public static readonly List<string> AchievementsSet = new List<string>();

        public static bool GetStat(string pchName, out int pData)
        {
            Stats.TryGetValue(pchName, out pData);
            return true;
        }

        public static bool SetStat(string pchName, int nData)
        {
            Stats[pchName] = nData;
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = Achieved.Contains(pchName);
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            AchievementsSet.Add(pchName);
            Achieved.Add(pchName);
            return true;
        }

        /// <summary>Nothing to send: the values stay in memory.</summary>
        public static bool StoreStats()
        {
            return true;
        }

        public static bool ResetAllStats(bool bAchievementsToo)
        {
            Stats.Clear();
            if (bAchievementsToo)
            {
                Achieved.Clear();
                AchievementsSet.Clear();
            }
            return true;
        }
    }
}
