using System;
using System.Collections;
using System.Collections.Generic;
using PRIBEVAN.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace PRIBEVAN
{
    /// <summary>
    /// Loads and unloads scenes by name ("Main", "Locations/Kitchen", or their asset paths) and
    /// keeps the set of scenes it has loaded; a scene marked as unloaded is loaded again when next
    /// asked for. The session's scenes are "Main" and those loaded after it.
    /// </summary>
    public class SceneService : Service<SceneService>
    {
        public const string MainScene = "Main";

        private static readonly List<string> _loaded = new List<string>();
        private static int _loading;

        /// <summary>
        /// How far the scene load in progress has come, 0 to 100.
        /// </summary>
        public static float CurrentPercentage { get; private set; }

        /// <summary>
        /// No scene load is in progress.
        /// </summary>
        public new bool IsLoaded => _loading == 0;

        public static bool IsSceneLoaded(string sceneName)
        {
            string name = ToName(sceneName);
            return _loaded.Contains(name) && SceneManager.GetSceneByName(name).isLoaded;
        }

        /// <summary>
        /// Forgets that the scene is loaded, so that it is loaded anew when next asked for.
        /// </summary>
        public static void MarkSceneAsUnloaded(string sceneName)
        {
            _loaded.Remove(ToName(sceneName));
        }

        /// <summary>
        /// Loads the scene; yield it from a coroutine. onLoaded is told the scene's name once it
        /// is loaded.
        /// </summary>
        public static IEnumerator LoadScene(string sceneName, Action<string> onLoaded = null, LoadSceneMode loadMode = LoadSceneMode.Single)
        {
            string name = ToName(sceneName);
            _loading++;
            CurrentPercentage = 0;
            AsyncOperation operation = SceneManager.LoadSceneAsync(name, loadMode);
            while (!operation.isDone)
            {
                CurrentPercentage = operation.progress * 100;
                yield return null;
            }
            CurrentPercentage = 100;

            if (loadMode == LoadSceneMode.Single)
            {
                _loaded.Clear();
            }
            _loaded.Add(name);
            _loading--;
            onLoaded?.Invoke(name);
        }

        public static IEnumerator UnloadScene(string sceneName)
        {
            string name = ToName(sceneName);
            _loaded.Remove(name);
            AsyncOperation operation = SceneManager.UnloadSceneAsync(name);
            if (operation == null)
            {
                yield break;
            }
            _loading++;
            yield return operation;
            _loading--;
        }

        /// <summary>
        /// Unloads "Main" and every scene loaded after it, last first.
        /// </summary>
        internal static IEnumerator UnloadSessionScenes()
        {
            int main = _loaded.IndexOf(MainScene);
            if (main < 0)
            {
                yield break;
            }
            for (int i = _loaded.Count - 1; i >= main; i--)
            {
                yield return UnloadScene(_loaded[i]);
            }
        }

        /// <summary>
        /// "Assets/Scenes/Locations/Kitchen.unity" and "Locations/Kitchen" both name
        /// "Locations/Kitchen".
        /// </summary>
        private static string ToName(string sceneName)
        {
            if (sceneName.StartsWith(SceneAttribute.ScenesFolder))
            {
                sceneName = sceneName.Substring(SceneAttribute.ScenesFolder.Length);
            }
            if (sceneName.EndsWith(SceneAttribute.SceneExtension))
            {
                sceneName = sceneName.Substring(0, sceneName.Length - SceneAttribute.SceneExtension.Length);
            }
            return sceneName;
        }
    }
}
