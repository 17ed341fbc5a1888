/*
 * Requests a sorted ranking with one call to the data center and reshapes the reply into an
 * ordered list of securities. It also builds a per-security map holding the sorted field's value,
 * stored under the "intraday" key. A null reply, or one without results, returns the result as
 * first constructed.
 */
using Privotec.Api.Quotes.Protocols.Dto.Sort;
using Privotec.Core;
using Privotec.Core.Interfaces.Interface.Reponse;
using Privotec.Core.Interfaces.Model;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace Garnonex.DataAccessImpl.APIs.Sort
{
    static class SortApiImpl
    {
        internal static async Task<ISortMarketReplyData> RequestSortDataAsync(ISortQuoteParmeters parameters)
        {
            var result = new SortMarketReplyData();
            var request = new RequestSortInfo(parameters);
            var requestString = JsonSerializer.Serialize(request);

            var replyData = (await Instructure.DataCenterService.Instance.InvokeRequest(requestString)) as Instructure.request.DataResponse;

            if (replyData != null)
            {
                SortValues? response = JsonSerializer.Deserialize<SortValues>(replyData.JSonString);
                // Returning early leaves Total, securities and Data exactly as the
                // SortMarketReplyData constructor set them.
                if (response == null || response.ResultList == null)
                {
                    return result;
                }

                List<Security> securitys = new List<Security>();
                var data = new SecurityDataDic(response.ResultList.Count);
                // Total is the number of rows in this reply, for example 20 when a page of 20
                // comes back.
                result.Total = (uint)response.ResultList.Count;
                foreach (var item in response.ResultList)
                {
                    var subData = new Dictionary<Field, object>();
                    // The market is the old numeric id or a market name; an empty one gives the
                    // bad market.
                    var sec = Security.FromString(Market.ParseFromOldID(item.Market), item.Code);
                    // The list keeps the server's ranking order. A repeated security appears twice
                    // here, but only its last row survives in data.
                    securitys.Add(sec);
                    // Each entry is keyed by the requested sort field, so it holds just that one
                    // value.
                    subData[parameters.SortField] = item.Value;
                    data[sec] = subData;
                }

                result.securities = securitys;
                result.Data["intraday"] = data;
            }
            return result;
        }
    }

    class SecurityValues
    {
        [JsonPropertyName("market")]
        public string? Market { get; set; }

        [JsonPropertyName("code")]
        public string? Code { get; set; }

        [JsonPropertyName("name")]
        public string? Name { get; set; }

        [JsonPropertyName("value")]
        public double Value { get; set; }

    }

    class SortValues
    {
        public List<SecurityValues>? ResultList { get; set; }
    }
}
