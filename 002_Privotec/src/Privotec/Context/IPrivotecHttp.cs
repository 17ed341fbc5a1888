using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Privotec.Context
{
    /// <summary>
    /// HTTP requests for the panels.
    /// </summary>
    public interface IPrivotecHttp : IPrivotecInterface
    {
        Task<byte[]> HttpByteArrayAsync(string url);
        Task<string> HttpGetGbkStringAsync(string url);
        Task<string> HttpGetStringAsync(string url, bool automaticDecompress = false);
        Task<string> HttpGetStringAsync(string url, string cookie_header, string cookie_content);
        Task<string> HttpGetStringAsync(string url, Dictionary<string, string> head);
        Task<string> HttpGetStringAsync(string url, string cookie, double timeoutSeconds = 0, Dictionary<string, string> head = null);
        Task<HttpResponseMessage> HttpPostAsync(string url, HttpContent http_content, bool need_cookie = false);
        Task<HttpResponseMessage> HttpPostStringAsync(string url, HttpContent http_content, string cookie, Dictionary<string, string> head = null);
    }
}
