/*
 * Reads, through System.Text.Json attributes, a status envelope whose result carries an integer
 * distribution array, limit-up and limit-down counts and a last-update time kept as a raw string.
 */
using System.Text.Json.Serialization;

namespace RiseFallStatistics.Models
{
    public class DistributionApiResponse
    {
        [JsonPropertyName("status_code")]
        public int StatusCode { get; set; }

        [JsonPropertyName("status_msg")]
        public string StatusMsg { get; set; }

        [JsonPropertyName("result")]
        public DistributionResult Result { get; set; }
    }

    public class DistributionResult
    {
        /// <summary>
        /// The array is taken as sent, and no length or bucket order is enforced here.
        /// </summary>
        [JsonPropertyName("distribution")]
        public int[] Distribution { get; set; }

        [JsonPropertyName("last_update_time")]
        public string LastUpdateTime { get; set; }

        [JsonPropertyName("limit_up")]
        public int LimitUp { get; set; }

        [JsonPropertyName("limit_down")]
        public int LimitDown { get; set; }
    }
}
