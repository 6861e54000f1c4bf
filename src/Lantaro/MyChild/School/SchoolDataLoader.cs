/*
 * Sends one prepared UnityWebRequest to the school service and hands the response text either to a
 * success callback or, on failure, to a failure callback and the service's shared error event.
 * Download runs the work as a coroutine on the SchoolNetworkService singleton, so callers need no
 * coroutine runner of their own, while DownloadCoroutine lets a caller yield on it directly. Both
 * store the callbacks in fields that DownloadInternal reads once the response arrives.
 * KnownResponseCodes and ValidResponseCodes decide which codes count as success and whether the
 * server's body or Unity's error string describes a failure.
 */
using System;
using System.Collections;
using System.Net;
using PRIBEVAN;
using UnityEngine.Networking;

namespace Lantaro.MyChild.School
{
    /// <summary>
    /// Requests and parse the response from the service, so it's ready to be used
    /// </summary>
    public class SchoolDataLoader
    {
        /// <summary>
        /// Disposed by DownloadInternal's using block after one send, so each loader serves a
        /// single download.
        /// </summary>
        UnityWebRequest _request;

        Action<string> _onSuccess;
        Action<long, string> _onFailure;

        bool _disableDefaultErrorHandler;

        public SchoolDataLoader(UnityWebRequest request)
        {
            _request = request;
        }

        /// <summary>
        /// Initiate the download
        /// </summary>
        public void Download(Action<string> OnSuccess, Action<long, string> OnFailure = null, bool disableDefaultErrorHandler = false)
        {
            _onSuccess = OnSuccess;
            _onFailure = OnFailure;
            _disableDefaultErrorHandler = disableDefaultErrorHandler;
            // The singleton owns the coroutine, so the download continues even if the caller's
            // object is disabled.
            Singleton<SchoolNetworkService>.Instance.StartCoroutine(DownloadInternal());
        }

        public IEnumerator DownloadCoroutine(Action<string> OnSuccess, Action<long, string> OnFailure, bool disableDefaultErrorHandler = false)
        {
            _onSuccess = OnSuccess;
            _onFailure = OnFailure;
            _disableDefaultErrorHandler = disableDefaultErrorHandler;
            yield return DownloadInternal();
        }

        IEnumerator DownloadInternal()
        {
            // Disposal runs whether the request succeeds or fails, after the callbacks have used
            // the response text.
            using (_request)
            {
                yield return _request.SendWebRequest();

                // Any code outside 200, 201 and 204 counts as a failure even without a connection
                // error; for example, 202 fails here.
                if (_request.result == UnityWebRequest.Result.ConnectionError || !ValidResponseCodes(_request.responseCode))
                {
                    // For the six listed codes the server body holds the details, so it is passed
                    // on. Other codes, including 0 when nothing was received, fall back to Unity's
                    // error string.
                    string textObtained = KnownResponseCodes(_request.responseCode) ? _request.downloadHandler.text : _request.error;

                    Log.Error("SchoolDataLoader", "Request response code : " + _request.responseCode + " with error @ " + _request.url);
                    Log.Error("SchoolDataLoader", "Error message : " + textObtained);

                    // The caller's handler runs before the shared error event, and both run unless
                    // the default handler is disabled.
                    _onFailure?.Invoke(_request.responseCode, textObtained);

                    if (!_disableDefaultErrorHandler)
                        Singleton<SchoolNetworkService>.Instance.DownloadError(_request.url, _request.responseCode, textObtained);
                }
                else
                {
                    _onSuccess?.Invoke(_request.downloadHandler.text);
                }
            }
        }

        /// <summary>
        /// All known HTTP status codes that are known by the school service
        /// </summary>
        public static bool KnownResponseCodes(long responseCode)
        {
            switch (responseCode)
            {
                // A code of 0 means no HTTP response came back, so there is no body worth reading.
                case 0:
                    return false; // Returned when there is an error before any request

                // known non-error codes:
                case 200:
                case 201:
                case 204:

                // known error codes:
                case 400:
                case 404:
                case 401:

                    return true;

                // unknown codes that will return an error:
                default:

                    // Some http codes could have details about them in the HTTPStatusCode enum, so just log that if there is any
                    try
                    {
                        string responseCodeStr = responseCode.ToString();

                        if (Enum.IsDefined(typeof(HttpStatusCode), responseCodeStr))
                        {
                            HttpStatusCode code = (HttpStatusCode)Enum.Parse(typeof(HttpStatusCode), responseCodeStr, true);
                            Log.Error("SchoolDataLoader", "Unexpected response code found with value : " + responseCode + " corresponding with enum " + code);
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error("SchoolDataLoader", "Unexpected response code found with value : " + responseCode + ". Exception is :" + e);
                    }

                    // Codes outside the listed ones are only logged, so the caller uses the
                    // request's error text instead of the body.
                    return false;
            }
        }

        /// <summary>
        /// Response codes in the range of 200 to 299 indicates success response codes
        /// </summary>
        /// <param name="responseCode">The response code that should be validated</param>
        public static bool ValidResponseCodes(long responseCode)
        {
            // Only 200, 201 and 204 return true. Every other code returns false, and codes other
            // than the six listed also log a warning and an error.
            switch (responseCode)
            {
                case 200:
                case 201:
                case 204:
                    return true;
                case 400:
                case 401:
                case 404:
                    return false;
                default:
                    Log.Warn("SchoolDataLoader", "Non-defined value of " + responseCode + ", testing for defined Enum");

                    string responseCodeStr = responseCode.ToString();
                    if (Enum.IsDefined(typeof(HttpStatusCode), responseCodeStr))
                    {
                        HttpStatusCode code = (HttpStatusCode)Enum.Parse(typeof(HttpStatusCode), responseCodeStr, true);
                        Log.Error("SchoolDataLoader", "Unexpected response code found with value : " + responseCode + " corresponding with enum " + code);
                    }
                    else
                    {
                        Log.Error("SchoolDataLoader", "Unexpected response code found with value : " + responseCode);
                    }

                    return false;
            }
        }
    }
}
