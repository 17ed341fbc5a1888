/*
 * Maps a JSON page of tabular results: headers, rows, total count and current page.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace PrefabComponent.Business.HotSectors
{
    public class StockChanceData
    {
        [JsonPropertyName("header_list")]
        public List<HeaderItem> HeaderList { get; set; }

        /// <summary>
        /// Each inner list is one row of untyped cells.
        /// </summary>
        [JsonPropertyName("data_list")]
        public List<List<object>> DataList { get; set; }

        [JsonPropertyName("total")]
        public int Total { get; set; }

        [JsonPropertyName("current_page")]
        public int CurrentPage { get; set; }
    }
}
