/*
 * Sends query models to a remote data service as JSON POST bodies and turns the replies into
 * response objects that carry an error code. A public method serializes the parameters, an
 * internal method picks the default URL and parses the reply, and RequestFuyaoDataAsync does the
 * HTTP exchange through the accessor's HttpProvider with the context cookie. Outcomes map to codes
 * in a fixed way. A serialization or parse exception gives P_UNKOWN_ERROR and no reply gives
 * P_NETWORK_TIMEOUT. A reply with StatusCode 0 gives P_SUCCESS, and any other StatusCode gives
 * P_FAILED.
 */
using Privotec.Core;
using Privotec.Core.Interfaces.DataAccess.Business;
using Privotec.Core.Interfaces.DataAccess.DataProviders;
using Privotec.Core.Interfaces.Interface.DataAccess;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Privotec.Core.Interfaces;
using System.Text.Json;

namespace Privotec.Provider.FuyaoCommon
{
    class FuyaoDataProvider : IFuyaoDataProvider
    {
        /// <summary>
        /// These are the default endpoints, used whenever the caller passes a null or empty URL.
        /// </summary>
        public static  readonly string FuyaoSpecificDataUrl = "https://market-data.example/fetch-data-server/fetch/v1/specific_data";
        public static readonly string FuyaoIntervalDataUrl = "https://market-data.example/fetch-data-server/fetch/v1/interval_data";

        /// <summary>
        /// Supplies the HTTP provider and the cookie. Both are read anew on each request, so a
        /// changed context cookie applies to later calls.
        /// </summary>
        private readonly IDataAccessor _dataAccessor;

        public FuyaoDataProvider(IDataAccessor dataAccessor)
        {
            _dataAccessor = dataAccessor;
        }

        /// <summary>
        /// Returns the body text. It returns null when the reply is null or empty, or when building
        /// or sending the request throws. Both internal callers treat null as P_NETWORK_TIMEOUT.
        /// </summary>
        private async Task<string> RequestFuyaoDataAsync(string requestUrl, string requestBody, IDictionary<string, string> headerParams = null)
        {
            try
            {
                using var httpContent = new StringContent(requestBody);
                // Content-Type is set first, and the caller's headers are then added to the same
                // content headers.
                httpContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                if (headerParams != null)
                {
                    foreach(var header in headerParams)
                    {
                        httpContent.Headers.Add(header.Key, header.Value);
                    }
                }

                // Source-Id defaults to PC only when the caller's headers did not supply one, so a
                // value from the caller wins.
                if (!httpContent.Headers.Contains("Source-Id"))
                {
                    httpContent.Headers.Add("Source-Id", "PC");
                }

                // Accept-Encoding travels in its own dictionary, separate from the content
                // headers.
                var resultStr = await _dataAccessor.DataProviders.HttpProvider.HttpPostStringAsync(requestUrl, httpContent, _dataAccessor.ContextProvider.Cookie, new Dictionary<string, string> { { "Accept-Encoding", "gzip" } });
                if (!string.IsNullOrEmpty(resultStr))
                {
                    return resultStr;
                }
            }
            catch (Exception)
            {
                // Any exception falls through to the null return below.
                ;
            }

            return null;
        }

        internal async Task<IFuyaoSpecificDataResponse> RequestSpecificDataAsync(string requestModel, string requestUrl = null
            , IDictionary<string, string> headerParams = null)
        {
            try
            {
                // A null or empty requestUrl selects FuyaoSpecificDataUrl.
                if (string.IsNullOrEmpty(requestUrl))
                {
                    requestUrl = FuyaoSpecificDataUrl;
                }
                var responsestr = await RequestFuyaoDataAsync(requestUrl, requestModel, headerParams);
                // A null or empty body skips parsing and reaches the P_NETWORK_TIMEOUT return at
                // the end. A body that is the JSON literal null also parses to null and takes that
                // same path. A malformed body throws inside Deserialize and is caught as
                // P_UNKOWN_ERROR.
                var result = string.IsNullOrEmpty(responsestr) ? null : JsonSerializer.Deserialize<ResponseSpecificModel>(responsestr);

                if (result != null)
                {
                    // For example, StatusCode 0 yields P_SUCCESS, while StatusCode 3 yields
                    // P_FAILED with StatusMsg as ErrorMsg. Data is passed through in both cases,
                    // so a failed response still carries whatever data the reply held.
                    if (result?.StatusCode == 0)
                    {
                        return new FuyaoSpecificDataResponse
                        {
                            Data = result.Data,
                            ErrorCode = BussinessResponseCode.P_SUCCESS
                        };
                    }

                    return new FuyaoSpecificDataResponse
                    {
                        Data = result.Data,
                        ErrorCode = BussinessResponseCode.P_FAILED,
                        ErrorMsg = result?.StatusMsg
                    };
                }
            }
            catch (Exception e)
            {
                return new FuyaoSpecificDataResponse
                {
                    Data = null,
                    ErrorCode = BussinessResponseCode.P_UNKOWN_ERROR,
                    ErrorMsg = e.Message
                };
            }

            return new FuyaoSpecificDataResponse
            {
                Data = null,
                ErrorCode = BussinessResponseCode.P_NETWORK_TIMEOUT
            };
        }

