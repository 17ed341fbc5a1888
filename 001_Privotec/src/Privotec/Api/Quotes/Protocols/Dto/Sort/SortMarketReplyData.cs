/*
 * Holds a sort/market reply and answers per-security field lookups from a nested dictionary. Data
 * is keyed first by the section name "intraday", then by security, then by field. Every typed
 * getter goes through GetObject, which yields null for a bad reply, a non-QuoteField field or any
 * missing level. Each getter then turns that null into its own fallback.
 */
using Privotec.Core;
using Privotec.Core.Interfaces.DataAccess.Business;
using Privotec.Core.Interfaces.Dto;
using Privotec.Core.Interfaces.Interface.Reponse;
using Privotec.Core.Interfaces.Model;
using Privotec.Core.Interfaces.Reponse;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Privotec.Api.Quotes.Protocols.Dto.Sort
{
    internal class SortMarketReplyData : ISortMarketReplyData
    {
        /// <summary>
        /// Data starts as an empty dictionary, so the reply counts as bad only when a caller
        /// explicitly sets Data to null.
        /// </summary>
        public bool IsBad => Data == null;

        public IList<Security> securities { get; set; }


        public uint Total { get; set; }
        public ISortQuoteParmeters RequestModel { get; set; }

        public BussinessResponseCode ErrorCode { get; set; }

        public IDictionary<string, SecurityDataDic> Data { get; set; } = new Dictionary<string, SecurityDataDic>();
        public IList<IResponseHeader> Headers { get; } = new List<IResponseHeader>();

        public string ErrorMsg { get; set; } = String.Empty;

        public double GetDoubleValue(Security security, Field field)
        {

            object v = GetObject(security, field);
            // The test matches only a boxed double, so a stored int, long or float gives NaN, just
            // like a missing value.
            if (v is double)
            {
                return (double)v;
            }

            return double.NaN;
        }

        private object GetObject(Security security, Field field)
        {
            QuoteField f;
            // Only QuoteField instances are looked up; any other Field subtype returns null
            // without reading Data.
            if (!IsBad && (f = field as QuoteField) != null)
            {

                //证券类型 "intraday": {"000006.SZ": {"rise_limit_date": "--------"}}}
                const string typeName = "intraday";

                SecurityDataDic securitieDic;
                Dictionary<Field, object> securityDic;
                object v;
                // All three lookups must succeed. A security present in the section but lacking
                // this field still yields null.
                if (Data.TryGetValue(typeName, out securitieDic)
                    && securitieDic.TryGetValue(security, out securityDic)
                    && securityDic.TryGetValue(f, out v))
                {

                    return v;

                }
                return null;
            }
            return null;
        }

        public Dictionary<T, double> GetDoubleValues<T>(Security security, IReadOnlyCollection<T> fields) where T : Field
        {
            Dictionary<T, double> result = new Dictionary<T, double>();
            // Adds one entry per field; a field listed twice overwrites its earlier, identical
            // value.
            foreach (var field in fields)
                result[field] = GetDoubleValue(security, field);
            return result;
        }

        public string GetStringValue(Security security, Field field)
        {
            object v = GetObject(security, field);
            // A missing value becomes an empty string, so callers cannot tell it apart from a
            // stored empty string.
            return v != null ? v.ToString() : String.Empty;
        }

        public bool IsExists(Security security)
        {
            // Answers from the securities list, not from Data, and gives false when that list was
            // never set.
            return securities?.Contains(security) ?? false;
        }

        public bool TryGetValue<T>(Security security, Field field, out T value) where T : struct
        {
            object v = GetObject(security, field);
            // Requires the exact boxed type. A value stored as long does not satisfy T = int, so
            // the method returns false and sets value to 0.
            if (v is T)
            {
                value = (T)v;
                return true;
            }

            value = default(T);
            return false;
        }
    }
}
