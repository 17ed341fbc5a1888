using System.Text.Json.Serialization;

namespace PrefabComponent.Business.HotTheme.DataModel
{
    /// <summary>
    /// JSON payload model whose property names map to lowercase keys through the attributes, so
    /// renaming a property leaves the wire format unchanged.
    /// </summary>
    class HotThemeData
    {
        [JsonPropertyName("method")]
        public string Method { get; set; }

        [JsonPropertyName("data")]
        public string Data { get; set; }

        [JsonPropertyName("code")]
        public string Code { get; set; }

        [JsonPropertyName("market")]
        public string Market { get; set; }

        [JsonPropertyName("key")]
        public string Key { get; set; }

        [JsonPropertyName("value")]
        public string Value { get; set; }

        [JsonPropertyName("id")]
        public string Id { get; set; }
    }
}
