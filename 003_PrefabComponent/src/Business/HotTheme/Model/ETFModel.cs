/*
 * Deserialization targets for the ETF-binding reply. EtfResponse holds the status code and message
 * next to one EtfData, which carries the bound fund's name, code, market and jump value.
 * GetRelatedStockAsync returns it.
 */
using System.Text.Json.Serialization;

namespace PrefabComponent.Business.HotTheme.Model
{
    public class EtfResponse
    {
        [JsonPropertyName("data")]
        public EtfData Data { get; set; }
        [JsonPropertyName("status_code")]
        public int StatusCode { get; set; }
        [JsonPropertyName("status_msg")]
        public string StatusMsg { get; set; }
    }


    public class EtfData
    {
        [JsonPropertyName("etf_name")]
        public string EtfName { get; set; }
        [JsonPropertyName("etf_code")]
        public string EtfCode { get; set; }
        [JsonPropertyName("etf_market")]
        public string EtfMarket { get; set; }
        [JsonPropertyName("jump")]
        public string Jump { get; set; }
    }
}
