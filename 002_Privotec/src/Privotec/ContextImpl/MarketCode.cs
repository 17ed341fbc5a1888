/*
 * One search hit, mapping the JSON fields "market" and "code" to strings that default to empty
 * rather than null.
 */
using System.Text.Json.Serialization;

namespace Privotec.ContextImpl
{
    /// <summary>
    /// 股票市场编码
    /// </summary>
    public class MarketCode
    {
        [JsonPropertyName("market")]
        public string Market { get; set; } = string.Empty;

        [JsonPropertyName("code")]
        public string Code { get; set; } = string.Empty;
    }
}
