using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;

namespace PRIBEVAN
{
    /// <summary>
    /// The download sizes of asset bundles, asked of the content server and kept once known.
    /// </summary>
    public static class AssetBundleSizeFetcher
    {
        private static readonly Dictionary<string, long> _sizes = new Dictionary<string, long>();
        private static UnityWebRequest _request;

        public static bool HasCachedBundleSize(string bundleName)
        {
            return _sizes.ContainsKey(bundleName);
        }

        public static long GetCachedBundleSize(string bundleName)
        {
            return _sizes[bundleName];
        }

        public static void CancelFileSizeDownload()
        {
            _request?.Abort();
        }

        /// <summary>
        /// Asks the server for the size of the bundle; it is not kept when the request fails.
        /// </summary>
        public static IEnumerator GetFileSize(string bundleName)
        {
            var request = AssetBundleService.CreateRequest(bundleName, UnityWebRequest.kHttpVerbHEAD);
            if (request == null)
            {
                yield break;
            }

            _request = request;
            yield return request.SendWebRequest();
            if (_request == request)
            {
                _request = null;
            }

            if (request.result == UnityWebRequest.Result.Success && long.TryParse(request.GetResponseHeader("Content-Length"), out var size))
            {
                _sizes[bundleName] = size;
            }
        }

        /// <summary>
        /// The size as it follows the download button's text, for example " (1.5 MB)".
        /// </summary>
        public static string GetSizeText(long size)
        {
            return size < 1024 * 1024 ? $" ({size / 1024f:0.0} KB)" : $" ({size / (1024f * 1024f):0.0} MB)";
        }
    }
}
