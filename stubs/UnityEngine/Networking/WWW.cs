// Stand-in for Unity's UnityEngine.WWW (engine not rebuilt): real HTTP, performed synchronously when constructed; done from then on.
using System;
using System.Collections.Generic;
using System.Net;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        internal const int DefaultTimeoutSeconds = 10;

        private readonly string m_Url;
        private HttpExchangeResult m_Result;
        private bool m_IsBundleRequest;
        private AssetBundle m_AssetBundle;
        private bool m_AssetBundleLoaded;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_Url = url;
            Dictionary<string, string> h = headers == null ? new Dictionary<string, string>() : new Dictionary<string, string>(headers);
            if (postData != null && !ContainsKey(h, "Content-Type")) h["Content-Type"] = "application/x-www-form-urlencoded";
            m_Result = HttpExchange.Perform(url, postData == null ? "GET" : "POST", postData, h, DefaultTimeoutSeconds);
        }

        private WWW(string url, bool bundle) : this(url)
        {
            m_IsBundleRequest = bundle;
        }

        private static bool ContainsKey(Dictionary<string, string> h, string key)
        {
            foreach (string k in h.Keys) if (string.Equals(k, key, StringComparison.OrdinalIgnoreCase)) return true;
            return false;
        }

        /// <summary>
        /// The version and crc are ignored and nothing is cached: each call makes a fresh request,
        /// where Unity keeps the bundle in its cache by version and checks the crc.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, true); }

        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url, true); }

        public override bool keepWaiting { get { return !isDone; } }

        public bool isDone { get { return m_Result != null; } }

        public float progress { get { return isDone ? 1f : 0f; } }

        public float uploadProgress { get { return isDone ? 1f : 0f; } }

        public int bytesDownloaded { get { return m_Result == null ? 0 : m_Result.data.Length; } }

        public string url { get { return m_Url; } }

        public string error { get { return m_Result == null ? null : m_Result.error; } }

        public byte[] bytes
        {
            get
            {
                if (m_Result == null || m_IsBundleRequest) return new byte[0];
                return m_Result.data;
            }
        }

        public string text
        {
            get
            {
                if (m_Result == null || m_IsBundleRequest) return "";
                return HttpExchange.DecodeText(m_Result.data);
            }
        }

        public Dictionary<string, string> responseHeaders
        {
            get { return m_Result == null ? new Dictionary<string, string>() : new Dictionary<string, string>(m_Result.responseHeaders); }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                LoadImageIntoTexture(t);
                return t;
            }
        }

        /// <summary>
        /// Gives the same readable texture as texture, where Unity's is not readable from script.
        /// </summary>
        public Texture2D textureNonReadable { get { return texture; } }

        public void LoadImageIntoTexture(Texture2D texture)
        {
            if (texture == null) return;
            if (m_Result == null || m_Result.data.Length == 0) return;
            texture.LoadImage(m_Result.data);
        }

        // No bundle can be read here, so a downloaded bundle loads as null like an unreadable one.
        public AssetBundle assetBundle
        {
            get
            {
                if (!m_AssetBundleLoaded)
                {
                    m_AssetBundleLoaded = true;
                    if (m_Result != null && m_Result.error == null) m_AssetBundle = AssetBundle.LoadFromMemory(m_Result.data);
                }
                return m_AssetBundle;
            }
        }

        /// <summary>
        /// Does nothing, unlike Unity's Dispose, which aborts a running request; here the exchange
        /// has already ended in the constructor.
        /// </summary>
        public void Dispose() { }

        public static string EscapeURL(string s) { return UnityWebRequest.EscapeURL(s); }

        public static string UnEscapeURL(string s) { return UnityWebRequest.UnEscapeURL(s); }
    }
}
