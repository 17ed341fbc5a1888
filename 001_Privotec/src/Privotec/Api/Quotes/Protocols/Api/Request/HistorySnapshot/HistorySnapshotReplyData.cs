/*
 * Holds a history-snapshot reply as a map from security to per-field values and reads typed values
 * out of it. GetDoubleValue, GetStringValue and IsExists first check IsBad, so once ErrorCode is
 * anything other than P_SUCCESS they return NaN, an empty string or false, whatever the stored
 * data holds. TryGetValue reads the map directly. Every lookup goes security first, then field,
 * and only QuoteField keys can match.
 */
using System.Collections.Generic;
using System.Linq;
using Privotec.Core;
using Privotec.Core.Extension;
using Privotec.Core.Interfaces;
using Privotec.Core.Interfaces.DataAccess.Business;
using Privotec.Core.Interfaces.Dto;
using Privotec.Core.Interfaces.Reponse;

namespace Privotec.Api.Quotes.Protocols.Api.Request.HistorySnapshot
{
    internal class HistorySnapshotReplyData : IHistorySnapshotReplyData
    {
        public IList<IResponseHeader> Headers { get; } = new List<IResponseHeader>();

        /// <summary>
        /// The dictionary is stored as given and ErrorCode is left at its enum default, so IsBad
        /// depends on what the caller assigns after construction.
        /// </summary>
        internal HistorySnapshotReplyData(IDictionary<Security, IDictionary<QuoteField, object>> replyData)
        {
            SnapshotData = replyData;
        }

        public IDictionary<Security, IDictionary<QuoteField, object>> SnapshotData { get; set; }

        public bool IsBad => ErrorCode != BussinessResponseCode.P_SUCCESS;

        public BussinessResponseCode ErrorCode { get; set; }

        public string ErrorMsg { get; set; }

        /// <summary>
        /// Returns NaN for any miss: a field that is not a QuoteField, an unknown security, or a
        /// field absent from that security's entry.
        /// </summary>
        public double GetDoubleValue(Security security, Field field)
        {
            if (!IsBad)
            {
                if (field is QuoteField qf)
                {
                    if (SnapshotData.TryGetValue(security, out var dic))
                    {
                        if (dic.TryGetValue(qf, out var value))
                        {
                            return value.ValueAsDouble();
                        }
                    }
                }
            }
            return double.NaN;
        }

        public Dictionary<T, double> GetDoubleValues<T>(Security security, IReadOnlyCollection<T> fields) where T:Field
        {
            // Each field goes through GetDoubleValue, so missing values appear as NaN rather than
            // being left out. Passing the same field twice makes ToDictionary throw on the
            // duplicate key.
            return fields.ToDictionary(x => x, x => GetDoubleValue(security, x));
        }

        public string GetStringValue(Security security, Field field)
        {
            if (!IsBad)
            {
                if (field is QuoteField qf)
                {
                    if (SnapshotData.TryGetValue(security, out var dic))
                    {
                        if (dic.TryGetValue(qf, out var value))
                        {
                            return value.ValueAsString();
                        }
                    }
                }
            }
            return string.Empty;
        }

        public bool IsExists(Security security)
        {
            if (IsBad) return false;
            return SnapshotData.ContainsKey(security);
        }

        /// <summary>
        /// Succeeds only when the stored object is boxed as exactly T. A value stored as int does
        /// not match T = double, so the call returns false and sets value to default.
        /// </summary>
        public bool TryGetValue<T>(Security security, Field field, out T value) where T : struct
        {
            if (field is QuoteField f && SnapshotData.TryGetValue(security, out var d))
            {
                if (d.TryGetValue(f, out var o))
                {
                    if (o is T v)
                    {
                        value = v;
                        return true;
                    }
                }
            }

            value = default;
            return false;
        }
    }
}
