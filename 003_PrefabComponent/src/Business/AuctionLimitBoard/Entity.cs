/*
 * Shapes a limit-board JSON payload for System.Text.Json, with JsonPropertyName attributes mapping
 * the snake_case and lowercase keys onto the properties.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace PrefabComponent.Business.AuctionLimitBoard
{
    class LimitBoardData
    {
        [JsonPropertyName("indexes")]
        public List<IndexInfo> Indexes { get; set; }
        [JsonPropertyName("values")]
        public List<List<IndexValue>> Values { get; set; }
        [JsonPropertyName("time_range")]
        public List<long> TimeRange { get; set; }
    }
    class IndexInfo
    {
        [JsonPropertyName("index_id")]
        public string IndexId { get; set; }
    }
}
