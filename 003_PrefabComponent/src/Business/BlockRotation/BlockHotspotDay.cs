using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace PrefabComponent.Business.BlockRotation
{
    /// <summary>
    /// The ranked blocks of one trade date.
    /// </summary>
    public class BlockHotspotDay
    {
        [JsonPropertyName("date")]
        public string Date { get; set; }

        [JsonPropertyName("block_list")]
        public List<BlockHotspotItem> BlockList { get; set; } = new List<BlockHotspotItem>();
    }
}
