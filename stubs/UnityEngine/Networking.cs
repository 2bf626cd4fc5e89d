// Stand-in for UnityEngine.Networking: UnityWebRequest doing real HTTP with HttpClient; STANDIN_HOSTS maps a host to a local base URL.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public Dictionary<string, string> headers => new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var f in fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(WebUtility.UrlEncode(f.Key)).Append('=').Append(WebUtility.UrlEncode(f.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }
}

namespace UnityEngine.Networking
{
    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
        public void Dispose() { }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class DownloadHandler : IDisposable
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? "" : Encoding.UTF8.GetString(data);
        public bool isDone { get; internal set; }
        internal virtual void Receive(byte[] bytes) { data = bytes; isDone = true; }
        public void Dispose() { }
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class DownloadHandlerTexture : DownloadHandler
    {
        public Texture2D texture { get; private set; }
        public DownloadHandlerTexture() { }
        /// <summary>
        /// The readable flag is ignored in this stub. In Unity, passing false makes a texture whose
        /// pixel data can't be read back from script.
        /// </summary>
        public DownloadHandlerTexture(bool readable) { }
        internal override void Receive(byte[] bytes)
        {
            base.Receive(bytes);
            // Size from a PNG header when there is one; the bytes are kept, not decoded.
            bool png = bytes.Length > 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
            // Bytes that are not PNG, such as a JPEG that Unity would decode, give a 2x2 texture
            // here whatever the image's real size.
            texture = png ? new Texture2D(BigEndian(bytes, 16), BigEndian(bytes, 20)) : new Texture2D(2, 2);
            texture.LoadImage(bytes);
        }
        static int BigEndian(byte[] b, int i) => (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];
        public static Texture2D GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerTexture)?.texture;
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, "GET", new DownloadHandlerTexture(true), null);
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        static readonly HttpClient client = new HttpClient();
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        public string url { get; set; }
        public string method { get; set; } = "GET";
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public int timeout { get; set; }
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isDone { get; private set; }

        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer(), null);
        /// <summary>As Unity does, the string is URL-encoded and sent as a form body.</summary>
        public static UnityWebRequest Post(string uri, string postData)
        {
            var up = new UploadHandlerRaw(Encoding.UTF8.GetBytes(WebUtility.UrlEncode(postData ?? ""))) { contentType = "application/x-www-form-urlencoded" };
            return new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer(), up);
        }
        public static UnityWebRequest Post(string uri, WWWForm form)
        {
            var up = new UploadHandlerRaw(form.data) { contentType = "application/x-www-form-urlencoded" };
            return new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer(), up);
        }

        public void SetRequestHeader(string name, string value) { headers[name] = value; }

        /// <summary>STANDIN_HOSTS "host=http://base,...": a request to that host goes to that base URL instead.</summary>
        internal static string MapHost(string url)
        {
            string map = Environment.GetEnvironmentVariable("STANDIN_HOSTS");
            if (string.IsNullOrEmpty(map) || !Uri.TryCreate(url, UriKind.Absolute, out var uri)) return url;
            foreach (var pair in map.Split(','))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0 && string.Equals(pair.Substring(0, eq).Trim(), uri.Host, StringComparison.OrdinalIgnoreCase))
                    return pair.Substring(eq + 1).Trim().TrimEnd('/') + uri.PathAndQuery;
            }
            return url;
        }

        /// <summary>
        /// Runs on a background task; the result is taken over on the main thread when a frame sees it finished.
        /// The first frame after the send waits up to 5 s of real time for it, so that a reply comes within a
        /// frame of game time however busy the machine is (Engine.Run runs game time faster than real time).
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // Unity throws InvalidOperationException when a request is sent a second time. This
            // stub has no such check and builds and sends a fresh HTTP message on every call.
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            if (downloadHandler == null) downloadHandler = new DownloadHandlerBuffer();
            var msg = new HttpRequestMessage(new HttpMethod(method), MapHost(url));
            if (uploadHandler != null)
            {
                msg.Content = new ByteArrayContent(uploadHandler.data ?? new byte[0]);
                msg.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType ?? "application/octet-stream");
            }
            foreach (var h in headers)
            {
                if (msg.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                {
                    msg.Content.Headers.Remove(h.Key);
                    msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                else msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            // A timeout of 0 or less becomes 30 seconds here, whereas in Unity a timeout of 0
            // means the request never times out.
            var cts = new CancellationTokenSource(TimeSpan.FromSeconds(timeout > 0 ? timeout : 30));
            Task<(long code, byte[] body, string err)> task = Task.Run(async () =>
            {
                try
                {
                    using (var resp = await client.SendAsync(msg, cts.Token))
                    {
                        byte[] body = await resp.Content.ReadAsByteArrayAsync(cts.Token);
                        return ((long)resp.StatusCode, body, (string)null);
                    }
                }
                catch (OperationCanceledException) { return (0L, (byte[])null, "Request timeout"); }
                catch (Exception e) { return (0L, (byte[])null, "Cannot connect to destination host (" + e.Message + ")"); }
            });
            bool waited = false;
            op.poll = _ =>
            {
                if (!waited) { waited = true; task.Wait(TimeSpan.FromSeconds(5)); }
                if (!task.IsCompleted) return false;
                var r = task.Result;
                responseCode = r.code;
                if (r.err != null) { result = Result.ConnectionError; error = r.err; }
                else
                {
                    downloadHandler.Receive(r.body);
                    if (r.code >= 400) { result = Result.ProtocolError; error = "HTTP/1.1 " + r.code + " " + ((HttpStatusCode)r.code); }
                    else result = Result.Success;
                }
                isDone = true;
                return true;
            };
            Engine.operations.Add(op);
            return op;
        }

        public void Dispose() { }
    }
}
