/*
 * Shows a summary panel for one hot theme and refreshes it from an HTTP endpoint. The theme name
 * arrives by direct assignment or from a ThemeMessage on the plugin message center, and setting a
 * new name restarts polling. Start sends one request at once and registers with the global timer,
 * whose callback repeats the request every ten seconds. Each response is deserialized and, on the
 * UI dispatcher, turned into six colored label/value rows; if the call or its payload fails, the
 * rows are cleared and HasError is set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.Json.Serialization;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;
using CommunityToolkit.Mvvm.ComponentModel;
using Privotec.Context;
using Privotec.UI;
using OxyPlot.Series;
using PrefabComponent.Business.HotTheme.Model;
using PrefabComponent.Util;
using PrefabComponent.Base;
using PrefabComponent.Business.ThemeEventList.ViewModel;
using PrefabComponent.Plugin.Interface;
using System.Diagnostics;
using Privotec.Util;

namespace PrefabComponent.Business.HotTheme.ViewModel
{
    public partial class ThemeSummaryViewModel : BaseViewModel, ITimerCallBackSettable
    {
        private static ILogger PrefabLogger => PrivotecContextHelper.PrivotecContext?.GetInterface<ILogger>();

        /// <summary>
        /// RequestDataAsync appends the URL-encoded theme key to this query string.
        /// </summary>
        private const string BaseUrl = "http://apigate.example/d/platform/event/hot_theme/v1/themes/summary?theme_key=";
        private const int DefaultRefreshIntervalSeconds = 10;

        [ObservableProperty]
        private ObservableCollection<ThemeSummaryItem> _items = [];
        [ObservableProperty]
        private bool _hasError = false;
        private string _themeName;
        public string ThemeName
        {
            get => _themeName;
            set
            {
                // Empty names and the current name are ignored, so a repeated message does not
                // restart the timer. A real change stops polling and starts it again, which
                // fetches the new theme at once.
                if (string.IsNullOrEmpty(value))
                    return;
                if (value.Equals(_themeName))  // 相同关键字则忽略
                    return;
                _themeName = value;
                Stop();
                Start();
            }
        }

        /// <summary>
        /// Starts with no rows and HasError true, so the view shows the error state until the first
        /// successful response.
        /// </summary>
        public ThemeSummaryViewModel()
        {
            // 重置为初始化状态
            Items.Clear();
            HasError = true;
        }

        /// <summary>
        /// The plug-in form: the summary of the theme chosen in the theme list of the same group.
        /// </summary>
        public ThemeSummaryViewModel(IPluginSetting config, IFrameMenuCreator frameMenuCreator, IPluginMessageCenter pluginMessageCenter) : this()
        {
            // Without a message center, the theme name can only be set through the property.
            if (pluginMessageCenter != null)
            {
                pluginMessageCenter.MessageReceived += OnMessageReceived;
            }
        }

        private void OnMessageReceived(IPluginMessage message)
        {
            // Only theme messages are handled; any other plugin message is ignored.
            if (message is ThemeEventListViewModel.ThemeMessage themeMessage)
            {
                ThemeName = themeMessage.ThemeName;
            }
        }

        /// <summary>
        /// Runs off the UI thread, so every change to Items and HasError is posted through the
        /// dispatcher. Does nothing until a theme name is set.
        /// </summary>
        private async Task RequestDataAsync()
        {
            if (string.IsNullOrEmpty(ThemeName))
                return;

            PrefabLogger?.Debug($"ThemeSummary RequestDataAsync started for key: {ThemeName}");

            var url = $"{BaseUrl}{HttpUtility.UrlEncode(ThemeName)}";
            try
            {
                var result = await PrivotecContext.DataAccessor.DataProviders.HttpProvider.HttpGetStringAsync(url, new Dictionary<string, string>());
                var apiResponse = JsonSerializer.Deserialize<ThemeSummaryResponse>(result);
                // Success needs StatusCode 0 and a Data object. Any other response, including a
                // null result from deserializing, falls through to the error branch.
                if (apiResponse?.StatusCode == 0 && apiResponse.Data != null)
                {
                    // 在UI线程更新数据
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(() =>
                    {
                        HasError = false;
                        UpdateDisplayItems(apiResponse.Data);
                    });
                    return;
                }
                PrefabLogger.Error($"热门主题 板块统计数据接口返回格式错误!");
                // 在UI线程更新数据
                System.Windows.Application.Current.Dispatcher.BeginInvoke(() =>
                {
                    Items.Clear();
                    HasError = true;
                });
            }
            catch (Exception)
            {
                // Network and JSON failures end in the same cleared error state as a bad payload.
                PrefabLogger.Error($"热门主题 板块统计数据请求失败!");
                // 在UI线程更新数据
                System.Windows.Application.Current.Dispatcher.BeginInvoke(() =>
                {
                    Items.Clear();
                    HasError = true;
                });
            }
        }

        public override async void Start()
        {
            // The first request is not awaited, so timer registration does not wait for the
            // response.
            _ = RequestDataAsync();

            // Any earlier registration is removed before registering again with the ten-second
            // interval.
            PrivotecContextHelper.PrivotecContext?.GetInterface<IGlobalTimer>()?.UnRegistry(this);
            PrivotecContextHelper.PrivotecContext?.GetInterface<IGlobalTimer>()?.Registry(this, DefaultRefreshIntervalSeconds);
        }

        public override async void Stop()
        {
            PrivotecContextHelper.PrivotecContext?.GetInterface<IGlobalTimer>()?.UnRegistry(this);
        }

        public void TimerElapedCallBack()
        {
            _ = RequestDataAsync();
        }

        // 显示数据映射
        private void UpdateDisplayItems(ThemeSummaryInfo info)
        {
            if (string.IsNullOrEmpty(ThemeName))
                return;

            // Rows are rebuilt from scratch: theme name, stock count, average rise, limit-up
            // count, up count and down count. Missing counts show "--".
            Items.Clear();
            Items.Add(new ThemeSummaryItem { Label = $"", Value = $"{ThemeName}", KeyColor = BrushKeys.Gray9, ValueColor = BrushKeys.Gray9 });
            Items.Add(new ThemeSummaryItem { Label = $"股票数量：", Value = $"{info?.StockCount?.ToString() ?? "--"}", KeyColor = BrushKeys.Gray9, ValueColor = BrushKeys.Gray9 });
            var avgRisePct = info?.AvgRisePct;
            Items.Add(new ThemeSummaryItem { Label = $"平均涨幅：", Value = $"{FormatPercentage(avgRisePct)}", KeyColor = BrushKeys.Gray9, ValueColor = GetColorForValue(avgRisePct) });

            Items.Add(new ThemeSummaryItem { Label = $"涨停数：", Value = $"{info?.LimitUpCount?.ToString() ?? "--"}", KeyColor = BrushKeys.Gray9, ValueColor = avgRisePct.HasValue ? BrushKeys.Red6 : BrushKeys.Gray8 });
            Items.Add(new ThemeSummaryItem { Label = $"上涨家数：", Value = $"{info?.UpCount?.ToString() ?? "--"}", KeyColor = BrushKeys.Gray9, ValueColor = BrushKeys.Red6 });
            Items.Add(new ThemeSummaryItem { Label = $"下跌家数：", Value = $"{info?.DownCount?.ToString() ?? "--"}", KeyColor = BrushKeys.Gray9, ValueColor = BrushKeys.Green6 });
        }


        #region 值格式化辅助方法

        /// <summary>
        /// 格式化百分比数值（前缀加号+保留两位+百分号）
        /// </summary>
        private static string FormatPercentage(double? value)
        {
            if (!value.HasValue) return "-";
            double val = value.Value;
            // Only positive values get a plus sign. For example, 1.234 gives "+1.23%", -0.5 gives
            // "-0.50%", 0 gives "0.00%" and null gives "-".
            string prefix = val > 0 ? "+" : string.Empty;

            return $"{prefix}{val:F2}%";
        }

        // 根据数值确定颜色
        private static string GetColorForValue(double? value)
        {
            if (!value.HasValue)
                return BrushKeys.Gray8; // 默认灰色

            // Zero counts as a rise and is shown in red. Negatives are shown in green and null in
            // gray.
            return value.Value >= 0 ? BrushKeys.Red6 : BrushKeys.Green6;
        }

        #endregion
    }
}
