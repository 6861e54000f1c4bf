using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace PRIBEVAN.Dialogues
{
    /// <summary>
    /// How often each dialogue node ("file@node") has been visited, kept in the player prefs.
    /// </summary>
    public static class DialogueStatistics
    {
        private const string PlayerPref = "DialogueStatistics";

        private static Dictionary<string, int> _visits;

        private static Dictionary<string, int> Visits => _visits ?? (_visits = JsonConvert.DeserializeObject<Dictionary<string, int>>(PlayerPrefs.GetString(PlayerPref, "{}")));

        public static void Visit(string node)
        {
            Visits.TryGetValue(node, out var visits);
            Visits[node] = visits + 1;
            Save();
        }

        public static void Clear()
        {
            Visits.Clear();
        }

        /// <summary>
        /// Starts a new list with no visits and saves it.
        /// </summary>
        public static void CreateAndSaveDefault()
        {
            _visits = new Dictionary<string, int>();
            Save();
        }

        private static void Save()
        {
            PlayerPrefs.SetString(PlayerPref, JsonConvert.SerializeObject(Visits));
            PlayerPrefs.Save();
        }
    }
}
