using System.Text.Json.Serialization;

namespace PrefabComponent.Business.BlockRotation
{
    /// <summary>
    /// The answer of the on-board (rank frequency) service.
    /// </summary>
    public class RankFrequencyResponse
    {
        [JsonPropertyName("status_code")]
        public int StatusCode { get; set; }

        [JsonPropertyName("data")]
        public RankFrequencyData Data { get; set; }
    }
}
