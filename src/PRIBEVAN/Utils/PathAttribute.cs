using UnityEngine;

namespace PRIBEVAN.Utils
{
    /// <summary>
    /// Marks a string field as the path of a file with the extension under the folder, written the
    /// way the path type says.
    /// </summary>
    public class PathAttribute : PropertyAttribute
    {
        public PathAttribute(string folder, string extension, PathType pathType)
        {
            Folder = folder;
            Extension = extension;
            PathType = pathType;
        }

        public string Folder { get; }
        public string Extension { get; }
        public PathType PathType { get; }
    }
}
