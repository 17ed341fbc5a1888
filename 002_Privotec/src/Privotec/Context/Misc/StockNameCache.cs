/*
 * Looks up a security's display name from the data center. GetStockNameByType builds a
 * StockNameQueryInfo from the security's code and market, sends it as a JSON getstockname command,
 * blocks for the reply, and reads the name from the nested Result object. The type argument is not
 * used in this method, and every call issues a fresh request.
 */
using Garnonex.DataAccessImpl.Instructure;
using Garnonex.DataAccessImpl.Instructure.request;
using System.Text.Json;
using System.Text.Json.Serialization;
using Privotec.Core;
using Privotec.Util;

namespace Privotec.Context.Misc
{
    partial class StockNameCache : Singleton<StockNameCache>, IStockNameCache
    {
        public class StockNameQueryInfo
        {
            public StockNameQueryInfo(Core.Security security)
            {
                // Both fields are sent as strings: Code via ToString and Market via
                // OldIdOrNewMarket.
                this.Code = security.Code.ToString();
                this.Market = security.Market.OldIdOrNewMarket;
            }

            
            [JsonPropertyName("method")]
            public string Method { get; set; } = "getstockname";


            [JsonPropertyName("code")]
            public string Code { get; set; }
            [JsonPropertyName("market")]
            public string Market { get; set; }

        }

        internal class GetStockNameResult
        {
            /// <summary>
            /// The wrapper key is Result with a capital R while the inner keys are lowercase, so
            /// the reply must match that mix.
            /// </summary>
            [JsonPropertyName("Result")]
            public GetStockNameInfo result { get; set; }

        }

        internal class GetStockNameInfo
        {
            [JsonPropertyName("market")]

            public string Market { get; set; }
            [JsonPropertyName("code")]

            public string Code { get; set; }
            [JsonPropertyName("name")]

            public string name { get; set; }
        }

        public string GetStockNameByType(Core.Security security, StockNameType type)
        {
            StockNameQueryInfo info = new StockNameQueryInfo(security);
            string command = JsonSerializer.Serialize(info);
            // Blocks on .Result; a null or non-DataResponse reply skips parsing and ends in
            // string.Empty.
            DataResponse result =  DataCenterService.Instance.InvokeRequest(command).Result as DataResponse;
            if(result is not null)
            {
                GetStockNameResult data = JsonSerializer.Deserialize<GetStockNameResult>(result.JSonString);
                if(data is not null && data.result is not null)
                {
                    GetStockNameInfo getStockNameInfo = data.result;
                    // A missing Result object and a null or empty name both end in string.Empty,
                    // as does a failed reply, so callers cannot tell a failed request from an
                    // unnamed security.
                    if (!string.IsNullOrEmpty(getStockNameInfo.name))
                    {
                        return getStockNameInfo.name;
                    }
                }
            }
            return string.Empty;
        }
    }
}
