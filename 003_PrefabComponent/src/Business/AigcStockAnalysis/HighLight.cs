using System.Text.Json.Serialization;

namespace PrefabComponent.Business.AigcStockAnalysis
{
    /// <summary>
    /// One company highlight of the short profile.
    /// </summary>
    public class HighLight
    {
        [JsonPropertyName("value")] public string Value { get; set; }
    }
}
