/*
 * One cell of a specific-data row; the value stays text until read, whatever its index's
 * value_type.
 */
using System.Text.Json.Serialization;

namespace Privotec.Core.Interfaces.DataAccess.Business
{
    public class ResponseSpecificValue
    {
        [JsonPropertyName("idx")]
        public int Idx { get; set; }

        [JsonPropertyName("value")]
        public string Value { get; set; }
    }
}
