/*
 * Summary-line types for a theme. ThemeSummaryItem is a label/value pair whose observable
 * properties are generated by the toolkit from the private fields, with key and value colour keys
 * that default to Gray9. ThemeSummaryInfo is the internal JSON shape, with a nullable stock count,
 * average rise, and up, down and limit-up counts.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Privotec.UI;
using System.Text.Json.Serialization;

namespace PrefabComponent.Business.HotTheme.Model
{
    public partial class ThemeSummaryItem : ObservableObject
    {
        [ObservableProperty]
        private string _label = string.Empty;

        [ObservableProperty]
        private string _value = string.Empty;

        [ObservableProperty]
        private string _keyColor = BrushKeys.Gray9;

        [ObservableProperty]
        private string _valueColor = BrushKeys.Gray9;
    }

    internal class ThemeSummaryInfo
    {
        [JsonPropertyName("stock_count")]
        public int? StockCount { get; set; }

        [JsonPropertyName("avg_rise_pct")]
        public double? AvgRisePct { get; set; }

        [JsonPropertyName("limit_up_count")]
        public int? LimitUpCount { get; set; }

        [JsonPropertyName("up_count")]
        public int? UpCount { get; set; }

        [JsonPropertyName("down_count")]
        public int? DownCount { get; set; }
    }
}
