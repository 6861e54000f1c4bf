using System;

namespace Model
{
    /// <summary>
    /// Marks a type as part of the game's saved data model, with the version it was written at
    /// and the other model types it holds.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Struct)]
    public class DataModelAttribute : Attribute
    {
        public DataModelAttribute(params Type[] dependencies)
            : this(0, DataModelMode.Auto, string.Empty, dependencies)
        {
        }

        public DataModelAttribute(int version, DataModelMode mode, string path = "", params Type[] dependencies)
        {
            Version = version;
            Mode = mode;
            Path = path;
            Dependencies = dependencies;
        }

        public int Version { get; }
        public DataModelMode Mode { get; }
        public string Path { get; }
        public Type[] Dependencies { get; }
    }
}
