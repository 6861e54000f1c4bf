using System.IO;
using UnityEngine;

namespace PRIBEVAN.Storage
{
    /// <summary>
    /// Keeps a named data set as JSON in a location (a folder path) under the persistent data
    /// folder.
    /// </summary>
    public class DataSerializer
    {
        /// <summary>
        /// The data set, or the type's default when there is none.
        /// </summary>
        public T Deserialize<T>(string name, string location)
        {
            string path = GetPath(name, location);
            return File.Exists(path) ? StorageSerializer.Deserialize<T>(File.ReadAllText(path)) : default(T);
        }

        public void Serialize<T>(T data, string name, string location)
        {
            string path = GetPath(name, location);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, StorageSerializer.Serialize(data));
        }

        static string GetPath(string name, string location)
        {
            return Path.Combine(Application.persistentDataPath, location, name + ".json");
        }
    }
}
