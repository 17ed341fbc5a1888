using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Privotec.Core.Interfaces.DataAccess.Business
{
    /// <summary>
    /// The time axis (Unix seconds as text) and, per code, the value series of each index on it.
    /// </summary>
    public class ResponseIntervalData
    {
        [JsonPropertyName("time_ranges")]
        public List<string> TimeRanges { get; set; }

        [JsonPropertyName("data")]
        public List<ResponseIntervalMataData> Data { get; set; }
    }
}
