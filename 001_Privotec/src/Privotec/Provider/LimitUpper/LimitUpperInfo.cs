using System.Text.Json.Serialization;

namespace Privotec.Provider.LimitUpper
{
    /// <summary>
    /// The body of the limit-strength service's answer.
    /// </summary>
    internal class LimitUpperInfo
    {
        [JsonPropertyName("status_code")]
        public int StatusCode { get; set; }

        [JsonPropertyName("status_msg")]
        public string StatusMsg { get; set; }

        [JsonPropertyName("data")]
        public LimitUpAndLimitDownStatistics Data { get; set; }
    }
}
