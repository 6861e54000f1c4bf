// Stand-in for UnityEngine.Resources: loads from the Resources folder beside the running program; art that isn't there is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        static readonly string[] _textExtensions = { ".txt", ".json", ".bytes", ".csv", ".tsv", ".xml", ".yaml", ".yml", ".html", ".htm", ".md", ".fnt", ".yarn" };
        static readonly Dictionary<string, Object> _registered = new(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<(string, Type), Object> _loaded = new();

        /// <summary>AppContext.BaseDirectory/Resources (src/Resources is copied there).</summary>
        public static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>
        /// Gives an asset for <paramref name="path"/> (for the host and tests). A GameObject becomes a prefab:
        /// it leaves the scenes, its scripts get no messages, and Instantiate makes live copies.
        /// </summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go && !go._isAsset)
            {
                foreach (var t in go.GetComponentsInChildren<Transform>(true)) GameObject.All.Remove(t.gameObject);
                go.transform.Detach();
                go._isAsset = true;
                go.RefreshTree();
            }
            _registered[path] = asset;
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            if (_registered.TryGetValue(path, out var reg))
                return type.IsInstanceOfType(reg) ? reg : reg is GameObject rg && typeof(Component).IsAssignableFrom(type) ? rg.GetComponent(type) : null;
            var key = (path.ToLowerInvariant(), type);
            if (_loaded.TryGetValue(key, out var cached) && cached) return cached;
            var file = FindFile(path, type);
            var asset = file != null ? FromFile(file, type) : Placeholder(Path.GetFileName(path), type);
            if (asset) _loaded[key] = asset;
            return asset;
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static Object[] LoadAll(string path, Type type)
        {
            var found = new List<Object>();
            var dir = Path.Combine(Folder, path);
            if (Directory.Exists(dir))
                foreach (var f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                {
                    var rel = Path.GetRelativePath(Folder, f);
                    var p = Path.Combine(Path.GetDirectoryName(rel), Path.GetFileNameWithoutExtension(rel)).Replace('\\', '/');
                    if (!string.Equals(FindFile(p, type), f)) continue;
                    var a = Load(p, type);
                    if (a && !found.Contains(a)) found.Add(a);
                }
            var prefix = path.TrimEnd('/') + "/";
            foreach (var pair in _registered)
                if ((path == "" || pair.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)) && type.IsInstanceOfType(pair.Value)) found.Add(pair.Value);
            return found.ToArray();
        }

        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var r = new ResourceRequest { asset = Load(path, type) };
            r.Finish();
            return r;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var k in _loaded.Where(p => p.Value == assetToUnload).Select(p => p.Key).ToList()) _loaded.Remove(k);
        }
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Finish();
            return op;
        }

        internal static void Reset() { _registered.Clear(); _loaded.Clear(); }

        static bool IsText(string file) => _textExtensions.Contains(Path.GetExtension(file).ToLowerInvariant());
        static bool Wants(Type type) => type == typeof(Object) || type == typeof(TextAsset) || typeof(ScriptableObject).IsAssignableFrom(type);

        static string FindFile(string path, Type type)
        {
            var full = Path.Combine(Folder, path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var name = Path.GetFileName(full);
            var files = Directory.GetFiles(dir).Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)).ToList();
            return files.FirstOrDefault(f => IsText(f) == Wants(type));
        }

        static Object FromFile(string file, Type type)
        {
            var name = Path.GetFileNameWithoutExtension(file);
            if (!IsText(file)) return Placeholder(name, type);
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var so = ScriptableObject.CreateInstance(type);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
                so.name = name;
                return so;
            }
            return new TextAsset(File.ReadAllBytes(file)) { name = name };
        }

        /// <summary>A blank object of the asked type named after the path: a prefab for GameObject, component or untyped loads.</summary>
        static Object Placeholder(string name, Type type)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(TextAsset) || type.IsAbstract && type != typeof(Object)) return null;
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = GameObject.CreateAsset(name);
                return typeof(Component).IsAssignableFrom(type) ? go.AddComponent(type) : go;
            }
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
    }
}
