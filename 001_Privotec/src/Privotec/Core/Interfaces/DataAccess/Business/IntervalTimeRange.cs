/*
 * Time window of an interval request; every part, time type, start, end and offset alike, is sent
 * as a JSON string under its snake_case name.
 */
using System.Text.Json.Serialization;

namespace Privotec.Core.Interfaces.DataAccess.Business
{
    public class IntervalTimeRange
    {
        [JsonPropertyName("time_type")]
        public string TimeType { get; set; }

        [JsonPropertyName("start")]
        public string Start { get; set; }

        [JsonPropertyName("end")]
        public string End { get; set; }

        [JsonPropertyName("offset")]
        public string Offset { get; set; }
    }
}
