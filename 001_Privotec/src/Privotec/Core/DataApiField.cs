using System.Collections.Generic;

namespace Privotec.Core
{
    /// <summary>
    /// A field of the Fuyao data API: its index id and the attributes that select it.
    /// </summary>
    public class DataApiField : QuoteField
    {
        public DataApiField(uint fieldId, string name, string indexId, Dictionary<string, string> defaultAttributes = null)
            : base(fieldId, name, FieldDataType.Double, TradeClass.Realtime)
        {
            IndexId = indexId;
            DefaultAttributes = defaultAttributes;
        }

        public string IndexId { get; }

        public Dictionary<string, string> DefaultAttributes { get; }
    }
}
