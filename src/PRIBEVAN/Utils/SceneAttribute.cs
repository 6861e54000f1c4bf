using UnityEngine;

namespace PRIBEVAN.Utils
{
    /// <summary>
    /// Marks a string field as a scene name, e.g. "Locations/Kitchen" for
    /// "Assets/Scenes/Locations/Kitchen.unity".
    /// </summary>
    public class SceneAttribute : PropertyAttribute
    {
        public const string ScenesFolder = "Assets/Scenes/";
        public const string SceneExtension = ".unity";

        public static string GetAssetPathWithExtension(string sceneName)
        {
            return ScenesFolder + sceneName + SceneExtension;
        }
    }
}
