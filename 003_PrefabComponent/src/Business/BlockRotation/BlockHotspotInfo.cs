/*
 * A block's values of the asked field; any entry may be null.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace PrefabComponent.Business.BlockRotation
{
    public class BlockHotspotInfo
    {
        [JsonPropertyName("values")]
        public List<double?> Values { get; set; }
    }
}
