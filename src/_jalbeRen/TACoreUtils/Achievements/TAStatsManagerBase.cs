using System;
using System.Collections.Generic;
using System.Linq;
using _jalbeRen.TACoreUtils.Core;
using Steamworks;

namespace _jalbeRen.TACoreUtils.Achievements
{
    /// <summary>
    /// Keeps the achievement stats and sends them to the platform. A stat that reaches its target
    /// unlocks its achievement there, once.
    /// </summary>
    public class TAStatsManagerBase : PersistentSingleton<TAStatsManagerBase>
    {
        /// <summary>
        /// Stats needing more than one step; every other stat unlocks at 1. Stat 12 counts the doll
        /// and the wooden boat.
        /// </summary>
        private static readonly Dictionary<Achievements, uint> Targets = new Dictionary<Achievements, uint>
        {
            { Achievements.TAACH_12, 2 }
        };

        private readonly Dictionary<Achievements, uint> _stats = new Dictionary<Achievements, uint>();

        /// <summary>
        /// Takes over the progress the platform already holds.
        /// </summary>
        public void OnInitialize()
        {
            foreach (Achievements achievement in Enum.GetValues(typeof(Achievements)))
            {
                if (SteamUserStats.GetStat(achievement.ToString(), out int value))
                {
                    _stats[achievement] = (uint)value;
                }
            }
        }

        public void UpdateStat(Achievements achievement, uint value = 1)
        {
            SetStat(achievement, GetStat(achievement) + value);
        }

        public void SetStat(Achievements achievement, uint value)
        {
            _stats[achievement] = value;
            string name = achievement.ToString();
            SteamUserStats.SetStat(name, (int)value);
            if (value >= GetTarget(achievement) && SteamUserStats.GetAchievement(name, out bool achieved) && !achieved)
            {
                SteamUserStats.SetAchievement(name);
            }
            SteamUserStats.StoreStats();
        }

        /// <summary>
        /// One line a stat: its name and progress towards its target.
        /// </summary>
        public string GetStatsProgress()
        {
            return string.Join("\n", Enum.GetValues(typeof(Achievements)).Cast<Achievements>()
                .Select(a => $"{a}: {Math.Min(GetStat(a), GetTarget(a))}/{GetTarget(a)}"));
        }

        private uint GetStat(Achievements achievement)
        {
            return _stats.TryGetValue(achievement, out uint value) ? value : 0;
        }

        private static uint GetTarget(Achievements achievement)
        {
            return Targets.TryGetValue(achievement, out uint target) ? target : 1;
        }
    }
}
