using System;
using PRIBEVAN;
using UnityEngine;

namespace Partner
{
    /// <summary>
    /// Saves the game as a save file of type T and loads it back.
    /// </summary>
    public static class SaveManager
    {
        /// <summary>
        /// Reads the save and starts loading it on the owner; onLoaded runs once it is loaded.
        /// </summary>
        public static bool TryLoad<T>(string name, SaveEntryType type, MonoBehaviour owner, out T saveFile, Action onLoaded) where T : SaveFile
        {
            saveFile = null;
            if (!SaveManifest.LoadSave(name, type, out string data))
            {
                Log.Error("Save", "No save " + SaveEntry.CreateID(name, type));
                return false;
            }
            try
            {
                saveFile = SaveUtil.Deserialize<T>(data);
            }
            catch (Exception e)
            {
                Log.Error("Save", "Can't read save " + SaveEntry.CreateID(name, type) + ": " + e.Message);
                return false;
            }
            return saveFile != null && saveFile.Load(owner, onLoaded);
        }

        /// <summary>
        /// Writes a new save of the running game under the name, replacing any earlier one.
        /// </summary>
        public static bool TrySave<T>(string name, SaveEntryType type) where T : SaveFile, new()
        {
            var saveFile = new T { DataModelVersion = Game.DataModelVersion };
            if (!saveFile.Save(name, SaveManifest.GetDataFolder(name, type)))
            {
                return false;
            }
            return SaveManifest.AddSave(name, type, SaveUtil.Serialize(saveFile), true);
        }
    }
}
