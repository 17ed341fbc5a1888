using System.Text.Json.Serialization;

namespace PrefabComponent.Business.AigcStockAnalysis
{
    /// <summary>
    /// Reply of the limit-reason request.
    /// </summary>
    public class LimitReasonResponse
    {
        [JsonPropertyName("data")] public LimitReasonData Data { get; set; }
    }
}
