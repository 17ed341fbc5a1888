/*
 * Models for the stocks of a theme and of one block. HotThemeStocksResponse (with status fields)
 * and HotThemeBlockStocksResponse (data only) each decode a plain list of stock strings, for
 * GetStockDataAsync and GetBlockStockDataAsync. HotThemeStockModel is the table row for one stock:
 * its DisplayName properties are the visible columns and notify through SetProperty, while
 * Security and Foreground are DataOnly. Every column starts as a placeholder, "--" for text and
 * NaN for numbers, so a row shown before its values arrive shows no false zeros.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Privotec.Table.Core.Table.DataBase.Cells;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace PrefabComponent.Business.HotTheme.Model
{
    /// <summary>
    /// 板块对应的股票数据模型
    /// </summary>
    public class HotThemeBlockStocksResponse
    {
        /// <summary>
        /// Only data is mapped here; any status fields in the reply are dropped on deserialization.
        /// </summary>
        [JsonPropertyName("data")]
        public HotThemeBlockStocksData? Data { get; set; }
    }
    public class HotThemeBlockStocksData
    {
        [JsonPropertyName("stocks")]
        public List<string> Stocks { get; set; }
    }

    /// <summary>
    /// 板块对应的股票数据模型
    /// </summary>
    public class HotThemeStocksResponse
    {
        [JsonPropertyName("status_code")]
        public int StatusCode { get; set; }
        [JsonPropertyName("status_msg")]
        public string StatusMsg { get; set; } = string.Empty;
        [JsonPropertyName("data")]
        public HotThemeStocksData? Data { get; set; }
    }
    public class HotThemeStocksData
    {
        [JsonPropertyName("stocks")]
        public List<string> Stocks { get; set; } = new();
    }


    public class HotThemeStockModel : ObservableObject
    {
        [DataOnly]
        public Privotec.Core.Security Security { get; set; }
        [DisplayName("代码")]
        public string Code { get => _code; set => SetProperty(ref _code, value); }
        [DisplayName("名称")]
        public string Name { get => _name; set => SetProperty(ref _name, value); }
        [DisplayName("涨幅")]
        public double RisePercent { get => _risePercent; set => SetProperty(ref _risePercent, value); }
        [DisplayName("现价")]
        public double Last { get => _last; set => SetProperty(ref _last, value); }
        [DisplayName("涨速")]
        public double IncreateRate { get => _increaseRate; set => SetProperty(ref _increaseRate, value); }
        [DisplayName("主力净量")]
        public double NetInstitutionalFlow { get => _netInstitutionalFlow; set => SetProperty(ref _netInstitutionalFlow, value); }
        /// <summary>
        /// Its NaN default is the same value GetMainNetDataAsync yields for a reading that fails to
        /// parse.
        /// </summary>
        [DisplayName("主力金额")]
        public double MainNet { get => _mainNet; set => SetProperty(ref _mainNet, value); }
        [DisplayName("流通市值")]
        public double FlowMarketCap { get => _flowMarketCap; set => SetProperty(ref _flowMarketCap, value); }
        [DisplayName("所属行业")]
        public string BelongIndustry { get => _belongIndustry; set => SetProperty(ref _belongIndustry, value); }
        [DisplayName("换手（实）")]
        public double ActualTurnover { get => _acutalTurnover; set => SetProperty(ref _acutalTurnover, value); }
        [DisplayName("量比")]
        public double VolumeRatio { get => _volumeRatio; set => SetProperty(ref _volumeRatio, value); }
        [DisplayName("5日涨幅")]
        public double FiveRisePercent { get => _fiveRisePercent; set => SetProperty(ref _fiveRisePercent, value); }
        [DisplayName("10日涨幅")]
        public double TenRisePercent { get => _tenRisePercent; set => SetProperty(ref _tenRisePercent, value); }
        [DisplayName("市盈率")]
        public double PERatio { get => _peRatio; set => SetProperty(ref _peRatio, value); }
        [DisplayName("市净率")]
        public double PBRatio { get => _pbRatio; set => SetProperty(ref _pbRatio, value); }

        [DataOnly]
        public string Foreground { get; set; }

        private string _code = "--";
        private string _name = "--";
        /// <summary>
        /// NaN marks a number that is not yet known. EqualityComparer&lt;double&gt;.Default treats
        /// NaN as equal to NaN, so assigning NaN again to a NaN column raises no change
        /// notification.
        /// </summary>
        private double _risePercent = double.NaN;
        private double _last = double.NaN;
        private double _increaseRate = double.NaN;
        private double _netInstitutionalFlow = double.NaN;
        private double _mainNet = double.NaN;
        private double _flowMarketCap = double.NaN;
        private string _belongIndustry = "--";
        private double _acutalTurnover = double.NaN;
        private double _volumeRatio = double.NaN;
        private double _fiveRisePercent = double.NaN;
        private double _tenRisePercent = double.NaN;
        private double _peRatio = double.NaN;
        private double _pbRatio = double.NaN;
    }
}
