/*
 * Turns project paths that contain a "/Resources/" folder into the relative paths Resources.Load
 * expects, and loads assets through them. ConvertToResourcesPath keeps the text after the first
 * "/Resources/" and by default drops the extension. Load chains the two steps and returns null on
 * empty input or when conversion yields nothing. The nested Attribute stores an asset type and a
 * resources-only flag for a field, with its path type fixed to Project by the constructor.
 */
using System;
using System.IO;
using PRIBEVAN;
using UnityEngine;

/// <summary>
///     Utility methods for converting project asset paths to resources paths and loading them.
/// </summary>
public class AssetPath
{
    public enum Types
    {
        Project,
        Resources
    }

    private const string RESOURCES_FOLDER_NAME = "/Resources/";
    private const string ASSETS_FOLDER_NAME = "Assets/";
    public static string ConvertToResourcesPath(string projectPath, bool includeExtension = false)
    {
        if (string.IsNullOrEmpty(projectPath)) return string.Empty;

        var index = projectPath.IndexOf(RESOURCES_FOLDER_NAME);
        // A path with no "/Resources/" segment logs an error and returns an empty string, which
        // Load treats as failure.
        if (index == -1)
        {
            UnityEngine.Debug.LogError("Texture " + projectPath + " doesn't resolve in resources folder, can't convert");
            return string.Empty;
        }

        // adding /Resources to the path since we used that to check for indexOf
        index += RESOURCES_FOLDER_NAME.Length;

        // Example: "Assets/Art/Resources/Icons/star.png" finds "/Resources/" at 10, index becomes
        // 21, and the substring is "Icons/star.png"; without includeExtension the result is
        // "Icons/star".
        var subStringLength = projectPath.Length - index;
        var resourcePath = projectPath.Substring(index, subStringLength);

        if (includeExtension)
            return resourcePath;

        var extension = Path.GetExtension(resourcePath);
        if (string.IsNullOrEmpty(extension))
            return resourcePath;

        return resourcePath.Replace(extension, "");
    }
    public static T Load<T>(string projectPath) where T : UnityEngine.Object
    {
        if (string.IsNullOrEmpty(projectPath))
            return null;

        var resourcePath = ConvertToResourcesPath(projectPath);
        // Resources.Load takes a path relative to a Resources folder without extension, which is
        // why the project path is converted first.
        if (!string.IsNullOrEmpty(resourcePath))
            return Resources.Load<T>(resourcePath);

        return null;
    }

    /// <summary>
    ///     Attribute that can be used to define the type and path for assets.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class Attribute : PropertyAttribute
    {
        private Types m_PathType;
        private Type m_Type;
        private bool m_ResourcesOnly;

        public Types pathType
        {
            get
            {
                return m_PathType;
            }
        }

        public Type type
        {
            get
            {
                return m_Type;
            }
        }

        public bool resourcesOnly
        {
            get
            {
                return m_ResourcesOnly;
            }
        }

        public Attribute(Type type, bool resourcesOnly = false)
        {
            m_Type = type;
            m_PathType = Types.Project;
            m_ResourcesOnly = resourcesOnly;
        }
    }
}
