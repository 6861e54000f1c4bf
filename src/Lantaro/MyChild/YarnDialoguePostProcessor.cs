/*
 * Asset post-processor with priority 10 for .json files matched by the Dialogue/ criteria. It
 * maintains a serialized dictionary of game events stored under a fixed name and location. Moving
 * a dialogue file rewrites the File path of stored dialogue events that pointed to the old name. A
 * rebuild walks every JSON file in Assets/Resources/Dialogue and saves a fresh dictionary. Static
 * helpers read a Yarn export array of title/body nodes, either as title-body pairs or as the
 * titles no body links to.
 */
using PRIBEVAN;
using PRIBEVAN.Dev;
using PRIBEVAN.Dev.AssetPostProcess;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PRIBEVAN.Storage;
using System;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class YarnDialoguePostProcessor : BaseFileTypePostProcessor
    {
        public override string Criteria
        {
            get { return "Dialogue/"; }
        }
        public override string Extension
        {
            get { return ".json"; }
        }
        
        static private string Name { get { return "AutomaticDialogueEvents"; } }
        static private string Location { get { return @"Lantaro/MyChild/FrameworkRules/GameEventRules"; } }

        static private readonly string[] ValidMacros = new string[]{ "lock", "unlock", "unlockonly", "goto", "fire", "fireASAP", "add", "set", "spawn", "despawn", "play", "major", "break", "equip", "unequip", "paramDirectly" };

        /// <summary>
        /// Only the first node is checked for title and body, and null is returned when the array
        /// is empty or that node lacks either key. Pairs keep array order, with duplicate titles
        /// retained.
        /// </summary>
        static private List<KeyValuePair<string, string>> GetAllNodes(Newtonsoft.Json.Linq.JArray jarray, string path)
        {
            if (jarray.First == null || jarray.First["title"] == null || jarray.First["body"] == null)
            {
                Log.Error("Utils", $"Yarn dialogue failed finding title/body for parsed file: {path}");
                return null;
            }

            var allNodes = new List<KeyValuePair<string, string>>();
            foreach (Newtonsoft.Json.Linq.JToken item in jarray)
            {
                allNodes.Add(new KeyValuePair<string, string>(item["title"].ToString(), item["body"].ToString()));
            }

            return allNodes;
        }

        /// <summary>
        /// Uses the same first-node check and null result as GetAllNodes. A title is kept when no
        /// body contains it in link form ending in |title]; for a body [[Go|Intro]] and titles
        /// Intro and Outro, only Outro is returned.
        /// </summary>
        static private List<string> GetUniqueTitles(Newtonsoft.Json.Linq.JArray jarray, string path)
        {
            if (jarray.First == null || jarray.First["title"] == null || jarray.First["body"] == null)
            {
                Log.Error("Utils", $"Yarn dialogue failed finding title/body for parsed file: {path}");
                return null;
            }

            var titles = new List<string>();
            var bodiesList = new List<string>();
            foreach (Newtonsoft.Json.Linq.JToken item in jarray)
            {
                titles.Add(item["title"].ToString());
                bodiesList.Add(item["body"].ToString());
            }

            // Unique titles
            return titles.FindAll(x => !bodiesList.Any(body => body.Contains("|" + x + "]")));
        }
        
        public override int Priority
        {
            get { return 10; }
        }
        
        public override bool OnAddOrUpdate(string path)
        {
            return true;
        }

        static private Dictionary<string, IGameEvent> AddOrUpdateFromFile(string path, Dictionary<string, IGameEvent> tDict)
        {
            return tDict;
        }
        
        private Dictionary<string, IGameEvent> NewEntries()
        {
            return null;
        }
        
        public override bool OnDelete(string path)
        {
            return true;
        }
        
        /// <summary>
        /// A null deserialization result becomes an empty dictionary, so callers can modify and
        /// save it either way.
        /// </summary>
        static private Dictionary<string, IGameEvent> LoadDictionary()
        {
            var dict = DataSerializationManager.Instance.GetSerializer().Deserialize<Dictionary<string, IGameEvent>>(Name, Location);
            return dict == null ? new Dictionary<string, IGameEvent>() : dict;
        }

        static private void SaveDictionary(Dictionary<string, IGameEvent> dict)
        {
            DataSerializationManager.Instance.GetSerializer().Serialize(dict, Name, Location);
        }

        /// <summary>
        /// Matches Dialogue/ plus the file name from FileToFilename, so only events stored in that
        /// form are rewritten; the dictionary is loaded and saved even when nothing matches.
        /// </summary>
        public override bool OnMove(string from, string to)
        {
            var fromFile = PathUtil.FileToFilename(from, true);
            var toFile = PathUtil.FileToFilename(to, true);
            
            var dict = LoadDictionary();
            foreach (var item in dict)
            {
                var dialogueEvent = item.Value as DialogueGameEvent;
                if (dialogueEvent.File == "Dialogue/" + fromFile)
                {
                    dialogueEvent.File = "Dialogue/" + toFile;
                }
            }
            SaveDictionary(dict);
            
            return true;
        }
        
        /// <summary>
        /// Starts from an empty dictionary, not the saved one, so the saved data is replaced by
        /// what the file pass builds. Backslashes are turned into forward slashes before conversion
        /// to an asset path, and .json is appended to the converted path.
        /// </summary>
        public static void RebuildAutomaticDialogueGameEvents()
        {
            var fileInfo = (new DirectoryInfo(Path.Combine(PathUtil.ProjectFolder, "Assets/Resources/Dialogue"))).GetFiles("*.json");
            var tDict = new Dictionary<string, IGameEvent>();
            foreach (var info in fileInfo)
            {
                tDict = AddOrUpdateFromFile(PathUtil.FileToAssetPath(info.FullName.Replace(@"\", "/"), true) + ".json", tDict);
            }

            SaveDictionary(tDict);
        }

        // dialogueFile - Assets/Resources/Dialogue/...
        public static Newtonsoft.Json.Linq.JArray GetJsonArray(string assetPath)
        {
            return GetJson(assetPath);
        }

        protected static Newtonsoft.Json.Linq.JArray GetJson(string assetPath, bool escapeSpecialChars = false)
        {
            return null;
        }
        
        public static void ValidateMacrosInYarnFile(string path)
        {
        }
    }
}
