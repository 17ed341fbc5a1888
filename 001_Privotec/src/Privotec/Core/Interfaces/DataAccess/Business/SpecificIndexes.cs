/*
 * One requested index of a specific-data request: its id, time type and timestamp as text, plus a
 * free-form attribute map, each under its snake_case JSON name.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Privotec.Core.Interfaces.DataAccess.Business
{
    public class SpecificIndexes
    {
        [JsonPropertyName("index_id")]
        public string IndexId { get; set; }

        [JsonPropertyName("time_type")]
        public string TimeType { get; set; }

        [JsonPropertyName("timestamp")]
        public string TimeStamp { get; set; }

        [JsonPropertyName("attribute")]
        public Dictionary<string, object> Attribute { get; set; }
    }
}
