using System.Collections.Generic;
using Newtonsoft.Json;
using PRIBEVAN.Storage;

namespace PRIBEVAN
{
    /// <summary>
    /// Describes the dataset of one rule collection: its name and where its rule types are
    /// stored; a rule type listed in Definitions is stored there instead. Saves keep one of these
    /// per collection.
    /// </summary>
    public class RuleDatasetDefinition : StorageDefinition
    {
        [JsonProperty] public string Name { get; set; }
        [JsonProperty] public Dictionary<string, StorageDefinition> Definitions { get; set; }

        [JsonIgnore]
        public bool HasDefinitions
        {
            get { return Definitions != null && Definitions.Count > 0; }
        }

        public string Read(string key)
        {
            return GetDefinition(key).Read(Name, key);
        }

        public bool Write(string key, string text)
        {
            return GetDefinition(key).Write(Name, key, text);
        }

        StorageDefinition GetDefinition(string key)
        {
            StorageDefinition definition;
            return HasDefinitions && Definitions.TryGetValue(key, out definition) ? definition : this;
        }
    }
}
