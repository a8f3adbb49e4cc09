// Stand-in for Unity's UnityEngine.Networking.UnityWebRequest and its handlers (engine not rebuilt): real HTTP, performed synchronously on send.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal byte[] m_Data;

        public bool isDone { get; internal set; }

        public byte[] data { get { return GetData(); } }

        public string text { get { return GetText(); } }

        protected virtual byte[] GetData() { return m_Data; }

        protected virtual string GetText()
        {
            byte[] d = GetData();
            return d == null ? null : HttpExchange.DecodeText(d);
        }

        internal virtual void Receive(byte[] bytes)
        {
            m_Data = bytes;
            isDone = true;
        }

        public virtual void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class UploadHandler : IDisposable
    {
        internal byte[] m_Data;

        public byte[] data { get { return m_Data; } }

        public string contentType { get; set; }

        public float progress { get; internal set; }

        public virtual void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { m_Data = data; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError
        }

        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbHEAD = "HEAD";
        public const string kHttpVerbPOST = "POST";
        public const string kHttpVerbPUT = "PUT";
        public const string kHttpVerbCREATE = "CREATE";
        public const string kHttpVerbDELETE = "DELETE";

        private readonly Dictionary<string, string> m_RequestHeaders = new Dictionary<string, string>();
        private HttpExchangeResult m_Response;
        private bool m_Sent;
        private bool m_Aborted;

        public UnityWebRequest() { method = kHttpVerbGET; timeout = 0; }

        public UnityWebRequest(string url) : this() { this.url = url; }

        public UnityWebRequest(string url, string method) : this(url) { this.method = method; }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public bool chunkedTransfer { get; set; }
        public bool useHttpContinue { get; set; }
        /// <summary>
        /// Nothing here reads this value, so redirects follow HttpClient's own handling; Unity
        /// honors the limit, and a value of zero there stops redirects.
        /// </summary>
        public int redirectLimit { get; set; } = 32;
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }

        public bool isDone { get { return m_Response != null; } }
        public long responseCode { get { return m_Response == null ? 0 : m_Response.responseCode; } }
        public string error { get { return m_Response == null ? null : (m_Response.httpError ? m_Response.statusLine : m_Response.error); } }
        public bool isNetworkError { get { return m_Response != null && m_Response.networkError; } }
        public bool isHttpError { get { return m_Response != null && m_Response.httpError; } }
        public float downloadProgress { get { return isDone ? 1f : (m_Sent ? 0f : -1f); } }
        public float uploadProgress { get { return isDone ? 1f : (m_Sent ? 0f : -1f); } }
        public ulong downloadedBytes { get { return m_Response == null ? 0UL : (ulong)m_Response.data.Length; } }
        public ulong uploadedBytes { get { return m_Response == null || uploadHandler == null || uploadHandler.data == null ? 0UL : (ulong)uploadHandler.data.Length; } }

        public Result result
        {
            get
            {
                // No state here yields DataProcessingError, which Unity reports when the download
                // handler fails.
                if (m_Response == null) return Result.InProgress;
                if (m_Response.networkError) return Result.ConnectionError;
                if (m_Response.httpError) return Result.ProtocolError;
                return Result.Success;
            }
        }

        public void SetRequestHeader(string name, string value)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("Cannot set a Request Header with a null or empty name");
            m_RequestHeaders[name] = value;
        }

        public string GetRequestHeader(string name)
        {
            string v;
            return m_RequestHeaders.TryGetValue(name, out v) ? v : null;
        }

        public string GetResponseHeader(string name)
        {
            if (m_Response == null || name == null) return null;
            string v;
            return m_Response.responseHeaders.TryGetValue(name.ToUpperInvariant(), out v) ? v : null;
        }

        public Dictionary<string, string> GetResponseHeaders()
        {
            return m_Response == null ? null : new Dictionary<string, string>(m_Response.responseHeaders);
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            UnityWebRequestAsyncOperation op = new UnityWebRequestAsyncOperation();
            op.webRequest = this;
            // The exchange finishes before this returns, so the operation is already done when it
            // is handed back, unlike Unity, which returns at once and completes later.
            Perform();
            op.SetDone();
            return op;
        }

        public AsyncOperation Send() { return SendWebRequest(); }

        private void Perform()
        {
            if (m_Sent) throw new InvalidOperationException("UnityWebRequest has already been sent; cannot begin sending the request again");
            m_Sent = true;
            if (m_Aborted)
            {
                m_Response = new HttpExchangeResult { networkError = true, error = "Request aborted" };
                return;
            }
            Dictionary<string, string> headers = new Dictionary<string, string>(m_RequestHeaders);
            byte[] body = null;
            if (uploadHandler != null)
            {
                body = uploadHandler.data ?? new byte[0];
                if (!headers.ContainsKey("Content-Type")) headers["Content-Type"] = uploadHandler.contentType ?? "application/octet-stream";
            }
            int t = timeout > 0 ? timeout : WWW.DefaultTimeoutSeconds;
            m_Response = HttpExchange.Perform(url, method, body, headers, t);
            if (uploadHandler != null) uploadHandler.progress = 1f;
            if (downloadHandler != null) downloadHandler.Receive(m_Response.data);
        }

        public void Abort()
        {
            // This only sets a flag that is read at send time. Before sending, it turns the send
            // into a connection error. After sending, it has no effect, since the exchange is
            // already over. Unity also cancels a request that is in flight.
            m_Aborted = true;
        }

        public void Dispose()
        {
            if (disposeDownloadHandlerOnDispose && downloadHandler != null) downloadHandler.Dispose();
            if (disposeUploadHandlerOnDispose && uploadHandler != null) uploadHandler.Dispose();
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        public static UnityWebRequest Delete(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbDELETE);
        }

        public static UnityWebRequest Head(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbHEAD);
        }

        public static UnityWebRequest Put(string uri, byte[] bodyData)
        {
            return new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));
        }

        public static UnityWebRequest Put(string uri, string bodyData)
        {
            return Put(uri, Encoding.UTF8.GetBytes(bodyData ?? ""));
        }

        public static UnityWebRequest Post(string uri, string postData)
        {
            UnityWebRequest r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), null);
            byte[] payload = string.IsNullOrEmpty(postData) ? null : Encoding.UTF8.GetBytes(EscapeURL(postData));
            r.uploadHandler = new UploadHandlerRaw(payload);
            r.uploadHandler.contentType = "application/x-www-form-urlencoded";
            return r;
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            UnityWebRequest r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), null);
            byte[] payload = formData == null ? null : formData.data;
            r.uploadHandler = new UploadHandlerRaw(payload != null && payload.Length > 0 ? payload : null);
            if (formData != null)
            {
                foreach (KeyValuePair<string, string> h in formData.headers)
                {
                    if (h.Key == "Content-Type") r.uploadHandler.contentType = h.Value;
                    else r.SetRequestHeader(h.Key, h.Value);
                }
            }
            return r;
        }

        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            WWWForm form = new WWWForm();
            if (formFields != null)
                foreach (KeyValuePair<string, string> f in formFields) form.AddField(f.Key, f.Value);
            return Post(uri, form);
        }

        public static string EscapeURL(string s)
        {
            if (s == null) return null;
            return HttpExchange.UrlEncode(s);
        }

        public static string UnEscapeURL(string s)
        {
            if (s == null) return null;
            return WebUtility.UrlDecode(s);
        }
    }
}
