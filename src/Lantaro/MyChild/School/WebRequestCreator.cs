/*
 * Builds the UnityWebRequests that SchoolDataLoader sends to the school service. Each public
 * factory resolves the endpoint URL through SchoolNetworkService and attaches JSON headers with a
 * five-second timeout. Every factory except login also sends the cached credentials as the
 * Authorization header. GET requests with parameters carry them in the URL, while the other
 * factories send a JSON body.
 */
using System.Text;
using Newtonsoft.Json;
using UnityEngine.Networking;

namespace Lantaro.MyChild.School
{
    public class WebRequestCreator
    {
        /// <summary>
        /// UnityWebRequest reads this timeout in seconds.
        /// </summary>
        private static int TIMEOUT = 5;

        public static UnityWebRequest CreateApiGetParamsRequest(SchoolNetworkService.RequestEndpoint endpoint, IGetParamsConvertible paramsObject)
        {
            UnityWebRequest request = CreateApiParamsRequest(
                Singleton<SchoolNetworkService>.Instance.GetRequestURL(endpoint),
                UnityWebRequest.kHttpVerbGET,
                paramsObject
            );

            ApplyDefaultHeaders(request);
            // If credentials are missing, the header is set from whatever GetCachedCredentials
            // returns.
            ApplyAuthorizationHeader(request);

            return request;
        }

        public static UnityWebRequest CreateApiGetRequest(SchoolNetworkService.RequestEndpoint endpoint, object body = null)
        {
            UnityWebRequest request = CreateApiRequest(
                Singleton<SchoolNetworkService>.Instance.GetRequestURL(endpoint),
                UnityWebRequest.kHttpVerbGET,
                body
                );

            ApplyDefaultHeaders(request);
            ApplyAuthorizationHeader(request);

            return request;
        }

        public static UnityWebRequest CreateApiPostRequest(SchoolNetworkService.RequestEndpoint endpoint, object body = null)
        {
            UnityWebRequest request = CreateApiRequest(
                Singleton<SchoolNetworkService>.Instance.GetRequestURL(endpoint),
                UnityWebRequest.kHttpVerbPOST,
                body
                );

            ApplyDefaultHeaders(request);
            ApplyAuthorizationHeader(request);

            return request;
        }

        /// <summary>
        /// No Authorization header is added, because login is the request that produces the
        /// credentials.
        /// </summary>
        public static UnityWebRequest CreateApiLoginRequest(object body = null)
        {
            UnityWebRequest request = CreateApiRequest(
                Singleton<SchoolNetworkService>.Instance.GetRequestURL(SchoolNetworkService.RequestEndpoint.Login),
                UnityWebRequest.kHttpVerbPOST,
                body
                );

            ApplyDefaultHeaders(request);

            return request;
        }

        private static UnityWebRequest CreateApiParamsRequest(string url, string method, IGetParamsConvertible paramsObject)
        {
            UnityWebRequest request = new UnityWebRequest();
            request.method = method;
            request.timeout = TIMEOUT;
            // The parameter object produces the query suffix, appended as-is to the endpoint URL,
            // and no upload handler is attached.
            request.url = url + paramsObject.ToParamURLString();
            UnityEngine.Debug.Log($"Request url is set to {request.url}");
            request.downloadHandler = new DownloadHandlerBuffer();
            request.timeout = TIMEOUT;
            return request;
        }

        private static UnityWebRequest CreateApiRequest(string url, string method, object body)
        {
            string bodyJson = null;

            // A string body is treated as JSON that is already serialized and is sent unchanged.
            // Any other object is serialized with Json.NET.
            if (body is string)
            {
                bodyJson = (string)body;
            }
            else if (body != null)
            {
                bodyJson = JsonConvert.SerializeObject(body);
            }

            UnityWebRequest request = new UnityWebRequest()
            {
                url = url,
                method = method,
                downloadHandler = new DownloadHandlerBuffer()
            };

            // A null or empty body still gets an upload handler, but with no data, so nothing is
            // uploaded.
            request.uploadHandler = new UploadHandlerRaw(string.IsNullOrEmpty(bodyJson) ? (byte[])null : Encoding.UTF8.GetBytes(bodyJson));
            request.timeout = TIMEOUT;
            return request;
        }

        private static void ApplyAuthorizationHeader(UnityWebRequest request)
        {
            request.SetRequestHeader("Authorization", Singleton<SchoolNetworkService>.Instance.GetCachedCredentials());
        }

        private static void ApplyDefaultHeaders(UnityWebRequest request)
        {
            // serverside controller needs the following headers to respond expectedly
            request.SetRequestHeader("Accept", "application/json");
            // Set on every request, including bodiless GETs, because the server-side controller
            // expects these headers.
            request.SetRequestHeader("Content-Type", "application/json");
            request.SetRequestHeader("Accept-Language", "en");
        }
    }
}
