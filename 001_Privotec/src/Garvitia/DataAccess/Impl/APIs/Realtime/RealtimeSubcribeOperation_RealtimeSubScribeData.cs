/*
 * Parses a realtime subscription JSON message once, in the constructor, into a map from Security
 * to quote-field values, then answers read-only typed lookups on it. Each DataId is resolved to a
 * QuoteField for the cash trade class. When the message has no result list, the map stays null and
 * IsBad reports true. In that case every getter returns its empty answer.
 */
using Privotec.Core;
using Privotec.Core.Data;
using Privotec.Core.Interfaces.Interface.Models;
using Privotec.Core.Interfaces.Reponse;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Garvitia.DataAccess.Impl.APIs.Realtime
{
    class RealtimeSubScribeData : IRealtimeSubScribeData
    {
        private IDictionary<Security, IDictionary<QuoteField, object>> _data;
        private static JsonSerializerOptions options = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
        };
        
        public RealtimeSubScribeData(string message)
        {
            // Case-insensitive names let the JSON bind to these PascalCase properties. Value is
            // typed object, so it arrives as a JsonElement.
            var listData = JsonSerializer.Deserialize<RealtimeSubScribeJsonData>(message,options);

            if (listData.ResultList == null)
            {
                return;
            }

            this._data = new Dictionary<Security, IDictionary<QuoteField, object>>(listData.ResultList.Count);

            foreach (var item in listData.ResultList)
            {
                // Both market and code are needed to build the Security key, so an entry missing
                // either one is skipped.
                if (String.IsNullOrEmpty(item.Market) || String.IsNullOrEmpty(item.Code))
                    continue;
                
                var security = Security.FromString(Market.Parse(item.Market), item.Code);

                var data = new Dictionary<QuoteField, object>();
                if (item.Data != null && item.Data.Count != 0)
                {
                    foreach(var item2 in item.Data)
                    {
                        var quoteField = DataModelConstants.GetQuoteField(item2.DataId,TradeClass.Cash);
                        // A JSON null is stored as DBNull.Value. If two DataIds resolve to the
                        // same QuoteField, the later one wins.
                        data[quoteField] =  item2.Value == null ? System.DBNull.Value : item2.Value; 
                    }
                    // A security with a null or empty data list is never added, so IsExists is
                    // false for it. A repeated security replaces the earlier entry.
                    _data[security] = data;
                }

            }

        }

        public IDictionary<Security, IDictionary<QuoteField, object>> Data 
            => _data;
        public bool IsBad 
            => this.Data == null;
        public double GetDoubleValue(Security security, Field field)
        {
            if (!IsBad && field is QuoteField quotFiled && Data.TryGetValue(security,out var dic) && dic.TryGetValue(quotFiled,out object value))
            {
                // Only a Number element converts. A stored 12.5 returns 12.5, while "12.5" as a
                // string, DBNull, or a missing security or field gives NaN.
                if(value != null && value is JsonElement j && j.ValueKind == JsonValueKind.Number)
                {
                     return j.GetDouble();
                }
            }
            return double.NaN;
        }
        public Dictionary<T, double> GetDoubleValues<T>(Security security, IReadOnlyCollection<T> fields) where T : Field
        {
            var dic = new Dictionary<T, double>();
            foreach (var f in fields)
            {
                // Fields that are not QuoteField are left out of the result rather than mapped to
                // NaN.
                if(f is QuoteField field) dic[f] = (this.GetDoubleValue(security, field));
            }
            return dic;
        }

        public string GetStringValue(Security security, Field field)
        {
            if (!IsBad && field is QuoteField quotFiled && Data.TryGetValue(security, out var dic) && dic.TryGetValue(quotFiled, out object value) && value != null)
            {
                return value.ToString();
            }
            return string.Empty;
        }

        public bool IsExists(Security security)
        {
            if (IsBad) return false;
            return Data.ContainsKey(security);
        }
        public bool TryGetValue<T>(Security security, Field field, out T value) where T : struct
        {
            // This succeeds only when the stored object is already a T. Nothing is converted, and
            // on failure value is default(T).
            if(!IsBad && field is  QuoteField  quotFiled && Data.TryGetValue(security, out var dic) && dic.TryGetValue(quotFiled, out object objValue) && objValue is T tValue)
            {
                value = tValue;
                return true;
            }
            value = default;
            return false;
        }
    }

    class RealtimeSubScribeJsonData
    {
        public List<Result> ResultList { get; set; }
    }

    class Result
    {
        public string Market { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public List<Data> Data { get; set; }
    }

    class Data
    {
        public uint DataId { get; set; }
        public object Value { get; set; }
    }
}
