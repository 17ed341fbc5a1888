/*
 * Holds realtime quote values keyed by security and then by quote field, and reads them back in
 * typed form. Every reader first checks IsBad, which is true while Data is null. Only QuoteField
 * keys are looked up, so other Field kinds give NaN, an empty string or false. Merge folds in more
 * results, with later values overwriting earlier ones field by field.
 */
#region Using Directives

using System.Collections.Generic;
using Privotec.Api.Quotes.Protocols.Api;
using Privotec.Core;
using Privotec.Core.Interfaces.Dto;
using Privotec.Core.Interfaces.Model;
using Privotec.Core.Interfaces.Reponse;

// USING-ADD POINT

#endregion

namespace Privotec.Api.Quotes.Protocols.Dto.Realtime.Intraday
{
    #region Classes

    /// <summary>
    /// 盘中盘前盘后数据响应类.
    /// </summary>
    public class RealtimeReplyData : IRealtimeReplyData
    {
        #region Private Members

        #endregion

        #region Public Properties

        /// <inheritdoc/>
        public bool IsBad => Data == null;

        /// <inheritdoc/>
        public IDictionary<Security, IDictionary<QuoteField, object>> Data { get; set; }
        #endregion


        #region Public Methods

        /// <inheritdoc/>
        public double GetDoubleValue(Security security, Field field)
        {
            // Only a value boxed as double is returned; a stored int, string or null gives NaN, as
            // does a missing security or field.
            if (!IsBad && field is QuoteField &&
                Data.TryGetValue(security, out var securityDictionary) &&
                securityDictionary.TryGetValue((QuoteField)field, out var value)
                && value is double d)
                return d;
            return double.NaN;
        }

        /// <inheritdoc/>
        public Dictionary<T, double> GetDoubleValues<T>(Security security, IReadOnlyCollection<T> fields) where T : Field
        {
            var dic = new Dictionary<T, double>();
            foreach (var field in fields)
            {
                // Non-QuoteField entries are left out rather than stored as NaN, so the result can
                // have fewer keys than fields.
                if (field is QuoteField)
                    dic[field] = GetDoubleValue(security, field);
            }
            return dic;
        }

        /// <inheritdoc/>
        public string GetStringValue(Security security, Field field)
        {
            // Any non-null value is converted with ToString; a missing or null value gives
            // string.Empty.
            if (!IsBad && field is QuoteField &&
                Data.TryGetValue(security, out var securityDictionary) &&
                securityDictionary.TryGetValue((QuoteField)field, out var value) && value != null)
            {
                return value.ToString();
            }

            return string.Empty;
        }

        /// <inheritdoc/>
        public bool IsExists(Security security)
        {
            return !IsBad && Data.ContainsKey(security);
        }

        /// <inheritdoc/>
        public void Merge(IDictionary<Security, IDictionary<QuoteField, object>> mergedData)
        {
            if (mergedData == null || mergedData.Count == 0)
            {
                return;
            }

            // With no data yet, the incoming dictionary itself is adopted, so later merges write
            // into that same dictionary.
            if (Data == null)
            {
                Data = mergedData;
                return;
            }
            foreach (var security in mergedData)
            {
                // A new security takes the incoming inner dictionary as is, while an existing one
                // has each field copied over. Example: existing {A:{Open:1}} merged with
                // {A:{Close:2}} gives {A:{Open:1, Close:2}}.
                if (!Data.TryGetValue(security.Key, out var existData))
                {
                    Data[security.Key] = security.Value;
                    continue;
                }
                foreach (var pair in security.Value)
                {
                    existData[pair.Key] = pair.Value;
                }
            }
        }

        /// <inheritdoc/>
        public bool TryGetValue<T>(Security security, Field field, out T value) where T : struct
        {
            // Like the other readers this checks IsBad first, so it returns false when Data is null.
            // The pattern match needs the exact boxed type: an int stored under T = double returns
            // false.
            if (!IsBad && field is QuoteField && Data.TryGetValue(security, out var vdic) &&
                vdic.TryGetValue((QuoteField)field, out var obj) &&
                obj is T t)
            {
                value = t;
                return true;
            }
            value = default;
            return false;
        }
        #endregion

        public IList<IResponseHeader> Headers { get; } = new List<IResponseHeader>();

        public IRealtimeQuoteParameters RequestModel { get; set; }
    }
    #endregion

}
