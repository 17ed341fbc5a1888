/*
 * JSON model pairing a stock market with its code under lowercase keys.
 */
using System.Text.Json.Serialization;

class StockInfo
{
    [JsonPropertyName("market")]
    public string Market { get; set; }

    [JsonPropertyName("code")]
    public string Code { get; set; }
}
