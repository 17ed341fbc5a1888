/*
 * The blocks of the on-board answer, each with its rank and on-board day count.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace PrefabComponent.Business.BlockRotation
{
    public class RankFrequencyData
    {
        [JsonPropertyName("rank_blocks")]
        public List<RankFrequencyItem> RankBlocks { get; set; }
    }
}
