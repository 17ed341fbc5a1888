/*
 * Fetches realtime quotes by splitting the requested securities by market, sending one serialized
 * request per market to the data center in turn, and merging each market's parsed rows into a
 * single Security-to-field-values map. Subscribing instead registers a push job, wraps it for the
 * caller, and sends a subscribe message tagged with the job's instance id. The small classes at
 * the end describe the reply JSON that requests are parsed into.
 */
using Privotec.Api.Quotes.Protocols.Dto.Realtime.Intraday;
using Privotec.Core;
using Privotec.Core.Data;
using Privotec.Core.Interfaces.Interface;
using Privotec.Core.Interfaces.Model;
using Privotec.Core.Interfaces.Reponse;
using Garvitia.DataAccess.Impl.Instructure.Tools;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace Garnonex.DataAccessImpl.APIs.Realtime
{
    static class RealtimeApiImpl
    {
        internal static async Task<IRealtimeReplyData> RequestRealtimeDataAsync(IRealtimeQuoteParameters requestParameter)
        {
            var result = new RealtimeReplyData();
            result.Data = new Dictionary<Security, IDictionary<QuoteField, object?>>();

            // Groups the securities by market, so a request that spans two markets makes two round
            // trips, awaited one after the other.
            var disassembled = new DisassembleRequestInfo(requestParameter);
            //use the new way to invoke datacenter
            foreach (var kvp in disassembled.MarketCodeMap)
            {
                Console.WriteLine($"Market: {kvp.Key}");
                var request = new OptRealtimeRequestInfo(kvp.Value, requestParameter);
                var requestString = JsonSerializer.Serialize(request);

                var replyData = (await Instructure.DataCenterService.Instance.InvokeRequest(requestString)) as Instructure.request.DataResponse;

                if (replyData != null)
                {
                    // ResultList has no JsonPropertyName, so with default options the reply key
                    // must match that name exactly, case included.
                    RealtimeValues? response = JsonSerializer.Deserialize<RealtimeValues>(replyData.JSonString);
                    if (response == null || response.ResultList == null)
                    {
                        // A market whose reply is null or has no ResultList is skipped, and
                        // markets already merged stay in the result.
                        continue;
                    }

                    var dictCache = new Dictionary<Security, IDictionary<QuoteField, object?>>(response.ResultList.Count);
                    foreach (var item in response.ResultList)
                    {
                        var subData = new Dictionary<QuoteField, object?>();
                        var sec = Security.FromString(Market.ParseFromOldID(item.Market), item.Code);
                        if (item.data != null && item.data.Count > 0)
                        {
                            foreach (var d in item.data)
                            {
                                QuoteField q = DataModelConstants.GetQuoteField(d.DataId, TradeClass.Realtime);
                                // If a row repeats a dataid, the later value overwrites the
                                // earlier one.
                                subData[q] = Helpers.JsonElementToValue(d.Value);
                            }
                        }
                        // The name is stored even when the row has no data entries, so every
                        // parsed security gets at least one field.
                        subData[_nameQuoteField] = item.Name;
                        //cache
                        dictCache[sec] = subData;
                    }

                    //final combining
                    foreach (var entry in dictCache)
                    {
                        // Add, unlike the indexer above, throws if an earlier market already added
                        // this security; within one market a repeated security keeps only its last
                        // row.
                        result.Data.Add(entry.Key, entry.Value);
                    }
                }
            }

            return result;
        }

        static QuoteField _nameQuoteField = new QuoteField(55, "", FieldDataType.String, TradeClass.Realtime);
        static QuoteField _capitalField = Privotec.Core.Data.DataModelConstants.GetQuoteField(3541450, TradeClass.Realtime);

        internal static IPushWrapper<Privotec.Core.Interfaces.Interface.Models.IRealtimeSubScribeData> SubscribeRealtime(IRealtimeQuoteParameters requestData)
        {
            var job = new Instructure.Subscribe.PushJob() { RequestInfo = requestData };
            // Subscribe push data
            var wrapper = new Privotec.Api.Quotes.Protocols.Api.PushWrapper<Privotec.Core.Interfaces.Interface.Models.IRealtimeSubScribeData>(job);
            // The job is registered with the data center before the subscribe message is sent, and
            // that message carries the job's InstanceId.
            Instructure.DataCenterService.Instance.AddPushJob(job);
            var subscribeInfo = new RealtimeSubscribeInfo(requestData) { InstanceId = job.InstanceId };
            Instructure.DataCenterService.Instance.InvokePush(JsonSerializer.Serialize(subscribeInfo));
            return wrapper;
        }
    }

    class RealtimeValues
    {
        public List<DataIdValues>? ResultList { get; set; }
    }

    class DataIdValues
    {
        [JsonPropertyName("market")]
        public string? Market { get; set; }

        [JsonPropertyName("code")]
        public string? Code { get; set; }

        [JsonPropertyName("name")]
        public string? Name { get; set; }

        [JsonPropertyName("data")]
        public List<DataIdValue>? data { get; set; }
    }

    class DataIdValue
    {
        [JsonPropertyName("dataid")]
        public uint DataId { get; set; }

        /// <summary>
        /// Kept as a raw JsonElement whatever its JSON type, and converted by
        /// Helpers.JsonElementToValue when rows are merged.
        /// </summary>
        [JsonPropertyName("value")]
        public JsonElement Value { get; set; }
    }
}
