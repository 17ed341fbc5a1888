using System.Text.Json.Serialization;

namespace PrefabComponent.Business.HotTheme.DataModel
{
    /// <summary>
    /// JSON payload model whose property names map through the attributes to the keys the widget
    /// controllers send (Method, Data, ...), so renaming a property leaves the wire format unchanged.
    /// </summary>
    class HotThemeData
    {
        [JsonPropertyName("Method")]
        public string Method { get; set; }

        [JsonPropertyName("Data")]
        public string Data { get; set; }

        [JsonPropertyName("Code")]
        public string Code { get; set; }

        [JsonPropertyName("Market")]
        public string Market { get; set; }

        [JsonPropertyName("Key")]
        public string Key { get; set; }

        [JsonPropertyName("Value")]
        public string Value { get; set; }

        [JsonPropertyName("Id")]
        public string Id { get; set; }
    }
}
