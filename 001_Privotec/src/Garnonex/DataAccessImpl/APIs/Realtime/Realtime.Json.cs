/*
 * Defines the JSON request bodies sent to the data center for realtime snapshots and
 * subscriptions, plus the helper that splits a request's securities by market. Each request class
 * copies security codes and field ids out of IRealtimeQuoteParameters into code and data lists,
 * with markets sent as Market.OldIdOrNewMarket strings. DisassembleRequestInfo builds the
 * per-market code lists that OptRealtimeRequestInfo turns into one request per market.
 * RealtimeSubscribeInfo still covers all securities in a single message.
 */
using Privotec.Core;
using Privotec.Core.Interfaces.Model;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace Garnonex.DataAccessImpl.APIs.Realtime
{
    /// <summary>
    /// Builds a snapshot request for every security in the parameters in one body, without grouping
    /// them by market.
    /// </summary>
    internal class RealtimeRequestInfo
    {
        [JsonPropertyName("method")]
        public string Method { get; set; } = "requestrealtime";

        [JsonPropertyName("codelist")]
        public List<CodeInfo> CodeList { get; set; } = new List<CodeInfo>();

        [JsonPropertyName("datalist")]
        public List<DataInfo> DataList { get; set; } = new List<DataInfo>();

        public RealtimeRequestInfo(IRealtimeQuoteParameters parameters)
        {
            foreach (var item in parameters.Securities)
            {
                //add CodeInfo
                CodeList.Add(new CodeInfo()
                {
                    Code = item.Code.ToString(),
                    Market = item.Market.OldIdOrNewMarket
                });
            }

            foreach (var item in parameters.Fields)
            {
                DataList.Add(new DataInfo()
                {
                    DataId = item.FieldID
                });
            }
        }
    }

    internal class OptRealtimeRequestInfo
    {
        [JsonPropertyName("method")]
        public string Method { get; set; } = "requestrealtime";

        [JsonPropertyName("codelist")]
        public List<CodeInfo> CodeList { get; set; } = new List<CodeInfo>();

        [JsonPropertyName("datalist")]
        public List<DataInfo> DataList { get; set; } = new List<DataInfo>();

        /// <summary>
        /// codes is meant to be one market's group from DisassembleRequestInfo. Its CodeInfo
        /// entries are copied into new objects, and every requested field is appended to each
        /// per-market request.
        /// </summary>
        public OptRealtimeRequestInfo(List<CodeInfo> codes, IRealtimeQuoteParameters parameters)
        {
            foreach (var item in codes)
            {
                //add CodeInfo
                CodeList.Add(new CodeInfo()
                {
                    Code = item.Code,
                    Market = item.Market
                });
            }

            foreach (var item in parameters.Fields)
            {
                DataList.Add(new DataInfo()
                {
                    DataId = item.FieldID
                });
            }
        }
    }

    /// <summary>
    /// The subscribe body differs from the snapshot body by the instanceid taken from the push job
    /// and by using DataField for its field list.
    /// </summary>
    internal class RealtimeSubscribeInfo
    {
        [JsonPropertyName("method")]
        public string Method { get; set; } = "subscriberealtime";

        [JsonPropertyName("instanceid")]
        public long InstanceId { get; set; }

        [JsonPropertyName("codelist")]
        public List<CodeInfo> CodeList { get; set; } = new List<CodeInfo>();
        [JsonPropertyName("datalist")]
        public List<DataField> Datalist { get; set; } = new List<DataField>();

        public RealtimeSubscribeInfo(IRealtimeQuoteParameters parameters)
        {
            foreach (var item in parameters.Securities)
            {
                //add CodeInfo
                CodeList.Add(new CodeInfo()
                {
                    Code = item.Code.ToString(),
                    Market = item.Market.OldIdOrNewMarket
                });
            }

            foreach (var item in parameters.Fields)
            {
                Datalist.Add(new DataField()
                {
                    Dataid = item.FieldID
                });
            }
        }
    }

    internal class DataField
    {
        [JsonPropertyName("dataid")]
        public long Dataid { get; set; }
    }

    internal class CodeInfo
    {
        [JsonPropertyName("code")]
        public string Code { get; set; }

        [JsonPropertyName("market")]
        public string Market { get; set; }
    }

    internal class DataInfo
    {
        [JsonPropertyName("dataid")]
        public long DataId { get; set; }
    }

    internal class DisassembleRequestInfo
    {
        /// <summary>
        /// Groups securities by market string, keeping first-seen order within each group: A and C
        /// on market "X" and B on "Y" give X → [A, C] and Y → [B]. The same string is cast to
        /// Market for the dictionary key and stored as text in each CodeInfo, so requests carry the
        /// original string. Grouping depends on how the cast Market values compare as dictionary
        /// keys.
        /// </summary>
        public DisassembleRequestInfo(IRealtimeQuoteParameters parameters)
        {
            this.MarketCodeMap = new Dictionary<Market, List<CodeInfo>>();
            foreach (var item in parameters.Securities)
            {
                // OldIdOrNewMarket is read once per security and reused for both the key and the
                // CodeInfo.
                string market = item.Market.OldIdOrNewMarket;
                if (!this.MarketCodeMap.TryGetValue((Market)market, out var codeList))
                {
                    codeList = new List<CodeInfo>();
                    this.MarketCodeMap[(Market)market] = codeList;
                }
                codeList.Add(new CodeInfo() { Code = item.Code.ToString(), Market = market });
            }
        }

        /// <summary>
        /// 根据market分类后的股票
        /// </summary>
        public Dictionary<Market, List<CodeInfo>> MarketCodeMap { get; }

        /// <summary>
        /// 返回MarketCodeMap中所有的CodeInfo
        /// </summary>
        public List<CodeInfo> CodeList { get { return this.MarketCodeMap.Values.SelectMany(list => list).ToList(); } }
    }
}
