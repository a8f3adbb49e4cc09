// Stand-in for the HTTP transport under Unity's WWW and UnityWebRequest (engine not rebuilt): one synchronous exchange through .NET's HttpClient.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace UnityEngine.Networking
{
    internal sealed class HttpExchangeResult
    {
        public long responseCode;
        public byte[] data = new byte[0];
        public Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
        public string error;
        public string statusLine;
        public bool networkError;
        public bool httpError;
    }

    internal static class HttpExchange
    {
        private static HttpClient s_Client;

        private static HttpClient Client
        {
            get
            {
                if (s_Client == null)
                {
                    HttpClientHandler handler = new HttpClientHandler();
                    handler.UseProxy = false;
                    // Redirects follow HttpClientHandler's own limit, 50 by default, with no
                    // setting per request, where UnityWebRequest stops after its redirectLimit,
                    // which is 32 unless set.
                    handler.AllowAutoRedirect = true;
                    s_Client = new HttpClient(handler);
                    s_Client.Timeout = System.Threading.Timeout.InfiniteTimeSpan;
                }
                return s_Client;
            }
        }

        private static readonly HashSet<string> ContentHeaders = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "Content-Type", "Content-Length", "Content-Encoding", "Content-Language", "Content-Location",
            "Content-MD5", "Content-Range", "Content-Disposition", "Expires", "Last-Modified", "Allow"
        };

        public static HttpExchangeResult Perform(string url, string method, byte[] body, IDictionary<string, string> headers, int timeoutSeconds)
        {
            HttpExchangeResult result = new HttpExchangeResult();
            Uri uri;
            if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                result.networkError = true;
                result.error = "Malformed URL";
                return result;
            }
            if (uri.IsFile) return ReadFile(uri, result);
            if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
            {
                result.networkError = true;
                result.error = "Unsupported Protocol";
                return result;
            }

            using (HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method ?? "GET"), uri))
            {
                if (body != null)
                {
                    request.Content = new ByteArrayContent(body);
                }
                if (headers != null)
                {
                    foreach (KeyValuePair<string, string> h in headers)
                    {
                        if (h.Key == null) continue;
                        if (ContentHeaders.Contains(h.Key))
                        {
                            if (request.Content == null) request.Content = new ByteArrayContent(new byte[0]);
                            request.Content.Headers.Remove(h.Key);
                            request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                        else
                        {
                            request.Headers.Remove(h.Key);
                            request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    }
                }
                if (body != null && body.Length > 0 && request.Content.Headers.ContentType == null)
                {
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }

                using (CancellationTokenSource cts = new CancellationTokenSource())
                {
                    if (timeoutSeconds > 0) cts.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
                    try
                    {
                        // Send blocks the calling thread until the whole response body has been
                        // read, unlike UnityWebRequest.SendWebRequest, which returns at once and
                        // finishes over later frames.
                        using (HttpResponseMessage response = Client.Send(request, HttpCompletionOption.ResponseContentRead, cts.Token))
                        {
                            result.responseCode = (long)(int)response.StatusCode;
                            foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers)
                                result.responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                            if (response.Content != null)
                            {
                                foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers)
                                    result.responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                                using (Stream s = response.Content.ReadAsStream(cts.Token))
                                using (MemoryStream ms = new MemoryStream())
                                {
                                    s.CopyTo(ms);
                                    result.data = ms.ToArray();
                                }
                            }
                            result.statusLine = "HTTP/" + response.Version.ToString(2) + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
                            result.responseHeaders["STATUS"] = result.statusLine;
                            if (result.responseCode >= 400)
                            {
                                result.httpError = true;
                                result.error = (int)response.StatusCode + " " + response.ReasonPhrase;
                            }
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        result.networkError = true;
                        result.error = "Request timeout";
                        result.data = new byte[0];
                    }
                    catch (HttpRequestException e)
                    {
                        result.networkError = true;
                        result.error = DescribeFailure(e);
                        result.data = new byte[0];
                    }
                    catch (IOException)
                    {
                        result.networkError = true;
                        result.error = "Cannot connect to destination host";
                        result.data = new byte[0];
                    }
                }
            }
            return result;
        }

        private static string DescribeFailure(HttpRequestException e)
        {
            System.Net.Sockets.SocketException se = e.InnerException as System.Net.Sockets.SocketException;
            if (se != null && (se.SocketErrorCode == System.Net.Sockets.SocketError.HostNotFound || se.SocketErrorCode == System.Net.Sockets.SocketError.NoData || se.SocketErrorCode == System.Net.Sockets.SocketError.TryAgain))
                return "Cannot resolve destination host";
            if (e.HttpRequestError == HttpRequestError.NameResolutionError) return "Cannot resolve destination host";
            if (e.HttpRequestError == HttpRequestError.SecureConnectionError) return "Unable to complete SSL connection";
            return "Cannot connect to destination host";
        }

        private static HttpExchangeResult ReadFile(Uri uri, HttpExchangeResult result)
        {
            try
            {
                result.data = File.ReadAllBytes(uri.LocalPath);
                result.responseCode = 0;
            }
            catch (Exception)
            {
                result.networkError = true;
                result.error = "Cannot connect to destination host";
            }
            return result;
        }

        // Form/URL escaping as Unity writes it: spaces as '+', escapes with lower-case hex digits.
        public static string UrlEncode(string s)
        {
            string encoded = WebUtility.UrlEncode(s);
            StringBuilder sb = new StringBuilder(encoded.Length);
            for (int i = 0; i < encoded.Length; i++)
            {
                sb.Append(encoded[i]);
                if (encoded[i] == '%' && i + 2 < encoded.Length)
                {
                    sb.Append(char.ToLowerInvariant(encoded[i + 1]));
                    sb.Append(char.ToLowerInvariant(encoded[i + 2]));
                    i += 2;
                }
            }
            return sb.ToString();
        }

        public static string DecodeText(byte[] data)
        {
            if (data == null || data.Length == 0) return "";
            int offset = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
            return Encoding.UTF8.GetString(data, offset, data.Length - offset);
        }
    }
}
