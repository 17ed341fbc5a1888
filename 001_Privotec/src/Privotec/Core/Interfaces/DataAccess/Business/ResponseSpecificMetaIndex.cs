using System.Text.Json.Serialization;

namespace Privotec.Core.Interfaces.DataAccess.Business
{
    public class ResponseSpecificMetaIndex
    {
        [JsonPropertyName("index_id")]
        public string IndexId { get; set; }

        [JsonPropertyName("attribute")]
        public object Attribute { get; set; }

        /// <summary>
        /// BIG_DECIMAL, BIG_INT or another type whose value is text.
        /// </summary>
        [JsonPropertyName("value_type")]
        public string ValueType { get; set; }
    }
}
