using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using PRIBEVAN.Localisation;
using UnityEngine;
using UnityEngine.Networking;

namespace PRIBEVAN
{
    /// <summary>
    /// Downloads the language asset bundles from the content server and keeps them in a cache
    /// folder. The server, at the address in GAME_CONTENT_SERVER, serves manifest.json, the version
    /// of each bundle by name, and each bundle under its name.
    /// </summary>
    public class AssetBundleService : Service<AssetBundleService>
    {
        public const string ServerVariable = "GAME_CONTENT_SERVER";
        private const string ManifestFile = "manifest.json";
        private const string CleanCacheOnBootPref = "MCL_CLEAN_CACHE_BOOT";
        private const string VersionPrefPrefix = "AssetBundleVersion_";

        private readonly Dictionary<string, AssetBundle> _bundles = new Dictionary<string, AssetBundle>();
        private Dictionary<string, int> _manifest;
        private bool _cancelRequested;

        public bool UserCancelledDownload { get; private set; }

        private static string CacheFolder => Path.Combine(Application.persistentDataPath, "AssetBundles");

        /// <summary>
        /// True once the manifest has been read from the server.
        /// </summary>
        public bool IsReady()
        {
            return _manifest != null;
        }

        /// <summary>
        /// Empties the cache when the debug option asked for it, then reads the manifest. Without a
        /// server the service stays unready.
        /// </summary>
        public IEnumerator Initialize()
        {
            if (PlayerPrefs.GetInt(CleanCacheOnBootPref, 0) == 1)
            {
                if (Directory.Exists(CacheFolder))
                {
                    Directory.Delete(CacheFolder, true);
                }
                PlayerPrefs.DeleteKey(CleanCacheOnBootPref);
                PlayerPrefs.Save();
            }

            var request = CreateRequest(ManifestFile, UnityWebRequest.kHttpVerbGET);
            if (request == null)
            {
                yield break;
            }
            yield return request.SendWebRequest();
            if (request.result != UnityWebRequest.Result.Success)
            {
                Log.Warn("AssetBundle", $"No manifest from the content server: {request.error}");
                yield break;
            }
            _manifest = JsonConvert.DeserializeObject<Dictionary<string, int>>(request.downloadHandler.text);
        }

        public bool HasAssetBundleCached(string bundleName)
        {
            return File.Exists(GetCachePath(bundleName));
        }

        /// <summary>
        /// True when the server has a newer bundle for the language than the one downloaded.
        /// </summary>
        public bool IsUpdateAvailable(ILocalisationLanguage language)
        {
            return IsReady() && _manifest.TryGetValue(language.AssetBundleName, out var version)
                   && version > PlayerPrefs.GetInt(VersionPrefPrefix + language.AssetBundleName, 0);
        }

        /// <summary>
        /// Downloads the bundle into the cache and records its version from the manifest, read first
        /// when it has not been. A cancellable download stops when CancelDownload is called, and
        /// UserCancelledDownload then tells so. On failure the cache is left as it was.
        /// </summary>
        public IEnumerator DownloadBundle(string bundleName, bool cancellable = false)
        {
            UserCancelledDownload = false;
            _cancelRequested = false;
            if (!IsReady())
            {
                yield return Initialize();
            }
            var request = CreateRequest(bundleName, UnityWebRequest.kHttpVerbGET);
            if (request == null)
            {
                yield break;
            }

            var operation = request.SendWebRequest();
            while (!operation.isDone)
            {
                if (cancellable && _cancelRequested)
                {
                    request.Abort();
                    UserCancelledDownload = true;
                    yield break;
                }
                yield return null;
            }

            if (request.result != UnityWebRequest.Result.Success)
            {
                Log.Error("AssetBundle", $"Download of {bundleName} failed: {request.error}");
                yield break;
            }

            Directory.CreateDirectory(CacheFolder);
            File.WriteAllBytes(GetCachePath(bundleName), request.downloadHandler.data);
            if (_bundles.TryGetValue(bundleName, out var oldBundle))
            {
                oldBundle.Unload(true);
                _bundles.Remove(bundleName);
            }
            if (_manifest != null && _manifest.TryGetValue(bundleName, out var version))
            {
                PlayerPrefs.SetInt(VersionPrefPrefix + bundleName, version);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// The downloading screen's cancel button.
        /// </summary>
        public void CancelDownload()
        {
            _cancelRequested = true;
        }

        /// <summary>
        /// The cached bundle, null when it has not been downloaded.
        /// </summary>
        public AssetBundle GetBundle(string bundleName)
        {
            if (!_bundles.TryGetValue(bundleName, out var bundle) && HasAssetBundleCached(bundleName))
            {
                bundle = AssetBundle.LoadFromFile(GetCachePath(bundleName));
                _bundles[bundleName] = bundle;
            }
            return bundle;
        }

        /// <summary>
        /// A request for the file on the content server, null with a warning when no server is set.
        /// </summary>
        internal static UnityWebRequest CreateRequest(string file, string method)
        {
            var server = Environment.GetEnvironmentVariable(ServerVariable);
            if (string.IsNullOrEmpty(server))
            {
                Log.Warn("AssetBundle", $"No content server set in {ServerVariable}");
                return null;
            }
            return new UnityWebRequest(server.TrimEnd('/') + "/" + file, method, new DownloadHandlerBuffer(), null);
        }

        private static string GetCachePath(string bundleName)
        {
            return Path.Combine(CacheFolder, bundleName);
        }
    }
}
