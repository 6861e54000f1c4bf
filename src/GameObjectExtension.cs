using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Object tree helpers.
/// </summary>
public static class GameObjectExtension
{
    /// <summary>
    /// The object and every object below it, inactive ones only when asked for.
    /// </summary>
    public static List<GameObject> GetSelfAndChildren(this GameObject gameObject, bool includeInactive)
    {
        return gameObject.GetComponentsInChildren<Transform>(includeInactive).Select(child => child.gameObject).ToList();
    }

    /// <summary>
    /// Instantiates the prefab at the Resources path under the transform; null when there is
    /// none.
    /// </summary>
    public static GameObject InstantiatePrefab(this Transform parent, string prefabPath)
    {
        var prefab = Resources.Load<GameObject>(prefabPath);
        if (prefab == null)
        {
            PRIBEVAN.Log.Error("Resources", "No prefab at " + prefabPath);
            return null;
        }
        return Object.Instantiate(prefab, parent, false);
    }
}
