// Stand-ins for UnityEngine.Networking.UnityWebRequest and its handlers: real HTTP through HttpClient, finished by the frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Handlers hold plain byte arrays: the request sends an upload handler's bytes as the body and
    /// copies the whole response into the download handler once it completes, and their Dispose
    /// does nothing.
    /// </summary>
    public class DownloadHandler : IDisposable
    {
        internal byte[] _data;
        public byte[] data => _data;
        public string text => _data == null ? null : Encoding.UTF8.GetString(_data);
        public bool isDone { get; internal set; }
        public void Dispose() { }
    }
    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        public static string GetContent(UnityWebRequest www) => www.downloadHandler?.text;
    }

    public class UploadHandler : IDisposable
    {
        internal byte[] _data;
        public byte[] data => _data;
        public string contentType { get; set; }
        public void Dispose() { }
    }
    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) => _data = data;
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    /// <summary>
    /// SendWebRequest starts the request on HttpClient; EngineLoop completes the operation on its own thread when
    /// the response is in. An HTTP status of 400 or more is a protocol error, no response a connection error.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET", kHttpVerbHEAD = "HEAD", kHttpVerbPOST = "POST", kHttpVerbPUT = "PUT", kHttpVerbCREATE = "CREATE", kHttpVerbDELETE = "DELETE";
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        static readonly HttpClient _client = new() { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        readonly Dictionary<string, string> _headers = new(StringComparer.OrdinalIgnoreCase);
        Dictionary<string, string> _responseHeaders;
        CancellationTokenSource _cancel;

        public UnityWebRequest() { }
        public UnityWebRequest(string url) => this.url = url;
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public Uri uri { get => new(url); set => url = value.AbsoluteUri; }
        public string method { get; set; } = kHttpVerbGET;
        /// <summary>Seconds; 0 is no limit.</summary>
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public bool isDone { get; private set; }
        public Result result { get; private set; } = Result.InProgress;
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;
        /// <summary>
        /// Only 0 or 1 here, since the body is handed over in one piece; Unity also reports values
        /// in between while data moves.
        /// </summary>
        public float downloadProgress => isDone ? 1f : 0f;
        public float uploadProgress => isDone ? 1f : 0f;
        /// <summary>
        /// Stays 0 until the request completes, because the data is copied into the handler only
        /// then.
        /// </summary>
        public ulong downloadedBytes => (ulong)(downloadHandler?._data?.Length ?? 0);

        public void SetRequestHeader(string name, string value) => _headers[name] = value;
        public string GetRequestHeader(string name) => _headers.TryGetValue(name, out var v) ? v : null;
        public string GetResponseHeader(string name) => _responseHeaders != null && _responseHeaders.TryGetValue(name, out var v) ? v : null;
        public Dictionary<string, string> GetResponseHeaders() => _responseHeaders;

        /// <summary>
        /// Nothing stops a second call here; Unity throws InvalidOperationException when a request
        /// is sent twice.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            _cancel = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            var message = BuildMessage();
            byte[] body = null; long status = 0; string failure = null;
            Dictionary<string, string> headers = null;
            op._task = Task.Run(async () =>
            {
                try
                {
                    using var response = await _client.SendAsync(message, _cancel.Token);
                    status = (long)response.StatusCode;
                    headers = response.Headers.Concat(response.Content.Headers).ToDictionary(h => h.Key, h => string.Join(", ", h.Value), StringComparer.OrdinalIgnoreCase);
                    body = await response.Content.ReadAsByteArrayAsync(_cancel.Token);
                }
                catch (OperationCanceledException) { failure = _cancel.IsCancellationRequested && timeout > 0 ? "Request timeout" : "Request aborted"; }
                catch (Exception ex) { failure = "Cannot connect to destination host (" + ex.Message + ")"; }
            });
            op._onTaskDone = () =>
            {
                isDone = true;
                _responseHeaders = headers;
                responseCode = status;
                if (downloadHandler != null) { downloadHandler._data = body; downloadHandler.isDone = true; }
                // The reason text is the HttpStatusCode enum name, so 404 gives "HTTP/1.1 404
                // NotFound" where Unity writes "Not Found", and a code without an enum name shows
                // as its number.
                if (failure != null) { result = Result.ConnectionError; error = failure; }
                else if (status >= 400) { result = Result.ProtocolError; error = $"HTTP/1.1 {status} {((HttpStatusCode)status)}"; }
                else result = Result.Success;
            };
            EngineLoop.Track(op);
            return op;
        }

        HttpRequestMessage BuildMessage()
        {
            var message = new HttpRequestMessage(new HttpMethod(method), url);
            var data = uploadHandler?._data;
            if (data != null)
            {
                message.Content = new ByteArrayContent(data);
                var type = uploadHandler.contentType ?? GetRequestHeader("Content-Type") ?? "application/octet-stream";
                message.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(type);
            }
            foreach (var h in _headers)
            {
                if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) continue;
                if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value)) message.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            return message;
        }

        public void Abort() => _cancel?.Cancel();
        public void Dispose() { _cancel?.Dispose(); _cancel = null; }

        public static UnityWebRequest Get(string uri) => new(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        public static UnityWebRequest Delete(string uri) => new(uri, kHttpVerbDELETE);
        public static UnityWebRequest Head(string uri) => new(uri, kHttpVerbHEAD);
        /// <summary>The data is URL-encoded and sent as a form, as the engine does.</summary>
        public static UnityWebRequest Post(string uri, string postData) =>
            Post(uri, WebUtility.UrlEncode(postData ?? ""), "application/x-www-form-urlencoded");
        public static UnityWebRequest Post(string uri, string postData, string contentType) =>
            new(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? "")) { contentType = contentType });
        public static UnityWebRequest Put(string uri, string bodyData) => Put(uri, Encoding.UTF8.GetBytes(bodyData ?? ""));
        public static UnityWebRequest Put(string uri, byte[] bodyData) => new(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));
        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
        public static string UnEscapeURL(string s) => WebUtility.UrlDecode(s);
    }
}
