using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace PrefabComponent.Business.BlockRotation
{
    /// <summary>
    /// A block of a day's ranking with the values of the asked field (Info.Values).
    /// </summary>
    public class BlockHotspotItem
    {
        [JsonPropertyName("market")]
        public string Market { get; set; }

        [JsonPropertyName("code")]
        public string Code { get; set; }

        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("info")]
        public BlockHotspotInfo Info { get; set; }
    }
}
