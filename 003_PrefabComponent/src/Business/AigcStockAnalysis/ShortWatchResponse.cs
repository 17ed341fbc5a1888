using System.Text.Json.Serialization;

namespace PrefabComponent.Business.AigcStockAnalysis
{
    /// <summary>
    /// Reply of the short-profile request.
    /// </summary>
    public class ShortWatchResponse
    {
        [JsonPropertyName("data")] public ShortWatchData Data { get; set; }
    }
}
