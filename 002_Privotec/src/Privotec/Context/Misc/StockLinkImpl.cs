/*
 * Fetches key/value pairs for a named section from the data center. GetStockLink serializes a
 * StocklinkInfo as the JSON command, waits synchronously for the response, and deserializes the
 * response JSON into a StockLinkResult. Each StockLinkKeyValues item in that result becomes a
 * KeyValuePair entry.
 */
using System.Collections.Generic;
using Privotec.Core;
using Privotec.Util;
using Garnonex.DataAccessImpl.Instructure;
using Garnonex.DataAccessImpl.Instructure.request;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Privotec.Context.Misc
{
    public class StocklinkInfo
    {
        public StocklinkInfo(string sectionName)
        {
            SectionName = sectionName;
        }

        [JsonPropertyName("method")]
        public string Method { get; set; } = "stocklink";

        [JsonPropertyName("sectionname")]
        public string SectionName { get; set; } = string.Empty;
    }

    public class StockLinkResult
    {
        /// <summary>
        /// Has no JsonPropertyName, so with default options the response must use the exact key
        /// ResultList. For example, {'ResultList':[{'key':'a','value':'b'}]} yields one pair, (a,
        /// b).
        /// </summary>
        public List<StockLinkKeyValues> ResultList { get; set; } = new List<StockLinkKeyValues>();
    }

    public class StockLinkKeyValues
    {
        [JsonPropertyName("key")]
        public string Key { get; set; } = string.Empty;

        [JsonPropertyName("value")]
        public string Value { get; set; } = string.Empty;
    }

    class StockLinkImpl : Singleton<StockLinkImpl>, IStockLink
    {
        public List<KeyValuePair<string, string>> GetStockLink(string section_name)
        {
            StocklinkInfo info = new StocklinkInfo(section_name);
            string command = JsonSerializer.Serialize(info);
            // Blocks on .Result. A null or non-DataResponse result makes the as-cast yield null,
            // and the method then returns an empty list.
            DataResponse result = DataCenterService.Instance.InvokeRequest(command).Result as DataResponse;
            List<KeyValuePair<string, string>> ResultList = new List<KeyValuePair<string, string>>();

            if (result is not null)
            {            
                // Malformed JSON makes Deserialize throw, and the exception is not caught here.
                StockLinkResult data = JsonSerializer.Deserialize<StockLinkResult>(result.JSonString);

                if (data is not null && data.ResultList is not null)
                {
                    foreach (StockLinkKeyValues keyValuePair in data.ResultList)
                    {
                        // Order and duplicate keys are kept as received.
                        ResultList.Add(new KeyValuePair<string, string>(keyValuePair.Key, keyValuePair.Value));
                    }
                }
            }
            return ResultList;
        }
    }
}
