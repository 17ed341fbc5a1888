/*
 * Sends the panels' HTTP GET and POST requests through two static HttpClients, one plain and one
 * that decompresses bodies. The cookie-taking GET and both POST helpers build their request in
 * Build, which adds a Cookie header when one is given and then any extra headers. POST helpers
 * return the raw response and leave disposing it to the caller; GET helpers return the body text.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Privotec.Util
{
    /// <summary>
    /// HTTP requests of the panels over one shared HttpClient. The cookie is the one the host set
    /// (AppMain.SetHostAppCookie) unless a call gives its own.
    /// </summary>
    public static class Globals
    {
        private static readonly HttpClient _client = new HttpClient();
        private static readonly HttpClient _decompressingClient = new HttpClient(new HttpClientHandler { AutomaticDecompression = DecompressionMethods.All });

        /// <summary>
        /// This is null when the context has no data accessor or no context provider, and Build
        /// then adds no Cookie header.
        /// </summary>
        private static string HostCookie => Product.Voyager.PrivotecContextImpl.GetInstance().DataAccessor?.ContextProvider?.Cookie;

        public static async Task<byte[]> HttpByteArrayAsync(string url)
        {
            return await _client.GetByteArrayAsync(url);
        }

        public static async Task<string> HttpGetGbkStringAsync(string url)
        {
            var bytes = await _client.GetByteArrayAsync(url);
            // The bytes are decoded as GBK, whatever charset the response declares.
            return Privotec.Core.Protocols.PrivotecHelper.GbkEncoding.GetString(bytes);
        }

        public static Task<string> HttpGetStringAsync(string url, bool automaticDecompress = false)
        {
            return (automaticDecompress ? _decompressingClient : _client).GetStringAsync(url);
        }

        public static Task<string> HttpGetStringAsync(string url, string cookie_header, string cookie_content)
        {
            // The pair goes out as a header named cookie_header. The cookie argument stays null,
            // so Build adds no Cookie header of its own.
            return HttpGetStringAsync(url, null, 0, new Dictionary<string, string> { [cookie_header] = cookie_content });
        }

        public static Task<string> HttpGetStringAsync(string url, Dictionary<string, string> head)
        {
            return HttpGetStringAsync(url, null, 0, head);
        }

        /// <summary>
        /// A timeout of 0 or less waits as long as the client does.
        /// </summary>
        public static async Task<string> HttpGetStringAsync(string url, string cookie, double timeoutSeconds = 0, Dictionary<string, string> head = null)
        {
            using var request = Build(HttpMethod.Get, url, null, cookie, head);
            // A positive timeout cancels the send after that many seconds, so 2.5 gives 2500 ms.
            // Otherwise the source never cancels and the client's own Timeout applies.
            using var cancel = timeoutSeconds > 0 ? new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(timeoutSeconds)) : new System.Threading.CancellationTokenSource();
            using var response = await _client.SendAsync(request, cancel.Token);
            // The body is read whatever the status code, so an error response comes back as text
            // rather than as an exception.
            return await response.Content.ReadAsStringAsync();
        }

        public static Task<HttpResponseMessage> HttpPostAsync(string url, HttpContent http_content, bool need_cookie = false)
        {
            return _client.SendAsync(Build(HttpMethod.Post, url, http_content, need_cookie ? HostCookie : null, null));
        }

        public static Task<HttpResponseMessage> HttpPostStringAsync(string url, HttpContent http_content, string cookie, Dictionary<string, string> head = null)
        {
            return _client.SendAsync(Build(HttpMethod.Post, url, http_content, cookie, head));
        }

        private static HttpRequestMessage Build(HttpMethod method, string url, HttpContent content, string cookie, Dictionary<string, string> head)
        {
            var request = new HttpRequestMessage(method, url) { Content = content };
            if (!string.IsNullOrEmpty(cookie))
            {
                // TryAddWithoutValidation skips header-format checks, so the cookie text goes out
                // exactly as given.
                request.Headers.TryAddWithoutValidation("Cookie", cookie);
            }
            if (head != null)
            {
                foreach (var pair in head)
                {
                    request.Headers.TryAddWithoutValidation(pair.Key, pair.Value);
                }
            }
            return request;
        }
    }
}
