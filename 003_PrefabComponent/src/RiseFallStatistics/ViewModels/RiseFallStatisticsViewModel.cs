using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PrefabComponent.Base;
using PrefabComponent.Plugin.Interface;
using Privotec.Context;
using Privotec.Util;
using RiseFallStatistics.Models;

namespace RiseFallStatistics.ViewModels
{
    /// <summary>
    /// The rise/fall statistics panel. Its setting picks the market (TypeIndex 0: A shares, 1: Hong
    /// Kong). A Hong Kong reply gives one bar per rise range (涨), the flat count (平) and one bar
    /// per fall range (跌), each with its share of all counted stocks; an A-share reply gives the
    /// limit-up and limit-down counts (its distribution array names no band bounds). Refreshed
    /// every 60 s by the global timer; the bars are replaced as a whole.
    /// </summary>
    public class RiseFallStatisticsViewModel : BaseViewModel, ITimerCallBackSettable
    {
        // This library chose these addresses; the paths sit beside the
        // limit-strength service of the same host.
        private const string AShareUrl = "http://quotes.example/fuyao/pc_privotec_ztjj/rise_fall/v1/distribution";

        private const string HongKongUrl = "http://quotes.example/fuyao/pc_privotec_ztjj/rise_fall/v1/hk_distribution";

        private IReadOnlyList<RiseFallStatisticsBarModel> _bars = new List<RiseFallStatisticsBarModel>();
        private int _limitUp;
        private int _limitDown;
        private string _lastUpdateTime;

        public RiseFallStatisticsViewModel(IPluginSetting pluginSetting, IFrameMenuCreator frameMenuCreator, IPluginMessageCenter pluginMessageCenter)
            : base(pluginSetting, frameMenuCreator, pluginMessageCenter)
        {
        }

        public RiseFallSettingModel Setting { get; private set; } = new RiseFallSettingModel();

        public IReadOnlyList<RiseFallStatisticsBarModel> Bars
        {
            get => _bars;
            private set => SetProperty(ref _bars, value);
        }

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
            Setting = JsonHelper.DeserializeObjectByString<RiseFallSettingModel>(config) ?? new RiseFallSettingModel();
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
            foreach (var bar in bars)
            {
                bar.Percent = total == 0 ? 0 : 100.0 * bar.Count / total;
            }
            Bars = bars;
        }

        public void ShowAShares(DistributionResult result)
        {
            LimitUp = result?.LimitUp ?? 0;
            LimitDown = result?.LimitDown ?? 0;
            LastUpdateTime = result?.LastUpdateTime;
        }

        /// <summary>
        /// Asks for the market of the setting; a failed status, an empty reply or a failed request
        /// shows nothing.
        /// </summary>
        internal async Task RequestDataAsync()
        {
            var hongKong = Setting.TypeIndex == 1;
            string text = null;
            try
            {
                text = await PrivotecContext.DataAccessor.DataProviders.HttpProvider.HttpGetStringAsync(hongKong ? HongKongUrl : AShareUrl, new Dictionary<string, string>());
            }
            catch (Exception ex)
            {
                PrefabLogger?.Error("RiseFallStatistics request error " + ex.Message);
            }
            if (hongKong)
            {
                ShowHongKong(JsonHelper.DeserializeObject(text, out HkRiseFallResponse reply) && reply.status_code == 0 ? reply.data : null);
            }
            else
            {
                ShowAShares(JsonHelper.DeserializeObject(text, out DistributionApiResponse reply) && reply.StatusCode == 0 ? reply.Result : null);
            }
        }

        public void TimerElapedCallBack()
        {
            _ = RequestDataAsync();
        }

        public override void Start()
        {
            _ = RequestDataAsync();
            PrivotecContext?.GetInterface<IGlobalTimer>()?.Registry(this, 60);
        }

        public override void Stop()
        {
            PrivotecContext?.GetInterface<IGlobalTimer>()?.UnRegistry(this);
        }
    }
}
