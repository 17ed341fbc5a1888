/*
 * Asks the data center whether a security is in its auction or trading period at a given moment.
 * Each query serializes a small request object with System.Text.Json, sends it through
 * DataCenterService, and reads an integer flag from the JSON reply. Both queries share the
 * TradeStatusValues and CodeTradeStatus reply shapes, and the two request types differ only in
 * their method value. A null or non-DataResponse reply, or a missing result, gives false; a flag
 * above zero gives true. GetLastTradeDate sends no query.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Privotec.Context;
using Privotec.Core;
using Privotec.DataModel.Business;
using Privotec.Util;
using Garnonex.DataAccessImpl.Instructure;
using Garnonex.DataAccessImpl.Instructure.request;

namespace Privotec.ContextImpl
{

    /// <inheritdoc/>
    public class MarketTimeManager : Singleton<MarketTimeManager>, IMarketTimeManager
    {
        /// <summary>
        /// 获取证券某个时间是否为集合竞价时间
        /// </summary>
        public async Task<bool> IsInAutionTime(DateTime date, Security security)
        {
            var info = new TradeIsAuctionInfo(date, security);

            // The request serializes to an object with the keys method, code, market and date, in
            // declaration order.
            var request = JsonSerializer.Serialize(info);
            // The as cast yields null when the reply is not a DataResponse, and that case counts
            // as false.
            var response = await DataCenterService.Instance.InvokeRequest(request) as DataResponse;

            if (response != null)
            {
                // Malformed JSON makes Deserialize throw. Nothing here catches it, so the
                // exception faults the returned task.
                var result = JsonSerializer.Deserialize<TradeStatusValues>(response.JSonString);
                // Only a positive flag counts; 0 and negative values give false.
                if (result != null &&
                    result.result != null &&
                    result.result.data > 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 获取证券某个时间是否为交易时间
        /// </summary>
        public async Task<bool> IsInTradeTime(DateTime date, Security security)
        {
            var info = new TradeIsTradeInfo(date, security);

            var request = JsonSerializer.Serialize(info);
            // This is the same round trip as IsInAutionTime, with istradetime as the method.
            var response = await DataCenterService.Instance.InvokeRequest(request) as DataResponse;

            if (response != null)
            {
                var result = JsonSerializer.Deserialize<TradeStatusValues>(response.JSonString);
                if (result != null &&
                    result.result != null &&
                    result.result.data > 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 获取某个日期之前的交易日，目前只返回传入的日期
        /// </summary>
        /// <param name="count">最近 count 个交易日</param>
        /// <returns>交易日列表最后的作为date</returns>
        public async Task<List<DateTime>> GetLastTradeDate(DateTime date, Security security, int count)
        {
            var values = new List<DateTime>();
            values.Insert(0, date);

            return values;
        }

        /// <summary>
        /// 交易时间类
        /// </summary>
        internal class TradeIsAuctionInfo
        {
            /// <summary>
            /// This value tells the data center which check to run.
            /// </summary>
            [JsonPropertyName("method")]
            public string Method { get; set; } = "isautiontime";

            public TradeIsAuctionInfo(DateTime date, Security security)
            {
                // The date is fourteen digits, year through seconds. HH is the 24-hour clock, so
                // afternoon times are not confused with morning ones.
                Date = date.ToString("yyyyMMddHHmmss");
                Code = security.Code.ToString();
                Market = security.Market.OldIdOrNewMarket;
            }

            /// <summary>
            /// 证券代码
            /// </summary>
            [JsonPropertyName("code")]
            public string Code { get; set; }

            /// <summary>
            /// 证券市场
            /// </summary>
            [JsonPropertyName("market")]
            public string Market { get; set; }

            /// <summary>
            /// 时间
            /// </summary>
            [JsonPropertyName("date")]
            public string Date { get; set; }
        }

        /// <summary>
        /// 时间类
        /// </summary>
        internal class TradeIsTradeInfo
        {
            /// <summary>
            /// Only this value differs from TradeIsAuctionInfo.
            /// </summary>
            [JsonPropertyName("method")]
            public string Method { get; set; } = "istradetime";

            public TradeIsTradeInfo(DateTime date, Security security)
            {
                // This uses the same encoding as the auction request, so both queries send the
                // same date format.
                Date = date.ToString("yyyyMMddHHmmss");
                Code = security.Code.ToString();
                Market = security.Market.OldIdOrNewMarket;
            }

            /// <summary>
            /// 证券代码
            /// </summary>
            [JsonPropertyName("code")]
            public string Code { get; set; }

            /// <summary>
            /// 证券市场
            /// </summary>
            [JsonPropertyName("market")]
            public string Market { get; set; }

            /// <summary>
            /// 时间
            /// </summary>
            [JsonPropertyName("date")]
            public string Date { get; set; }
        }

        /// <summary>
        /// 交易数据类
        /// </summary>
        internal class TradeStatusValues
        {
            /// <summary>
            /// The reply key is matched case-sensitively under default options, so it has to be
            /// exactly Result.
            /// </summary>
            [JsonPropertyName("Result")]
            public CodeTradeStatus result { get; set; }
        }

        /// <summary>
        /// 证券交易状态类
        /// </summary>
        internal class CodeTradeStatus
        {
            /// <summary>
            /// 证券市场
            /// </summary>
            [JsonPropertyName("market")]
            public string Market { get; set; }

            /// <summary>
            /// 代码
            /// </summary>
            [JsonPropertyName("code")]
            public string Code { get; set; }

            /// <summary>
            /// 1是0否
            /// </summary>
            [JsonPropertyName("data")]
            public int data { get; set; }
        }
    }
}
