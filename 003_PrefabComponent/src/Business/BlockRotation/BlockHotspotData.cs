using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace PrefabComponent.Business.BlockRotation
{
    public class BlockHotspotData
    {
        /// <summary>
        /// One entry per trade date.
        /// </summary>
        [JsonPropertyName("data_list")]
        public List<BlockHotspotDay> DataList { get; set; }
    }
}
