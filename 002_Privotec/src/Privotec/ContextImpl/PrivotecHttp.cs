/*
 * Exposes the HTTP helpers of Globals through IPrivotecHttp, and AuxiliaryFacilitiesImpl registers
 * this singleton as the resolver for that interface. Each method passes its arguments on unchanged
 * and returns the task from Globals directly, without awaiting or wrapping it. Results and
 * exceptions therefore reach the caller just as Globals produces them.
 */
using Privotec.Context;
using Privotec.Core;
using Privotec.Util;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Privotec.ContextImpl
{
    /// <summary>
    /// The class holds no state, so one shared instance serves every caller.
    /// </summary>
    internal class PrivotecHttp : Singleton<PrivotecHttp>, IPrivotecHttp
    {
        /// <inheritdoc/>
        public Task<byte[]> HttpByteArrayAsync(string url)
        {
            return Globals.HttpByteArrayAsync(url);
        }

        /// <inheritdoc/>
        public Task<string> HttpGetGbkStringAsync(string url)
        {
            return Globals.HttpGetGbkStringAsync(url);
        }

        /// <inheritdoc/>
        public Task<string> HttpGetStringAsync(string url, bool automaticDecompress = false)
        {
            return Globals.HttpGetStringAsync(url, automaticDecompress);
        }

        /// <inheritdoc/>
        public Task<string> HttpGetStringAsync(string url, string cookie_header, string cookie_content)
        {
            return Globals.HttpGetStringAsync(url, cookie_header, cookie_content);
        }

        /// <inheritdoc/>
        public Task<string> HttpGetStringAsync(string url, Dictionary<string, string> head)
        {
            return Globals.HttpGetStringAsync(url, head);
        }

        /// <inheritdoc/>
        public Task<string> HttpGetStringAsync(string url, string cookie, double timeoutSeconds = 0, Dictionary<string, string> head = null)
        {
            // The default timeoutSeconds of 0 and a null head are forwarded as they are; Globals
            // decides what they mean.
            return Globals.HttpGetStringAsync(url, cookie, timeoutSeconds, head);
        }

        /// <inheritdoc/>
        public Task<HttpResponseMessage> HttpPostAsync(string url, HttpContent http_content, bool need_cookie = false)
        {
            return Globals.HttpPostAsync(url, http_content, need_cookie);
        }

        /// <inheritdoc/>
        public Task<HttpResponseMessage> HttpPostStringAsync(string url, HttpContent http_content, string cookie, Dictionary<string, string> head = null)
        {
            return Globals.HttpPostStringAsync(url, http_content, cookie, head);
        }
    }
}
