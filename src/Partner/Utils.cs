/*
 * Loads a JSON text asset from Unity Resources and deserializes it into the requested type,
 * falling back to a new default instance when loading or parsing gives nothing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using Newtonsoft.Json;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Partner
{
    public static class Utils
    {
        /// <summary>
        /// The data argument is never left null, and the method returns true only when the asset
        /// exists and deserializes to a non-null object.
        /// </summary>
        public static bool TryLoadResource<T>(string resourcePath, out T data) where T : class, new()
        {
            var readData = UnityEngine.Resources.Load<TextAsset>(resourcePath);

            if (readData == null)
            {
                // Both branches log the same error, and the editor branch differs only in message
                // wording.
                if (Application.isEditor)
                {
                    Debug.LogError("Constants: Failed to load constants list at resource path: " + resourcePath + " creating a new one...");
                }
                else
                {
                    Debug.LogError("Constants: Failed to load constants list at resource path: " + resourcePath);
                }
                data = new T();
                return false;
            }
            else
            {
                data = JsonConvert.DeserializeObject<T>(readData.text);
                // A null result, for example from the JSON text null, is handled the same way as a
                // missing asset.
                if (data == null)
                {
                    data = new T();
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
    }
}
