using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using PRIBEVAN;
using UnityEngine;

namespace Partner
{
    /// <summary>
    /// A save: the dataset definitions of the saved rule collections, by collection name, and the
    /// data model version it was written with (0 for saves from before versions were kept).
    /// </summary>
    public abstract class SaveFile
    {
        [JsonProperty]
        public Dictionary<string, RuleDatasetDefinition> Rules { get; protected set; }

        [JsonProperty]
        public int DataModelVersion { get; set; }

        /// <summary>
        /// Writes the game's state, the rule data into the subdirectory of the data folder.
        /// </summary>
        public abstract bool Save(string saveName, string subdirectory = null);

        /// <summary>
        /// Starts loading the saved game on the behaviour; callback runs once it is loaded.
        /// </summary>
        public abstract bool Load(MonoBehaviour behaviour, Action callback);
    }
}
