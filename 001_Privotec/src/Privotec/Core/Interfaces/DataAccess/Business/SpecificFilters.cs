/*
 * A single filter of a specific-data request: an index subscript and the operator applied to it.
 */
using System.Text.Json.Serialization;

namespace Privotec.Core.Interfaces.DataAccess.Business
{
    public class SpecificFilters
    {
        [JsonPropertyName("index_subscript")]
        public int IndexSubscript { get; set; }

        [JsonPropertyName("operator")]
        public SpecificOperator Operator { get; set; }
    }
}
