/*
 * Fetches heat-map industry data by posting an empty JSON object to a fixed endpoint through the
 * accessor's HTTP provider, then deserializing the reply with its JSON provider. The outcome is
 * always returned as a CloudMapDataResponse. Failures during the request and parsing are reported
 * through ErrorCode and ErrorMsg rather than thrown. Data is set only when the reply's StatusCode
 * is 0.
 */
using System;
using System.Text.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Collections.Generic;
using System.Threading.Tasks;
using Privotec.Core;
using Privotec.Core.Interfaces.DataAccess.Business;
using Privotec.Core.Interfaces.Interface.DataAccess;
using Privotec.Core.Interfaces.DataAccess.DataProviders;

namespace Privotec.Provider.HeatMap
{
    internal class CloudMapProvider : IQueryCloudMapProvider
    {
        private readonly IDataAccessor _dataAccessor;
        private const string url = "https://cloud.example/accelerate/fuyao-query-cache/heatmap-stock/v1/get";
        public CloudMapProvider(IDataAccessor dataAccessor)
        {
            _dataAccessor = dataAccessor;
        }
        /// <summary>
        /// Only AppVersion is read from parameters, for the User-Agent header; a null parameters
        /// object throws before the try block.
        /// </summary>
        public async Task<IQueryCloudMapResponse> QueryCloudMapInfoAsync(IQueryCloudMapParameters parameters)
        {
            CloudMapDataResponse result = new()
            {
            };
            Dictionary<string, string> headers = new Dictionary<string, string>()
            {
                { "User-Agent", "cloud-map-tyb-" + parameters.AppVersion },
                { "Accept-Encoding", "gzip" }
            };
            var cookie = string.Empty;
            // A missing ContextProvider or an empty cookie leaves cookie as an empty string, so
            // the request is sent without a session cookie.
            if (!string.IsNullOrEmpty(_dataAccessor.ContextProvider?.Cookie))
            {
                cookie = _dataAccessor.ContextProvider.Cookie;
            }
            using StringContent httpContent = new("{}");
            // The body is always the literal "{}" and is disposed when the method returns.
            httpContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            try
            {
                var resultStr = await _dataAccessor.DataProviders.HttpProvider.HttpPostStringAsync(url, httpContent, cookie, headers);
                // A null or empty body is treated as a data error instead of being handed to the
                // deserializer.
                if (string.IsNullOrEmpty(resultStr))
                {
                    result.ErrorCode = BussinessResponseCode.DataException;
                    result.ErrorMsg = "no data return";
                    return result;
                }
                var response = _dataAccessor.ToolsProviders.JsonProvider.Deserialize<CloudMapResponse>(resultStr);
                // Any nonzero StatusCode is passed back with the server's StatusMsg, and Data
                // stays null.
                if (response.StatusCode == 0)
                {
                    result.Data = response.Data;
                    result.ErrorCode = BussinessResponseCode.Ok;
                }
                else
                {
                    result.ErrorCode = BussinessResponseCode.DataException;
                    result.ErrorMsg = response.StatusMsg;
                }
            }
            catch (JsonException jex)
            {
                result.ErrorCode = BussinessResponseCode.DataException;
                result.ErrorMsg = "JsonException：" + jex.Message;
            }
            catch (Exception e)
            {
                // This also catches null providers on the accessor and HTTP failures, so the
                // caller sees only DataException.
                result.ErrorCode = BussinessResponseCode.DataException;
                result.ErrorMsg = "UnknowException：" + e.Message;
            }
            return result;
        }
    }

    /// <summary>
    /// Result carrier; ErrorMsg defaults to empty so callers never read null on success.
    /// </summary>
    class CloudMapDataResponse : IQueryCloudMapResponse
    {
        public BussinessResponseCode ErrorCode { get; set; }
        public IndustryData? Data { get; set; }
        public string ErrorMsg { get; set; } = string.Empty;
    }
}
