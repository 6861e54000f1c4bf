using System;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace PRIBEVAN.Storage
{
    /// <summary>
    /// Where one part of a dataset is kept: each entry is a JSON text named by its key, found
    /// under Subdirectory/Collection in Resources or in the persistent data folder.
    /// </summary>
    public class StorageDefinition
    {
        [JsonProperty] public StorageLocationType Location { get; set; }
        [JsonProperty] public string Subdirectory { get; set; }

        /// <summary>
        /// The entry's text, or null when it is not there.
        /// </summary>
        public string Read(string collection, string key)
        {
            switch (Location)
            {
                case StorageLocationType.Resources:
                    TextAsset asset = Resources.Load<TextAsset>(GetPath(collection, key).Replace('\\', '/'));
                    return asset == null ? null : asset.text;
                case StorageLocationType.PersistentData:
                    string path = GetFilePath(collection, key);
                    return File.Exists(path) ? File.ReadAllText(path) : null;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Writes the entry; data shipped in Resources cannot be written, and a location of None
        /// stores nothing.
        /// </summary>
        public bool Write(string collection, string key, string text)
        {
            switch (Location)
            {
                case StorageLocationType.None:
                    return true;
                case StorageLocationType.PersistentData:
                    try
                    {
                        string path = GetFilePath(collection, key);
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        File.WriteAllText(path, text);
                        return true;
                    }
                    catch (Exception e)
                    {
                        Log.Error("Storage", "Could not write " + key + ": " + e.Message);
                        return false;
                    }
                default:
                    Log.Error("Storage", "Can't write " + key + " to " + Location);
                    return false;
            }
        }

        string GetPath(string collection, string key)
        {
            return Path.Combine(Subdirectory ?? string.Empty, collection, key);
        }

        string GetFilePath(string collection, string key)
        {
            return Path.Combine(Application.persistentDataPath, GetPath(collection, key) + ".json");
        }
    }
}