        internal async Task<IFuyaoIntervalDataResponse> RequestIntervalDataAsync(string requestModel, string requestUrl = null
            , IDictionary<string, string> headerParams = null)
        {
            try
            {
                if (string.IsNullOrEmpty(requestUrl))
                {
                    requestUrl = FuyaoIntervalDataUrl;
                }
                var responsestr = await RequestFuyaoDataAsync(requestUrl, requestModel, headerParams);
                // The parse and status mapping match the specific-data path, using
                // ResponseIntervalModel instead.
                var result = string.IsNullOrEmpty(responsestr) ? null : JsonSerializer.Deserialize<ResponseIntervalModel>(responsestr);

                if (result != null)
                {
                    if (result?.StatusCode == 0)
                    {
                        return new FuyaoIntervalDataResponse
                        {
                            Data = result.Data,
                            ErrorCode = BussinessResponseCode.P_SUCCESS
                        };
                    }

                    return new FuyaoIntervalDataResponse
                    {
                        Data = result.Data,
                        ErrorCode = BussinessResponseCode.P_FAILED,
                        ErrorMsg = result?.StatusMsg
                    };
                }
            }
            catch (Exception e)
            {
                return new FuyaoIntervalDataResponse
                {
                    Data = null,
                    ErrorCode = BussinessResponseCode.P_UNKOWN_ERROR,
                    ErrorMsg = e.Message
                };
            }

            return new FuyaoIntervalDataResponse
            {
                Data = null,
                ErrorCode = BussinessResponseCode.P_NETWORK_TIMEOUT
            };
        }

        /// <summary>
        /// Serialization runs synchronously before any await. A serialization failure therefore
        /// comes back as an already completed task with P_UNKOWN_ERROR, rather than as a thrown
        /// exception.
        /// </summary>
        public Task<IFuyaoSpecificDataResponse> RequestFuyaoSpecificDataAsync(IQueryFuyaoSpecificParameters request, string requestUrl = null, IDictionary<string, string> headerParams = null)
        {
            var requestStr = string.Empty;
            try
            {
                // System.Text.Json writes the properties of the declared type. Serializing through
                // the concrete model writes all members of RequestSpecificDataModel, while any
                // other implementation is written only with the properties declared on the
                // interface.
                if (request is RequestSpecificDataModel model)
                {
                    requestStr = JsonSerializer.Serialize(model);
                }
                else
                {
                    requestStr = JsonSerializer.Serialize(request);
                }
            }
            catch (Exception e)
            {
                return Task.FromResult<IFuyaoSpecificDataResponse>(new FuyaoSpecificDataResponse
                {
                    Data = null,
                    ErrorCode = BussinessResponseCode.P_UNKOWN_ERROR,
                    ErrorMsg = e.Message
                });
            }

            // Later failures inside RequestSpecificDataAsync are caught there and converted into
            // response objects, so the returned task carries them as error codes.
            return RequestSpecificDataAsync(requestStr,requestUrl, headerParams);
        }

        public Task<IFuyaoIntervalDataResponse> RequestFuyaoIntervalDataAsync(IQueryFuyaoIntervalParameters request, string requestUrl = null, IDictionary<string, string> headerParams = null)
        {
            var requestStr = string.Empty;
            try
            {
                // This is the same concrete-type check as on the specific-data path, so
                // RequestIntervalDataModel instances are written with all their own properties.
                if (request is RequestIntervalDataModel model)
                {
                    requestStr = JsonSerializer.Serialize(model);
                }
                else
                {
                    requestStr = JsonSerializer.Serialize(request);
                }
            }
            catch (Exception e)
            {
                return Task.FromResult<IFuyaoIntervalDataResponse>(new FuyaoIntervalDataResponse
                {
                    Data = null,
                    ErrorCode = BussinessResponseCode.P_UNKOWN_ERROR,
                    ErrorMsg = e.Message
                });
            }

            return RequestIntervalDataAsync(requestStr,requestUrl, headerParams);
        }
    }
}
