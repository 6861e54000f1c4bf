using System.IO;

namespace PRIBEVAN.Dev
{
    /// <summary>
    /// Paths of the project's files as the asset hooks name them: the project folder holds
    /// "Assets", and an asset path starts at "Assets/".
    /// </summary>
    public static class PathUtil
    {
        public static string ProjectFolder => Directory.GetCurrentDirectory();

        public static string FileToFilename(string path, bool withoutExtension)
        {
            return withoutExtension ? Path.GetFileNameWithoutExtension(path) : Path.GetFileName(path);
        }

        public static string FileToAssetPath(string path, bool withoutExtension)
        {
            int start = path.IndexOf("Assets/");
            string assetPath = start < 0 ? path : path.Substring(start);
            return withoutExtension ? Path.ChangeExtension(assetPath, null) : assetPath;
        }
    }
}
