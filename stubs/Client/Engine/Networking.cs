// Stand-in for the engine's web requests (UnityEngine.Networking.UnityWebRequest with its download
// handlers, AsyncOperation, WWWForm and WWW): real HTTP on a background thread (HttpWebRequest, no
// proxy, 10 s timeouts, a new connection for each request: the server stand-in closes a kept-alive one
// after 15 s idle, and a request that reuses it just then fails with ReceiveFailure). As in engine 5.x,
// isError means a transport failure only: an HTTP 404 or 500 is a finished request with that
// responseCode. A URL without a scheme gets "http://".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        readonly Func<bool> check;
        internal AsyncOperation(Func<bool> check) { this.check = check; }
        public bool isDone => check();
    }

    internal static class Http
    {
        internal sealed class Result { public long code; public string status, error; public byte[] data; }

        static Http()
        {
            ServicePointManager.DefaultConnectionLimit = 32;
            ServicePointManager.Expect100Continue = false;
        }

        internal static void Start(string url, string method, Dictionary<string, string> headers, byte[] body, int redirects, Action<Result> done)
        {
            new Thread(() =>
            {
                var result = new Result();
                try
                {
                    if (!url.Contains("://")) url = "http://" + url;
                    var request = (HttpWebRequest)WebRequest.Create(url);
                    request.Method = method;
                    request.Proxy = null;
                    request.KeepAlive = false;
                    request.Timeout = request.ReadWriteTimeout = 10000;
                    request.AllowAutoRedirect = redirects > 0;
                    if (redirects > 0) request.MaximumAutomaticRedirections = redirects;
                    foreach (var h in headers)
                        if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) request.ContentType = h.Value;
                        else request.Headers[h.Key] = h.Value;
                    if (body != null)
                    {
                        request.ContentLength = body.Length;
                        using (var s = request.GetRequestStream()) s.Write(body, 0, body.Length);
                    }
                    HttpWebResponse response;
                    try { response = (HttpWebResponse)request.GetResponse(); }
                    catch (WebException e) when (e.Response is HttpWebResponse r) { response = r; }
                    using (response)
                    using (var s = response.GetResponseStream())
                    {
                        var buffer = new MemoryStream();
                        s.CopyTo(buffer);
                        result.data = buffer.ToArray();
                        result.code = (long)response.StatusCode;
                        result.status = response.StatusDescription;
                    }
                }
                catch (WebException e)
                {
                    result.error = e.Status == WebExceptionStatus.NameResolutionFailure ? "Cannot resolve destination host"
                        : e.Status == WebExceptionStatus.ConnectFailure ? "Cannot connect to destination host"
                        : e.Status == WebExceptionStatus.Timeout ? "Request timeout"
                        : e.Message;
                }
                catch (Exception e) { result.error = e.Message; }
                done(result);
            }) { IsBackground = true, Name = "HTTP " + url }.Start();
        }
    }

    public sealed class WWWForm
    {
        readonly StringBuilder body = new StringBuilder();

        internal static string Escape(string s) => Uri.EscapeDataString(s ?? "").Replace("%20", "+");

        public void AddField(string fieldName, string value)
        {
            if (body.Length > 0) body.Append('&');
            body.Append(Escape(fieldName)).Append('=').Append(Escape(value));
        }

        public byte[] data => Encoding.UTF8.GetBytes(body.ToString());
    }

    public class WWW : IDisposable
    {
        volatile bool done;
        Http.Result result;

        public WWW(string url)
        {
            this.url = url;
            Http.Start(url, "GET", new Dictionary<string, string>(), null, 32, r => { result = r; done = true; });
        }

        public string url { get; }
        public bool isDone => done;
        public byte[] bytes => done ? result.data : null;
        public string text => bytes == null ? "" : Encoding.UTF8.GetString(bytes);
        public string error => !done ? null : result.error ?? (result.code >= 400 ? result.code + " " + result.status : null);
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] bytes;
        public byte[] data => bytes;
        public string text => bytes == null ? "" : Encoding.UTF8.GetString(bytes);
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D decoded;

        public Texture2D texture
        {
            get
            {
                if (decoded is null && bytes != null)
                {
                    var t = new Texture2D(2, 2);
                    if (t.LoadImage(bytes)) decoded = t;
                }
                return decoded;
            }
        }
    }

    public class UnityWebRequest : IDisposable
    {
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        byte[] body;
        volatile bool done;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }
        public string method { get; set; }
        public int redirectLimit { get; set; } = 32;
        public DownloadHandler downloadHandler { get; set; }
        public bool isDone => done;
        public bool isError { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };
        /// <summary>
        /// nonReadable is ignored, so the decoded texture is always readable. In Unity, true leaves
        /// its pixels unreadable from script.
        /// </summary>
        public static UnityWebRequest GetTexture(string uri, bool nonReadable) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerTexture() };
        public static UnityWebRequest Post(string uri, WWWForm formData) => Form(uri, formData.data);
        public static UnityWebRequest Post(string uri, string postData) => Form(uri, Encoding.UTF8.GetBytes(WWWForm.Escape(postData)));

        static UnityWebRequest Form(string uri, byte[] data)
        {
            var request = new UnityWebRequest(uri, "POST") { downloadHandler = new DownloadHandlerBuffer(), body = data };
            request.headers["Content-Type"] = "application/x-www-form-urlencoded";
            return request;
        }

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        /// <summary>
        /// Every call starts a new request with the current url, method, headers and body. Unity
        /// refuses to send the same UnityWebRequest a second time and throws.
        /// </summary>
        public AsyncOperation Send()
        {
            Http.Start(url, method, new Dictionary<string, string>(headers), body, redirectLimit, r =>
            {
                isError = r.error != null;
                error = r.error;
                responseCode = r.code;
                if (downloadHandler != null) downloadHandler.bytes = r.data;
                done = true;
            });
            return new AsyncOperation(() => done);
        }

        /// <summary>
        /// Releases and aborts nothing here. Unity's Dispose frees the request's native resources.
        /// </summary>
        public void Dispose() { }
    }
}
