using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Privotec.Core.Interfaces.DataAccess.DataProviders
{
    /// <summary>
    /// HTTP through the host: each call returns the body of the reply, or "" when none came.
    /// </summary>
    public interface IHttpProvider
    {
        Task<string> HttpGetStringAsync(string url, Dictionary<string, string> httpHeaders);

        Task<string> HttpGetStringAsync(string url, string cookie, Dictionary<string, string> httpHeaders = null);

        Task<string> HttpPostStringAsync(string postUrl, HttpContent http_content, string cookie, Dictionary<string, string> httpHeaders = null);
    }
}
