using System;

namespace Privotec.Core
{
    /// <summary>
    /// A quote field by its data id. Fields are equal when their ids are equal, so a field built
    /// from a reply's data id finds the value asked for under the named field of that id.
    /// </summary>
    public class QuoteField : Field, IEquatable<QuoteField>
    {
        public QuoteField(uint fieldId, string name, FieldDataType dataType, TradeClass tradeClass)
        {
            FieldID = fieldId;
            Name = name;
            DataType = dataType;
            TradeClass = tradeClass;
        }

        public QuoteField(int fieldId, string name, FieldDataType dataType, TradeClass tradeClass)
            : this((uint)fieldId, name, dataType, tradeClass)
        {
        }

        public uint FieldID { get; }

        public string Name { get; }

        public FieldDataType DataType { get; }

        public TradeClass TradeClass { get; }

        public bool Equals(QuoteField other)
        {
            return other is not null && FieldID == other.FieldID;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as QuoteField);
        }

        public override int GetHashCode()
        {
            return FieldID.GetHashCode();
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Name) ? FieldID.ToString() : Name;
        }
    }
}
