/*
 * Operator of a filter: a symbol and an untyped value, which JSON writes by its runtime type.
 */
using System.Text.Json.Serialization;

namespace Privotec.Core.Interfaces.DataAccess.Business
{
    public class SpecificOperator
    {
        [JsonPropertyName("value")]
        public object Value { get; set; }

        [JsonPropertyName("symbol")]
        public string Symbol { get; set; }
    }
}
