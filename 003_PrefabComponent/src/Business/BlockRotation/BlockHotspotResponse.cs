using System.Text.Json.Serialization;

namespace PrefabComponent.Business.BlockRotation
{
    /// <summary>
    /// The answer of the hot-block list service (hot_block_list).
    /// </summary>
    public class BlockHotspotResponse
    {
        [JsonPropertyName("status_code")]
        public int StatusCode { get; set; }

        [JsonPropertyName("data")]
        public BlockHotspotData Data { get; set; }
    }
}
