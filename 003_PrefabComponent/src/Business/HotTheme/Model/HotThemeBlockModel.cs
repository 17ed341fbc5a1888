/*
 * Models for the block list of a theme. HotThemeBlockResponse wraps the status fields and a
 * HotThemeBlockData whose Blocks list holds one HotThemeBlockItem per block, as decoded by
 * GetBlockDataAsync. Item counts, percentages and flags are nullable, so a field missing from the
 * JSON stays null instead of becoming zero. HotThemeBlockModel is the table row: its DataOnly
 * members carry identifiers and styling. Its DisplayName members are the visible columns, and they
 * raise change notifications through SetProperty so a bound table refreshes when they are updated.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Privotec.Table.Core.Table.DataBase.Cells;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace PrefabComponent.Business.HotTheme.Model
{
    /// <summary>
    /// 板块数据模型
    /// </summary>
    public class HotThemeBlockResponse
    {
        [JsonPropertyName("status_code")]
        public int StatusCode { get; set; }
        [JsonPropertyName("status_msg")]
        public string StatusMsg { get; set; } = string.Empty;
        [JsonPropertyName("data")]
        public HotThemeBlockData? Data { get; set; }
    }
    //数据层
    public class HotThemeBlockData
    {
        [JsonPropertyName("blocks")]
        public List<HotThemeBlockItem> Blocks { get; set; }
    }
    //板块列表
    public class HotThemeBlockItem
    {
        [JsonPropertyName("rise_pct")]
        public double? RisePct { get; set; }
        [JsonPropertyName("limit_up_count")]
        public int? LimitUpCount { get; set; }
        [JsonPropertyName("up_count")]
        public int? UpCount { get; set; }
        [JsonPropertyName("down_count")]
        public int? DownCount { get; set; }
        /// <summary>
        /// This is kept as the raw long from the reply; no unit conversion is applied here.
        /// </summary>
        [JsonPropertyName("data_time")]
        public long? DataTime { get; set; }
        [JsonPropertyName("block_type")]
        public string BlockType { get; set; } = string.Empty;
        [JsonPropertyName("block_code")]
        public string BlockCode { get; set; } = string.Empty;
        [JsonPropertyName("is_ths_block")]
        public bool? IsThsBlock { get; set; }
        [JsonPropertyName("name")]
        public string Name { get; set; }
        [JsonPropertyName("count")]
        public int? Count { get; set; }
    }

    public class HotThemeBlockModel : ObservableObject
    {
        [DataOnly]
        public Privotec.Core.Security Security { get; set; }
        [DataOnly]
        public int Count { get; set; }
        [DataOnly]
        public string BlockType { get; set; }
        [DataOnly]
        public string BlockCode { get; set; }
        [DataOnly]
        public bool IsThsBlock { get; set; }
        [DisplayName("细分领域")]
        public string SubField { get => _subField; set => SetProperty(ref _subField, value); }
        [DisplayName("涨幅")]
        public double RisePercent { get => _risePercent; set => SetProperty(ref _risePercent, value); }
        /// <summary>
        /// LimitUpCount, RiseCount and DownCount are double here, although the wire item holds
        /// int?. An int? value must therefore be converted, and its null handled, when it is copied
        /// in.
        /// </summary>
        [DisplayName("涨停数")]
        public double LimitUpCount { get => _limitUpCount; set => SetProperty(ref _limitUpCount, value); }
        [DisplayName("涨家数")]
        public double RiseCount { get => _riseCount; set => SetProperty(ref _riseCount, value); }
        [DisplayName("跌家数")]
        public double DownCount { get => _downCount; set => SetProperty(ref _downCount, value); }

        [DataOnly]
        public string Foreground { get; set; }

        private string _subField;
        private double _risePercent;
        private double _limitUpCount;
        private double _riseCount;
        private double _downCount;
    }
}
