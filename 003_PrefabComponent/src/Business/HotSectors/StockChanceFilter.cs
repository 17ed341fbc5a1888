/*
 * Serializes as a JSON filter with snake-case keys and preset defaults.
 */
using System.Text.Json.Serialization;

namespace PrefabComponent.Business.HotSectors
{
    public class StockChanceFilter
    {
        [JsonPropertyName("st")]
        public int St { get; set; }

        [JsonPropertyName("optionals")]
        public string Optionals { get; set; }

        [JsonPropertyName("market")]
        public int Market { get; set; } = 1;

        /// <summary>
        /// Comma-separated codes sent as one string; replace the whole string to change the set.
        /// </summary>
        [JsonPropertyName("warn_types")]
        public string WarnTypes { get; set; } = "68710,68711,68712,68713,68714,68715,68716,68717,68718,68721,68722,68726,68727";
    }
}
