using System;
using System.IO;
using UnityEngine;

namespace Partner
{
    /// <summary>
    /// The saves on disk: each is a text file named by its id in the Saves folder of the data
    /// folder, beside a folder of the same id holding its rule data.
    /// </summary>
    public static class SaveManifest
    {
        public const string SaveFolder = "Saves";

        public static string GetDataFolder(string name, SaveEntryType type)
        {
            return Path.Combine(SaveFolder, SaveEntry.CreateID(name, type));
        }

        public static bool HasSave(string name, SaveEntryType type)
        {
            return File.Exists(GetFilePath(name, type));
        }

        public static bool LoadSave(string name, SaveEntryType type, out string data)
        {
            data = HasSave(name, type) ? File.ReadAllText(GetFilePath(name, type)) : null;
            return data != null;
        }

        /// <summary>
        /// Stores the save's text; an existing save of the name is replaced only with overwrite.
        /// </summary>
        public static bool AddSave(string name, SaveEntryType type, string data, bool overwrite)
        {
            string path = GetFilePath(name, type);
            if (!overwrite && File.Exists(path))
            {
                return false;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, data);
            return true;
        }

        /// <summary>
        /// Removes the save, and with deleteData its rule data too.
        /// </summary>
        public static void DeleteSave(string name, SaveEntryType type, bool deleteData)
        {
            File.Delete(GetFilePath(name, type));
            string dataFolder = Path.Combine(Application.persistentDataPath, GetDataFolder(name, type));
            if (deleteData && Directory.Exists(dataFolder))
            {
                Directory.Delete(dataFolder, true);
            }
        }

        /// <summary>
        /// Removes every autosave, e.g. once the game is completed.
        /// </summary>
        public static void PruneAutoSaves()
        {
            string folder = Path.Combine(Application.persistentDataPath, SaveFolder);
            if (!Directory.Exists(folder))
            {
                return;
            }
            string prefix = SaveEntry.CreateID(string.Empty, SaveEntryType.Autosave);
            foreach (string file in Directory.GetFiles(folder, prefix + "*.json"))
            {
                DeleteSave(Path.GetFileNameWithoutExtension(file).Substring(prefix.Length), SaveEntryType.Autosave, true);
            }
        }

        private static string GetFilePath(string name, SaveEntryType type)
        {
            return Path.Combine(Application.persistentDataPath, GetDataFolder(name, type) + ".json");
        }
    }
}
