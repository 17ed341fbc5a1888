using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.Json;
using PrefabComponent.Base;
using PrefabComponent.Plugin.Interface;
using RiseFallStatistics.Models;

namespace RiseFallStatistics.ViewModels
{
    /// <summary>
    /// The rise/fall statistics panel. Its setting picks the market (TypeIndex 0: A shares, 1: Hong
    /// Kong). A Hong Kong reply gives one bar per rise range (涨), the flat count (平) and one bar
    /// per fall range (跌), each with its share of all counted stocks; an A-share reply gives the
    /// limit-up and limit-down counts (its distribution array names no band bounds). The repo
    /// names no address for either reply.
    /// </summary>
    public class RiseFallStatisticsViewModel : BaseViewModel
    {
        private readonly IPluginSetting _pluginSetting;
        private int _limitUp;
        private int _limitDown;
        private string _lastUpdateTime;

        public RiseFallStatisticsViewModel(IPluginSetting pluginSetting, IFrameMenuCreator frameMenuCreator, IPluginMessageCenter pluginMessageCenter)
            : base(pluginSetting, frameMenuCreator, pluginMessageCenter)
        {
            _pluginSetting = pluginSetting;
        }

        public RiseFallSettingModel Setting { get; private set; } = new RiseFallSettingModel();

        public ObservableCollection<RiseFallStatisticsBarModel> Bars { get; } = new ObservableCollection<RiseFallStatisticsBarModel>();

        public int LimitUp
        {
            get => _limitUp;
            private set => SetProperty(ref _limitUp, value);
        }

        public int LimitDown
        {
            get => _limitDown;
            private set => SetProperty(ref _limitDown, value);
        }

        public string LastUpdateTime
        {
            get => _lastUpdateTime;
            private set => SetProperty(ref _lastUpdateTime, value);
        }

        public override void LoadConfig(string config)
        {
            Setting = string.IsNullOrEmpty(config) ? new RiseFallSettingModel() : JsonSerializer.Deserialize<RiseFallSettingModel>(config) ?? new RiseFallSettingModel();
        }

        public override string SaveConfig()
        {
            var config = JsonSerializer.Serialize(Setting);
            if (_pluginSetting != null)
            {
                _pluginSetting.PluginSetting = config;
            }
            return config;
        }

        public void ShowHongKong(HkRiseFallData data)
        {
            var bars = new List<RiseFallStatisticsBarModel>();
            bars.AddRange((data?.increase_ranges ?? new List<HkRangeItem>()).Select(r => new RiseFallStatisticsBarModel { IntervalLabel = r.range, Count = r.count, Group = "涨" }));
            if (data != null)
            {
                bars.Add(new RiseFallStatisticsBarModel { IntervalLabel = "平", Count = data.zero_range, Group = "平" });
            }
            bars.AddRange((data?.decline_ranges ?? new List<HkRangeItem>()).Select(r => new RiseFallStatisticsBarModel { IntervalLabel = r.range, Count = r.count, Group = "跌" }));
            var total = bars.Sum(b => b.Count);
            Bars.Clear();
            foreach (var bar in bars)
            {
                bar.Percent = total == 0 ? 0 : 100.0 * bar.Count / total;
                Bars.Add(bar);
            }
        }

        public void ShowAShares(DistributionResult result)
        {
            LimitUp = result?.LimitUp ?? 0;
            LimitDown = result?.LimitDown ?? 0;
            LastUpdateTime = result?.LastUpdateTime;
        }
    }
}
