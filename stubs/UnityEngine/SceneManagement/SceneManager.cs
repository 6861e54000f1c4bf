// Stand-ins for UnityEngine.SceneManagement: scenes are names whose content a builder (registered by the host or a test) creates.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene : IEquatable<Scene>
    {
        internal int _handle;
        internal Scene(int handle) => _handle = handle;
        SceneManager.Data D => SceneManager.Get(_handle);

        public int handle => _handle;
        public string name => D?.Name;
        public string path => D?.Name;
        public int buildIndex => D?.BuildIndex ?? -1;
        public bool isLoaded => D?.Loaded ?? false;
        public bool IsValid() => D != null;
        public int rootCount => GetRootGameObjects().Length;
        public GameObject[] GetRootGameObjects()
        {
            int h = _handle;
            return GameObject.All.Where(g => g.transform.parent == null && g._scene._handle == h).ToArray();
        }
        public void GetRootGameObjects(List<GameObject> rootGameObjects) { rootGameObjects.Clear(); rootGameObjects.AddRange(GetRootGameObjects()); }

        public static bool operator ==(Scene a, Scene b) => a._handle == b._handle;
        public static bool operator !=(Scene a, Scene b) => a._handle != b._handle;
        public bool Equals(Scene other) => _handle == other._handle;
        public override bool Equals(object other) => other is Scene s && Equals(s);
        public override int GetHashCode() => _handle;
    }

    public static class SceneManager
    {
        internal sealed class Data { public string Name; public int BuildIndex; public bool Loaded; }
        sealed class Pending { public string Name; public LoadSceneMode Mode; public AsyncOperation Op; public Scene Unload; }

        static readonly List<(string name, Action<Scene> build)> _builders = new();
        static readonly Dictionary<int, Data> _scenes = new();
        static readonly List<Pending> _pending = new();
        static int _nextHandle, _active, _building;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        static SceneManager() => Reset();

        /// <summary>
        /// Registers the builder that creates the content of scene <paramref name="name"/> when it is loaded
        /// (for the host and tests). Build indices follow the order of registration. Objects the builder creates
        /// get Awake/OnEnable only after it returns, as when a scene file loads.
        /// </summary>
        public static void RegisterSceneBuilder(string name, Action<Scene> build)
        {
            _builders.RemoveAll(b => b.name == name);
            _builders.Add((name, build));
        }

        public static int sceneCount => _scenes.Count(p => p.Value.Loaded && p.Key != DontDestroyScene._handle);
        public static int sceneCountInBuildSettings => _builders.Count;
        public static Scene GetActiveScene() => new(_active);
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            var old = GetActiveScene();
            _active = scene._handle;
            if (old != scene) activeSceneChanged?.Invoke(old, scene);
            return true;
        }
        public static Scene GetSceneAt(int index) => new(_scenes.Where(p => p.Value.Loaded && p.Key != DontDestroyScene._handle).ElementAt(index).Key);
        public static Scene GetSceneByName(string name) => new(_scenes.FirstOrDefault(p => p.Value.Loaded && p.Value.Name == name).Key);
        public static Scene GetSceneByBuildIndex(int buildIndex) => new(_scenes.FirstOrDefault(p => p.Value.Loaded && p.Value.BuildIndex == buildIndex).Key);

        /// <summary>Loads at the end of the current frame (EngineLoop.Step); an async load waits there while allowSceneActivation is false (progress 0.9).</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(sceneName, mode);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(sceneBuildIndex, mode);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) =>
            LoadSceneAsync(sceneBuildIndex >= 0 && sceneBuildIndex < _builders.Count ? _builders[sceneBuildIndex].name : "#" + sceneBuildIndex, mode);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var p = new Pending { Name = sceneName, Mode = mode, Op = new AsyncOperation { _progress = 0.9f } };
            _pending.Add(p);
            return p.Op;
        }
        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex));
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.isLoaded) return null;
            var p = new Pending { Unload = scene, Op = new AsyncOperation() };
            _pending.Add(p);
            return p.Op;
        }

        internal static Data Get(int handle) => _scenes.TryGetValue(handle, out var d) ? d : null;
        internal static Scene DontDestroyScene { get; private set; }
        internal static Scene SceneForNewObjects => new(_building != 0 ? _building : _active);
        internal static bool Building => _building != 0;
        internal static bool HasPending => _pending.Count > 0;

        internal static void ProcessPending()
        {
            foreach (var p in _pending.ToArray())
            {
                if (!p.Op.allowSceneActivation) continue;
                _pending.Remove(p);
                if (p.Name == null) Unload(p.Unload);
                else Load(p.Name, p.Mode);
                p.Op.Finish();
            }
        }

        static void Load(string name, LoadSceneMode mode)
        {
            int index = _builders.FindIndex(b => b.name == name);
            if (index < 0) Debug.LogWarning($"Scene '{name}' has no builder; it loads empty.");
            if (mode == LoadSceneMode.Single)
                foreach (var h in _scenes.Where(s => s.Value.Loaded && s.Key != DontDestroyScene._handle).Select(s => s.Key).ToList())
                    Unload(new Scene(h));
            var scene = Add(name, index);
            if (mode == LoadSceneMode.Single) { Time.timeSinceLevelLoad = 0f; SetActiveScene(scene); }
            if (index >= 0)
            {
                _building = scene._handle;
                try { _builders[index].build(scene); }
                catch (Exception ex) { Debug.LogException(ex); }
                finally { _building = 0; }
            }
            foreach (var go in GameObject.All.Where(g => g.transform.parent == null).ToArray()) go.RefreshTree();
            try { sceneLoaded?.Invoke(scene, mode); }
            catch (Exception ex) { Debug.LogException(ex); }
        }

        static void Unload(Scene scene)
        {
            foreach (var go in scene.GetRootGameObjects()) Object.DestroyNow(go);
            Get(scene._handle).Loaded = false;
            if (_active == scene._handle)
                _active = _scenes.FirstOrDefault(p => p.Value.Loaded && p.Key != DontDestroyScene._handle).Key;
            try { sceneUnloaded?.Invoke(scene); }
            catch (Exception ex) { Debug.LogException(ex); }
        }

        static Scene Add(string name, int buildIndex)
        {
            var h = ++_nextHandle;
            _scenes[h] = new Data { Name = name, BuildIndex = buildIndex, Loaded = true };
            return new Scene(h);
        }

        /// <summary>Forgets all scenes, builders, pending loads and event listeners; an empty untitled scene is active.</summary>
        internal static void Reset()
        {
            _builders.Clear(); _scenes.Clear(); _pending.Clear();
            sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null;
            _building = 0;
            DontDestroyScene = Add("DontDestroyOnLoad", -1);
            _active = Add("", -1)._handle;
        }
    }
}
