// Stand-ins for UnityEngine.AssetBundle, UnityWebRequestAssetBundle and DownloadHandlerAssetBundle: a bundle is a zip archive (or a folder) of files; text files load as TextAsset, other files as blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine.Networking;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        static readonly List<AssetBundle> _loaded = new();
        readonly Dictionary<string, byte[]> _files = new(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Loading the same bundle twice gives two entries here; Unity refuses the second load,
        /// logs an error and returns null.
        /// </summary>
        AssetBundle(string name) { this.name = name; _loaded.Add(this); }

        public static AssetBundle LoadFromFile(string path)
        {
            if (Directory.Exists(path))
            {
                var b = new AssetBundle(Path.GetFileName(path));
                foreach (var f in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
                    b._files[Path.GetRelativePath(path, f).Replace('\\', '/')] = File.ReadAllBytes(f);
                return b;
            }
            return File.Exists(path) ? FromZip(Path.GetFileName(path), File.ReadAllBytes(path)) : null;
        }
        public static AssetBundle LoadFromMemory(byte[] binary) => FromZip("", binary);
        /// <summary>
        /// The request finishes before it is returned; Unity's async loads complete over later
        /// frames.
        /// </summary>
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) => Done(LoadFromFile(path));
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) => Done(LoadFromMemory(binary));
        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles() => _loaded.ToArray();
        public static void UnloadAllAssetBundles(bool unloadAllObjects) { foreach (var b in _loaded.ToArray()) b.Unload(unloadAllObjects); }

        static AssetBundleCreateRequest Done(AssetBundle b) { var r = new AssetBundleCreateRequest { assetBundle = b }; r.Finish(); return r; }
        static AssetBundle FromZip(string name, byte[] bytes)
        {
            try
            {
                using var zip = new ZipArchive(new MemoryStream(bytes), ZipArchiveMode.Read);
                var b = new AssetBundle(name);
                foreach (var e in zip.Entries.Where(e => e.Name != ""))
                {
                    using var s = e.Open(); var m = new MemoryStream(); s.CopyTo(m);
                    b._files[e.FullName] = m.ToArray();
                }
                return b;
            }
            catch (InvalidDataException) { Debug.LogError("Failed to read data for the AssetBundle '" + name + "'."); return null; }
        }

        public bool isStreamedSceneAssetBundle => false;
        public string[] GetAllAssetNames() => _files.Keys.Select(k => k.ToLowerInvariant()).ToArray();
        public bool Contains(string name) => Find(name) != null;
        string Find(string name) => _files.Keys.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase))
            ?? _files.Keys.FirstOrDefault(k => string.Equals(Path.GetFileName(k), name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(Path.GetFileNameWithoutExtension(k), name, StringComparison.OrdinalIgnoreCase));

        public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));
        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
        /// <summary>
        /// GameObject, component and abstract types give null here, whereas Unity returns the
        /// stored asset, such as a prefab.
        /// </summary>
        public Object LoadAsset(string name, Type type)
        {
            var key = Find(name);
            if (key == null) return null;
            Object asset = type == typeof(Object) || type == typeof(TextAsset) ? new TextAsset(_files[key])
                : typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject) || type.IsAbstract ? null : (Object)Activator.CreateInstance(type, true);
            if (asset != null) asset.name = Path.GetFileNameWithoutExtension(key);
            return asset;
        }
        public T[] LoadAllAssets<T>() where T : Object => _files.Keys.Select(k => LoadAsset<T>(k)).Where(a => a != null).ToArray();
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { var r = new AssetBundleRequest { asset = LoadAsset<T>(name) }; r.Finish(); return r; }
        /// <summary>
        /// Loaded assets stay usable whatever the flag; Unity destroys them when it is true.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { _loaded.Remove(this); _destroyed = true; }
    }

    public class AssetBundleCreateRequest : AsyncOperation { public AssetBundle assetBundle { get; internal set; } }
    public class AssetBundleRequest : AsyncOperation { public Object asset { get; internal set; } }
}

namespace UnityEngine.Networking
{
    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        AssetBundle _bundle;
        /// <summary>
        /// The CRC is ignored here; Unity fails the download on a mismatch.
        /// </summary>
        public DownloadHandlerAssetBundle(string url, uint crc) { }
        public AssetBundle assetBundle => _bundle ??= _data == null ? null : AssetBundle.LoadFromMemory(_data);
        public static AssetBundle GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerAssetBundle)?.assetBundle;
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri) => GetAssetBundle(uri, 0u);
        public static UnityWebRequest GetAssetBundle(string uri, uint crc) =>
            new(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAssetBundle(uri, crc), null);
        /// <summary>
        /// The version and hash are ignored here, so nothing is cached, unlike Unity.
        /// </summary>
        public static UnityWebRequest GetAssetBundle(string uri, uint version, uint crc) => GetAssetBundle(uri, crc);
        public static UnityWebRequest GetAssetBundle(string uri, Hash128 hash, uint crc = 0) => GetAssetBundle(uri, crc);
    }
}

namespace UnityEngine
{
    public struct Hash128
    {
        readonly string _text;
        Hash128(string text) => _text = text;
        public static Hash128 Parse(string hashString) => new(hashString);
        public bool isValid => !string.IsNullOrEmpty(_text);
        public override string ToString() => _text ?? "00000000000000000000000000000000";
    }
}
