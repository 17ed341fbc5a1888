/*
 * Carries HTTP GET and POST requests through the data center service instead of sending them
 * directly. Each public method takes a fresh id from InstanceIDProvider and serializes a request
 * object into indented JSON. That object holds the id, method, uri, an optional body and cookie
 * flag, and the header list. GetHttpResponse then awaits DataCenterService.Instance.InvokeHttp
 * with the id and JSON, deserializes the reply into HttpResponse, and returns only its httpdata
 * text.
 */
using Privotec.Core.Interfaces.DataAccess.DataProviders;
using Privotec.Core.Protocols;
using Garnonex.DataAccessImpl.Instructure;
using Garnonex.DataAccessImpl.Instructure.request;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace Garvitia.DataAccess.Impl.Instructure.Services
{
    internal class HttpProvider : IHttpProvider
    {
        private JsonSerializerOptions _options = new JsonSerializerOptions()
        {
            WriteIndented = true,
        };


        public async Task<string> HttpGetStringAsync(string url, Dictionary<string, string> httpHeaders)
        {
            var id = InstanceIDProvider.GetNext();

            // The same id goes into the JSON and is also passed separately to InvokeHttp. A null
            // header dictionary serializes headers as JSON null.
            var args = JsonSerializer.Serialize(new
            {
                id = id,
                method = "GET",
                uri = url,
                headers = httpHeaders?.Select(x => new HttpHeader
                {
                    key = x.Key,
                    value = x.Value,
                })
            }, _options);

            return await GetHttpResponse(id, args);
        }


        public async Task<string> HttpGetStringAsync(string url, string cookie, Dictionary<string, string> httpHeaders = null)
        {
            var id = InstanceIDProvider.GetNext();

            // This is the same request as the overload above, with has_cookie set to true; the
            // cookie text itself is not written into the JSON.
            var args = JsonSerializer.Serialize(new
            {
                id = id,
                method = "GET",
                uri = url,
                has_cookie = true,
                headers = httpHeaders?.Select(x => new HttpHeader
                {
                    key = x.Key,
                    value = x.Value,
                })
            }, _options);

            return await GetHttpResponse(id, args);
        }

        private async Task<string> GetHttpResponse(long id,string json)
        {
            DataResponse response = await DataCenterService.Instance.InvokeHttp(id, json);

            // A null response or empty JSON yields an empty string rather than an exception.
            if (response != null && !string.IsNullOrEmpty(response.JSonString))
            {
                // These options are not case-insensitive, so the reply must use exactly the
                // lowercase httpcode and httpdata names to bind.
                var result = JsonSerializer.Deserialize<HttpResponse>(response.JSonString, _options);
                return result.httpdata;
            }
            return string.Empty;
        }

        public async Task<string> HttpPostStringAsync(string postUrl, System.Net.Http.HttpContent http_content, string cookie, Dictionary<string, string> httpHeaders = null)
        {
            // The content is read as text up front so it can be embedded as the body string in the
            // request JSON.
            var postBody = await http_content.ReadAsStringAsync();
            var id = InstanceIDProvider.GetNext();

            // Content headers are merged into a copy of the caller's dictionary; a content header
            // replaces an entry with the same key.
            if (http_content.Headers != null)
            {
                httpHeaders = httpHeaders != null ? new Dictionary<string, string>(httpHeaders) : new Dictionary<string, string>();
                foreach (var item in http_content.Headers)
                {
                    // Only the first value of a multi-valued header is kept.
                    httpHeaders[item.Key] = item.Value?.FirstOrDefault();
                }
            }

            // Here has_cookie is set and the body travels as a JSON string. When content headers
            // existed, headers is never null because of the merge above.
            var args = JsonSerializer.Serialize(new
            {
                id = id,
                method = "POST",
                uri = postUrl,
                body = postBody,
                has_cookie = true,
                headers = httpHeaders?.Select(x => new HttpHeader
                {
                    key = x.Key,
                    value = x.Value,
                })
            }, _options);

            return await GetHttpResponse(id, args);
        }
    }

    class HttpHeader
    {
        public string key { get; set; }
        public string value { get; set; }
    }

    class HttpResponse
    {
        public int httpcode { get; set; }
        public string httpdata { get; set; }
    }
}
