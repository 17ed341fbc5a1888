using System.Collections.Concurrent;

namespace Privotec.Core.Data
{
    /// <summary>
    /// Resolves a data id from the host to its quote field.
    /// </summary>
    public static class DataModelConstants
    {
        private static readonly ConcurrentDictionary<uint, QuoteField> _fields = new ConcurrentDictionary<uint, QuoteField>();

        /// <summary>
        /// The field of QuoteFields with this id, or a new field of this id and trade class.
        /// </summary>
        public static QuoteField GetQuoteField(uint dataId, TradeClass tradeClass)
        {
            Privotec.DataModel.Business.QuoteFields.EnsureRegistered();
            return _fields.GetOrAdd(dataId, id => new QuoteField(id, string.Empty, FieldDataType.Double, tradeClass));
        }

        internal static QuoteField Register(QuoteField field)
        {
            return _fields.GetOrAdd(field.FieldID, field);
        }
    }
}
