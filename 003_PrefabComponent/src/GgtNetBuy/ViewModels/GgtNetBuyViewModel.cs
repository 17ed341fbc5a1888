/*
 * Draws a net-buy indicator for three securities, either as an intraday minute line chart or as a
 * daily bar chart over 60 calendar days, and stores the chosen view as JSON plugin settings.
 * SetChartType builds the chart view for the chosen type. StartAsync then fetches data for that
 * type and registers with the global timer, whose callback refetches only while the market is in
 * trade or auction time. Both fetch methods query interval data, turn Unix-second timestamps into
 * local times, sort them into NetBuyData, and redraw the current chart only when it is of the
 * matching kind. One shared YAxisScaleRule holds the latest value bounds and formats axis labels,
 * legend values and tracker text for whichever chart is shown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Plugin.Interface;
using Privotec.Context;
using OxyPlot.Axes;
using OxyPlot.Series;
using OxyPlot;
using OxyPlot.Legends;
using PrefabComponent.Base;
using PrefabComponent.Business;
using PrefabComponent.Interface;
using PrefabComponent.Model;
using PrefabComponent.Prefab.Component;
using PrefabComponent.ViewModel;
using System.Windows.Controls;
using Privotec.Core;
using Privotec.Util;
using Privotec.UI;
using System.Globalization;
using PrefabComponent.Util;
using Privotec.Context.Misc;

namespace GgtNetBuy.ViewModels;
#region 注释区域
//HKSZIndex/DefaultFuyaoPlugin/Prefab/GgtNetBuy/ViewModels/GgtNetBuyViewModel.cs
#endregion

public partial class GgtNetBuyViewModel : BaseViewModel, ITimerCallBackSettable
{
    /// <summary>
    /// Passed as the index info for every security in both the intraday and the history query.
    /// </summary>
    private const string DataApiId = "ggt_net_buy";

    private PrivotecSimpleChartViewModel chartViewModel;

    public PrivotecSimpleChartViewModel ChartViewModel
    {
        get => chartViewModel;
        set => SetProperty(ref chartViewModel, value);
    }

    // 图表类型选择
    public enum ChartType { Intraday = 0, History = 1 }
    /// <summary>
    /// CurrentChartType and TypeIndex share this field. Setting either raises change notifications
    /// but neither rebuilds the chart; only SetChartType does that.
    /// </summary>
    private ChartType _chartType;
    public ChartType CurrentChartType
    {
        get => _chartType;
        set
        {
            if (_chartType != value)
            {
                _chartType = value;
                OnPropertyChanged(nameof(CurrentChartType));
            }
        }
    }

    // 绑定到ComboBox.SelectedIndex
    public int TypeIndex
    {
        get => (int)_chartType;
        set
        {
            if ((int)_chartType != value)
            {
                // Both property names are raised because CurrentChartType reads the same field;
                // the int is cast to the enum without a range check.
                _chartType = (ChartType)value;
                OnPropertyChanged(nameof(TypeIndex));
                OnPropertyChanged(nameof(CurrentChartType));
            }
        }
    }

    // 配置持久化
    protected IPluginSetting Config { get; set; }
    protected GgtNetBuyConfigModel ConfigModel { get; private set; }

    /// <summary>
    /// Falls back to a new config model when the JSON cannot be deserialized, then rebuilds the
    /// chart for the stored index. A stored index other than 0 or 1 matches no case in
    /// SetChartType, so no chart view is built.
    /// </summary>
    public override void LoadConfig(string config)
    {
        if (!JsonHelper.DeserializeObject(config, out GgtNetBuyConfigModel model))
        {
            model = new GgtNetBuyConfigModel();
        }
        ConfigModel = model;
        SetChartType(model.TypeIndex);
    }

    /// <summary>
    /// Copies the current chart type into the model, serializes the model into Config.PluginSetting
    /// and returns that same string.
    /// </summary>
    public override string SaveConfig()
    {
        if (ConfigModel == null)
            ConfigModel = new GgtNetBuyConfigModel();
        ConfigModel.TypeIndex = (int)CurrentChartType;
        Config.PluginSetting = JsonHelper.SerializeObjectByModel(ConfigModel);
        return Config.PluginSetting;
    }

    #region 成员区域
    /// <summary>
    /// Shared by both chart views. Fetches set its bounds and call CalcAxis, while the axis label,
    /// legend and tracker formatters read it, so formatting follows the bounds of the latest fetch.
    /// </summary>
    private readonly YAxisScaleRule _yAxisScaleRule = new() { IsFullRangeOccupied = true };
    /// <summary>
    /// Each fetch replaces this collection as a whole with points sorted by time rather than
    /// editing it in place.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<GgtNetBuyModel> netBuyData = new();

    /// <summary>
    /// Item positions match ChartType values: index 0 is the intraday view, index 1 the history
    /// view.
    /// </summary>
    public ObservableCollection<DropdownItem> TypeNames { get; } = new()
    {
        new DropdownItem() { Name = "当日" },
        new DropdownItem() { Name = "历史" }
    };

    [ObservableProperty]
    public PluginDropdownBarViewModel pluginBarModel = new();

    /// <summary>
    /// LoadConfig runs before InitBarModel because the dropdown takes its initial selection from
    /// CurrentChartType, which LoadConfig sets while building the matching chart view.
    /// </summary>
    public GgtNetBuyViewModel(IPluginSetting config, IFrameMenuCreator frameMenuCreator, IPluginMessageCenter pluginMessageCenter)
    {
        Config = config;
        LoadConfig(config?.PluginSetting);
        NetBuyData = new ObservableCollection<GgtNetBuyModel>();
        InitBarModel();
    }

    /// <summary>
    /// Builds only the intraday chart view; no config is loaded and no title bar is set up.
    /// </summary>
    public GgtNetBuyViewModel()
    {
        NetBuyData = new ObservableCollection<GgtNetBuyModel>();
        SetChartType(0);
    }

    #region 当日图表初始化
    /// <summary>
    /// Creates a new category-axis line chart with the 351 minute labels on its X axis. Only six
    /// key times are printed, each with an extra gridline, and the tracker is extended with a time
    /// row.
    /// </summary>
    private void InitIntradayChartView()
    {
        var polylineChart = new PrivotecPolylineChartViewModel<CategoryAxis>();
        polylineChart.XAxis.IsAxisVisible = true;
        polylineChart.YAxis.IsAxisVisible = true;
        polylineChart.Legend.IsLegendVisible = true;
        // NaN leaves the left and right margins to automatic sizing; the top margin is 0 and the
        // bottom margin 16.
        polylineChart.PlotModel.PlotMargins = new OxyThickness(double.NaN, 0, double.NaN, 16);
        polylineChart.Legend.Mode = LegendDisplayMode.LeftRight;
        polylineChart.YAxis.LabelFormatter = value => _yAxisScaleRule.FormatYScale(value);
        polylineChart.Legend.FormatLegendValue = (value, seriesName) => _yAxisScaleRule.FormatYScale(value);

        // On the 351-label axis these fall at indexes 10, 70, 130, 220, 280 and 350, since 09:20
        // is index 0 and 13:00 is index 160.
        var keyTimes = new HashSet<string>(new[] { "09:30", "10:30", "11:30", "14:00", "15:00", "16:10" });
        var timeAxisList = GetHkStockIntradayTimeAxis();
        polylineChart.XAxis.ItemsSource = timeAxisList;
        polylineChart.XAxis.LabelFormatter = value =>
        {
            // The axis passes label positions as doubles. Out-of-range positions and minutes
            // outside keyTimes get an empty label, so only the six key times are shown.
            int index = (int)value;
            if (index >= 0 && index < timeAxisList.Count)
            {
                string t = timeAxisList[index];
                return keyTimes.Contains(t) ? t : string.Empty;
            }
            return string.Empty;
        };
        // IndexOf returns -1 for a key time missing from the axis, and the filter drops it; the
        // remaining indexes become extra vertical gridlines.
        var keyIndexes = keyTimes.Select(t => timeAxisList.IndexOf(t)).Where(i => i >= 0).Select(i => (double)i).ToArray();
        polylineChart.XAxis.ExtraGridlines = keyIndexes;

        ChartViewModel = polylineChart;

        // The formatter reads ChartViewModel when called and adds the time row only while the
        // hovered index lies inside the axis labels.
        ChartViewModel.PlotModel.TrackerSourceFormatter = (args) =>
        {
            var data = ChartViewModel.MakeDefaultTrackerSource(args);
            var index = (int)args.Index;
            if (polylineChart.XAxis.ItemsSource is IList<string> items &&
                index >= 0 &&
                index < items.Count)
            {
                var xData = items[index];
                var timeItem = new TrackerDataSource
                {
                    Key = new TrackerDataItem
                    {
                        Text = "时间：",
                        ForegroundKey = Privotec.UI.BrushKeys.C1
                    },
                    Value = new TrackerDataItem
                    {
                        Text = xData,
                        ForegroundKey = Privotec.UI.BrushKeys.C1
                    }
                };
                // The time row goes first, which is why the loop below skips one item when
                // reformatting values.
                data.Insert(0, timeItem);

                // 修正每个系列Value的显示为原始数值
                foreach (var item in data.Skip(1))
                {
                    // Value texts that parse as a double are rewritten through the shared scale
                    // rule; texts that do not parse stay as the default tracker produced them.
                    if (item.Value != null && double.TryParse(item.Value.Text, out var val))
                    {
                        item.Value.Text = _yAxisScaleRule.FormatYScale(val);
                    }
                }
            }

            return data;
        };
    }
    #endregion

    #region 历史图表初始化
    /// <summary>
    /// Creates a new bar chart whose X axis starts with 60 slash-formatted calendar dates ending on
    /// the server date; FetchHistoryDataAsync replaces these with one label per returned day.
    /// </summary>
    private void InitHistoryChartView()
    {
        var barChart = new PrivotecSimpleBarChartViewModel();
        barChart.XAxis.IsAxisVisible = true;
        barChart.YAxis.IsAxisVisible = true;
        barChart.Legend.IsLegendVisible = true;
        barChart.PlotModel.PlotMargins = new OxyThickness(double.NaN, 0, double.NaN, 16);
        barChart.Legend.Mode = LegendDisplayMode.LeftRight;
        barChart.Legend.FormatLegendValue = (value, seriesName) =>
            _yAxisScaleRule.FormatYScale(value);
        List<string> dateList = GetHkStockHistoryTimeAxis();
        barChart.XAxis.ItemsSource = dateList;

        //y轴标签 
        barChart.YAxis.LabelFormatter = (value) =>
        {
            return _yAxisScaleRule.FormatYScale(value);
        };

        barChart.XAxis.LabelFormatter = value =>
        {
            // Only the first and last category get a label, for example positions 0 and 59 with 60
            // items. Every other position, and any position of an empty list, shows nothing.
            if ((barChart.XAxis.ItemsSource is not IList<string> items) || items.Count == 0)
                return string.Empty;
            int i = (int)value;
            if (i == 0 || i == items.Count - 1)
                return items[i];
            return string.Empty;
        };
        ChartViewModel = barChart;

        
        // Same tracker scheme as the intraday view, with a date row in place of the time row.
        ChartViewModel.PlotModel.TrackerSourceFormatter = (args) =>
        {
            var data = ChartViewModel.MakeDefaultTrackerSource(args);
            var index = (int)args.Index;
            if (barChart.XAxis.ItemsSource is IList<string> items &&
                    index >= 0 &&
                    index < items.Count)
            {
                var xData = items[index];

                var timeItem = new TrackerDataSource
                {
                    Key = new TrackerDataItem
                    {
                        Text = "日期：",
                        ForegroundKey = Privotec.UI.BrushKeys.C1
                    },
                    Value = new TrackerDataItem
                    {
                        Text = xData,
                        ForegroundKey = Privotec.UI.BrushKeys.C1
                    }
                };
                data.Insert(0, timeItem);
                foreach (var item in data.Skip(1))
                {
                    if (item.Value != null && double.TryParse(item.Value.Text, out var val))
                    {
                        item.Value.Text = _yAxisScaleRule.FormatYScale(val);
                    }
                }
            }
            return data;
        };
    }
    #endregion
    #endregion
    /// <summary>
    /// The timer is unregistered and registered again with 60 only after the first fetch has
    /// finished, so polling starts after initial data has been requested for the current type.
    /// </summary>
    public override async Task StartAsync()
    {
        if (CurrentChartType == ChartType.Intraday)
        {
            await FetchIntradayDataAsync();
        }
        else
        {
            await FetchHistoryDataAsync();
        }

        PrivotecContextHelper.PrivotecContext?.GetInterface<IGlobalTimer>()?.UnRegistry(this);
        PrivotecContextHelper.PrivotecContext?.GetInterface<IGlobalTimer>()?.Registry(this, 60);
    }

    /// <summary>
    /// Only stops polling; the chart and NetBuyData keep their last contents.
    /// </summary>
    public override async Task StopAsync()
    {
        PrivotecContextHelper.PrivotecContext?.GetInterface<IGlobalTimer>()?.UnRegistry(this);
    }

    /// <summary>
    /// Asks the market time manager whether the server time lies in trading time or in auction time
    /// for the security, and returns true for either.
    /// </summary>
    public async Task<bool> IsTrade(Privotec.Core.Security security)
    {
        var today = DataAccessor.ContextProvider.ServerTime;

        var marketTimeManager = PrivotecContextHelper.PrivotecContext?.GetInterface<IMarketTimeManager>();
        var isTrade = await marketTimeManager.IsInTradeTime(today, security);
        var isAutin = await marketTimeManager.IsInAutionTime(today, security);
        return isTrade || isAutin;
    }

    // 轮询刷新
    public void TimerElapedCallBack()
    {
        // The callback returns at once. The market check and the refetch run on the thread pool,
        // and the fetch tasks started inside are not awaited.
        Task.Run(async () =>
        {
            var marketTimeManager = PrivotecContextHelper.PrivotecContext?.GetInterface<IMarketTimeManager>();
            var today = DataAccessor.ContextProvider.ServerTime;
            var code = Privotec.Core.Security.FromString((Privotec.Core.Market)"UHKI", "HSI");
            // Refetches only while the HSI security in market "UHKI" is in trade or auction time;
            // outside those hours the chart keeps its last data.
            var isTrade = await IsTrade(code);
            if (isTrade)
            {
                // The chart type is read on each tick, so a dropdown change takes effect from the
                // next poll.
                if (CurrentChartType == ChartType.Intraday)
                {
                    FetchIntradayDataAsync();
                }
                else
                {
                    FetchHistoryDataAsync(); ;
                }
            }
        });
    }

    #region 当日数据拉取
    /// <summary>
    /// Queries TREND data for all three securities between 09:20 and 16:10, keeps points that fall
    /// on an axis minute, and redraws one line per entry of SeriesMetas in list order. Any
    /// exception is logged by the catch block and ends the fetch at the failing step.
    /// </summary>
    public async Task FetchIntradayDataAsync()
    {
        try
        {
            var intradayData = new ObservableCollection<GgtNetBuyModel>();
            var timeAxisList = GetHkStockIntradayTimeAxis();
            DateTime today = DataAccessor.ContextProvider.ServerTime;
            var marketTimeManager = PrivotecContextHelper.PrivotecContext?.GetInterface<IMarketTimeManager>();
            //查询9:20到16:10的数据
            var lastTradingDateStr = await (PrivotecContextHelper.PrivotecContext?.GetInterface<ITimeZoneMarketInfoService>())
                .GetPreTradeDate(Privotec.Core.Security.FromString((Privotec.Core.Market)"UHKI", "HSI"));
            string preTradeDate = lastTradingDateStr;
            // GetPreTradeDate returns a yyyyMMdd string. When it parses, the query window is
            // placed on that date; otherwise the server date is used.
            if (DateTime.TryParseExact(preTradeDate, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime preDate))
                today = preDate;
            DateTime startTime = today.Date.AddHours(9).AddMinutes(20);
            DateTime endTime = today.Date.AddHours(16).AddMinutes(10);
            if (endTime < startTime)
                endTime = startTime;

            // 构造区间参数
            var fuyaoRange = DataAccessor.ParameterFactory.Builders.CreateIntervalTimeRange()
                .From(startTime)
                .To(endTime)
                .Build("TREND");
            // One interval index per entry of SecurityCodes, each asking for the DataApiId
            // indicator.
            List<Privotec.Core.Interfaces.DataAccess.Business.IntervalIndex> indexList = new();
            foreach (var code in SecurityCodes)
            {
                var fuyaoIndex = DataAccessor.ParameterFactory.Builders.CreateIntervalIndex()
                    .AddIntervalSecurity(code)
                    .AddIntervalIndexinfo(DataApiId, null)
                    .Build();
                indexList.Add(fuyaoIndex);
            }
            var headers = new Dictionary<string, string> { { "Source-Id", "privotec-dataaccessor-subscribe" } };

            var queryParameters = DataAccessor.ParameterFactory.FuyaoBuilders.CreateIntervalParameters(fuyaoRange, indexList);
            var fuyaoResult = await DataAccessor.QueryFuyaoIntervalDataAsync(queryParameters, null, headers);

            // A failed call, a business error or a missing payload is logged and ends the fetch
            // without touching NetBuyData or the chart.
            if (fuyaoResult == null || fuyaoResult.InvokeCode != Privotec.Core.Interfaces.DataAccess.Business.ResultCode.Success ||
             fuyaoResult.Value == null || fuyaoResult.Value.ErrorCode != Privotec.Core.Interfaces.DataAccess.Business.BussinessResponseCode.Success ||
             fuyaoResult.Value.Data == null)
            {
                PrefabLogger?.Error("GgtNetBuy数据拉取失败: " + (fuyaoResult?.Value?.ErrorMsg ?? null));
                return;
            }

            var data = fuyaoResult.Value.Data;
            var timeAxis = data.TimeRanges;
            if (timeAxis == null || data.Data == null)
            {
                PrefabLogger?.Error("GgtNetBuy数据返回无时间轴或无数据");
                return;
            }

            // 解析数据，按秒级时间戳匹配分钟级标签
            foreach (var mata in data.Data)
            {
                string code = mata.Code;
                if (mata.Values == null || mata.Values.Count == 0)
                    continue;
                var valueData = mata.Values[0];
                if (valueData == null || valueData.Values == null)
                    continue;
                // TimeRanges and the first value list of each series are read together by
                // position, stopping at the shorter list; empty values and non-numeric timestamps
                // are skipped.
                for (int i = 0; i < timeAxis.Count && i < valueData.Values.Count; i++)
                {
                    if (!valueData.Values[i].HasValue)
                        continue;
                    if (!long.TryParse(timeAxis[i], out long unixSec))
                        continue;
                    // Unix seconds are converted to the machine's local time before formatting, so
                    // the HH:mm match against the axis depends on the local time zone. A point at
                    // 12:30 is dropped because the axis has no minutes between 12:00 and 13:00.
                    var dt = DateTimeOffset.FromUnixTimeSeconds(unixSec).LocalDateTime;
                    var t = dt.ToString("HH:mm");
                    if (!timeAxisList.Contains(t))
                        continue;
                    intradayData.Add(new GgtNetBuyModel
                    {
                        Time = dt,
                        NetBuyAmount = valueData.Values[i].Value,
                        SecurityCode = code
                    });
                }
            }

            // 排序
            NetBuyData = new ObservableCollection<GgtNetBuyModel>(
                intradayData.OrderBy(x => x.Time));

            var xLabels = timeAxisList;
            // Groups by the Code text from the response. A series in SeriesMetas gets points only
            // when this text equals its Code exactly; otherwise its line is added with no points.
            var grouped = NetBuyData.GroupBy(x => x.SecurityCode).ToList();

            // If the view was switched to history while the query ran, this cast fails and only
            // NetBuyData is updated.
            var polylineChart = ChartViewModel as PrivotecPolylineChartViewModel<CategoryAxis>;
            if (polylineChart != null)
            {
                // Series are cleared and added again on every fetch, so their positions follow
                // SeriesMetas order, which the seriesIndex passed to UpdateSeries relies on.
                polylineChart.SeriesCollection.Clear();
                int seriesIndex = 0;
                // 先遍历所有Meta，确保每个code都跟着Meta顺序
                double minY = double.MaxValue, maxY = double.MinValue;
                foreach (var meta in SeriesMetas)
                {
                    var group = grouped.FirstOrDefault(g => g.Key == meta.Code);
                    var yData = new List<DataPoint>();
                    int xIndex = -1;
                    foreach (var t in xLabels)
                    {
                        xIndex++;
                        // When two points share a minute, the earlier one from the time sort above
                        // is used.
                        var item = group?.FirstOrDefault(x => x.Time.ToString("HH:mm") == t);
                        double y = item == null ? double.NaN : item.NetBuyAmount;
                        // Minutes with no point for this series are skipped, so the line ends at
                        // the latest data instead of dropping to zero.
                        if (double.IsNaN(y))
                            continue;//后续不补0
                        // X is the label index, so each point sits on its own minute label even
                        // when earlier minutes are missing.
                        yData.Add(new DataPoint(xIndex, y));
                        minY = Math.Min(minY, y);
                        maxY = Math.Max(maxY, y);
                    }
                    // Keyed by the code and titled with the display name; a non-empty ColorKey
                    // picks the line color from the theme brushes.
                    var series = polylineChart.SeriesCollection.AddLineSeries(meta.Code, "x", "y");
                    series.Title = meta.Name;
                    series.StrokeThickness = 1;
                    if (!string.IsNullOrEmpty(meta.ColorKey))
                        series.Color = Privotec.UI.Theme.Brushes[meta.ColorKey].ToOxyColor();
                    polylineChart.UpdateSeries<LineSeries>(yData, seriesIndex);
                    seriesIndex++;
                }
                polylineChart.UpdateXLabels(0, xLabels.Count - 1, 1);
                polylineChart.XAxis.ItemsSource = xLabels;
                // 全局 y轴刻度更新 
                if (minY < maxY && minY != double.MaxValue && maxY != double.MinValue)
                {
                    _yAxisScaleRule.LowerBound = minY;
                    _yAxisScaleRule.UpperBound = maxY;
                    _yAxisScaleRule.CalcAxis(polylineChart.PlotModel.Height);
                    polylineChart.UpdateYLabels(_yAxisScaleRule.MinAxixValue,
                        _yAxisScaleRule.MaxAxixValue, _yAxisScaleRule.Interval);
                }
                polylineChart.InvalidatePlot(true);
            }
        }
        catch (Exception ex)
        {
            PrefabLogger?.Error("GgtNetBuy数据拉取异常: " + ex.Message + "\n" + ex.StackTrace);
        }
    }
    #endregion
    #region 历史数据拉取
    /// <summary>
    /// Queries daily values for the first security only, over the last 60 calendar days, and draws
    /// them as one bar series colored by sign. Any exception is logged by the catch block.
    /// </summary>
    public async Task FetchHistoryDataAsync()
    {
        // If another chart type is active, a plain bar chart is created instead, without the axis
        // label formatters and tracker that InitHistoryChartView installs.
        var barChart = ChartViewModel as PrivotecSimpleBarChartViewModel;
        if (barChart == null)
        {
            barChart = new PrivotecSimpleBarChartViewModel();
            ChartViewModel = barChart;
        }
        try
        {
            DateTime today = DataAccessor.ContextProvider.ServerTime;
            var netBuyValues = new List<GgtNetBuyModel>();
            // The DAY_1 range runs from the server date minus 59 days through the server date, 60
            // calendar days in all.
            var startDate = today.Date.AddDays(-59);
            var endDate = today.Date;

            // 构造 API 请求参数
            var fuyaoRange = DataAccessor.ParameterFactory.Builders.CreateIntervalTimeRange()
                .From(startDate)
                .To(endDate)
                .Build("DAY_1");
            // 只拉第一个港股通代码
            var firstGgtSecurityCode = Privotec.Core.Security.FromString((Privotec.Core.Market)"48", "883957");//港股通 
            // Only the first entry of SecurityCodes is queried, so the chart holds a single
            // series.
            var fuyaoIndex = DataAccessor.ParameterFactory.Builders.CreateIntervalIndex()
                .AddIntervalSecurity(firstGgtSecurityCode)
                .AddIntervalIndexinfo(DataApiId, null)
                .Build();
            var indexList = new List<Privotec.Core.Interfaces.DataAccess.Business.IntervalIndex> { fuyaoIndex };
            var headers = new Dictionary<string, string> { { "Source-Id", "privotec-dataaccessor-subscribe" } };

            var queryParameters = DataAccessor.ParameterFactory.FuyaoBuilders.CreateIntervalParameters(fuyaoRange, indexList);
            var fuyaoResult = await DataAccessor.QueryFuyaoIntervalDataAsync(queryParameters, null, headers);

            if (fuyaoResult == null || fuyaoResult.InvokeCode != Privotec.Core.Interfaces.DataAccess.Business.ResultCode.Success ||
                fuyaoResult.Value == null || fuyaoResult.Value.ErrorCode != Privotec.Core.Interfaces.DataAccess.Business.BussinessResponseCode.Success ||
                fuyaoResult.Value.Data == null)
            {
                PrefabLogger?.Error("GgtNetBuy历史数据拉取失败: " + (fuyaoResult?.Value?.ErrorMsg ?? null));
                return;
            }

            var data = fuyaoResult.Value.Data;
            var timeAxis = data.TimeRanges;
            if (timeAxis == null || data.Data == null)
            {
                PrefabLogger?.Error("GgtNetBuy历史数据返回无时间轴或无数据");
                return;
            }

            // 解析数据，按秒级时间戳
            foreach (var mata in data.Data)
            {
                string code = mata.Code;
                if (mata.Values == null || mata.Values.Count == 0)
                    continue;
                var valueData = mata.Values[0];
                if (valueData == null || valueData.Values == null)
                    continue;
                for (int i = 0; i < timeAxis.Count && i < valueData.Values.Count; i++)
                {
                    if (!valueData.Values[i].HasValue)
                        continue;
                    if (!long.TryParse(timeAxis[i], out long unixSec))
                        continue;
                    // Unlike the intraday parse, no axis filter applies here: every returned point
                    // becomes a bar.
                    var dt = DateTimeOffset.FromUnixTimeSeconds(unixSec).LocalDateTime;
                    netBuyValues.Add(new GgtNetBuyModel
                    {
                        Time = dt,
                        NetBuyAmount = valueData.Values[i].Value,
                        SecurityCode = code
                    });
                }
            }

            // 排序
            NetBuyData = new ObservableCollection<GgtNetBuyModel>(
                netBuyValues.OrderBy(x => x.Time));

            // 构造X轴标签
            var xLabels = NetBuyData.Select(x => x.Time.ToString("yyyy-MM-dd")).ToList();

            // 构造柱状数据
            var barItems = NetBuyData.Select(x => new PrivotecBarItem
            {
                Value = x.NetBuyAmount,
                BrushKey = x.NetBuyAmount >= 0 ? BrushKeys.Red6 : BrushKeys.Green6,
                Tag = x // 保存原始数据用于Tooltip
            }).ToList();

            // 这里只绘制一个系列（港股通）
            var series = GetOrAddSeries(barChart, "港股通", BrushKeys.Red6);
            series.Title = "港股通";
            barChart.UpdateSeries<BarSeries>(barItems, 0);
            barChart.UpdateXLabels(xLabels, 1);
            barChart.XAxis.ItemsSource = xLabels;


            // 动态调整Y轴
            var minValue = barItems.Min(b => b.Value);
            var maxValue = barItems.Max(b => b.Value);
            if (minValue == maxValue) maxValue += 1; // 避免区间为0
            var interval = (maxValue - minValue) / 5;
            barChart.UpdateYLabels(minValue, maxValue + interval, interval);
            // When the bounds are ordered, the scale rule's axis replaces the fallback labels just
            // set; the same bounds also drive later label formatting.
            if (minValue < maxValue && minValue != double.MaxValue && maxValue != double.MinValue)
            {
                _yAxisScaleRule.LowerBound = minValue;
                _yAxisScaleRule.UpperBound = maxValue;
                _yAxisScaleRule.CalcAxis(barChart.PlotModel.Height);
                barChart.UpdateYLabels(_yAxisScaleRule.MinAxixValue,
                    _yAxisScaleRule.MaxAxixValue, _yAxisScaleRule.Interval);
            }

            barChart.InvalidatePlot(true);

            if (series != null)
            {
                // Maps a hovered bar value back to its model by equality; bars with equal values
                // resolve to the first one, whose amount is that same number.
                series.SeriesTrackerLabelFormatter = (value) =>
                {
                    var item = barItems.FirstOrDefault(x => x.Value == value)?.Tag as GgtNetBuyModel;
                    if (item != null)
                    {
                        return $"净买入额: {_yAxisScaleRule.FormatYScale(item.NetBuyAmount)}";
                    }
                    return string.Empty;
                };
            }
        }
        catch (Exception ex)
        {
            PrefabLogger?.Error("GgtNetBuy历史数据拉取异常: " + ex.Message + "\n" + ex.StackTrace);
        }
    }
    #endregion
    #region 辅助方法
    /// <summary>
    /// Looks the series up by title and creates it only when it is missing, with field names "y"
    /// and "x" and the fill from the theme brush. An existing series keeps its earlier styling and
    /// brush key.
    /// </summary>
    private PrivotecBarSeries GetOrAddSeries(PrivotecSimpleBarChartViewModel chart, string title, string brushKey)
    {
        string key = title;
        var series = chart.SeriesCollection[key] as PrivotecBarSeries;
        if (series == null)
        {
            series = chart.SeriesCollection.AddPrivotecBarSeries(key, "y", "x");
            series.Title = title;
            series.SeriesTrackerFontSize = 12;
            series.FillColor = Privotec.UI.Theme.Brushes[brushKey].ToOxyColor();
            series.FillColorKey = brushKey;
        }
        return series;
    }

    /// <summary>
    /// 获取港股通分时图X轴
    /// </summary>
    private List<string> GetHkStockIntradayTimeAxis()
    {
        // The local date is used only to step through minutes, and labels carry just HH:mm.
        // Morning runs from 09:20 up to, but not including, 12:00 (160 labels); afternoon runs
        // from 13:00 through 16:10 inclusive (191 labels); 351 labels in all.
        var result = new List<string>();
        var today = DateTime.Today;
        //实际上是9点30港股通才会有数据 附加前10分钟数据 因短暂的时间差为了方便实时查询10分钟以内的数据 总会封装数据过去
        DateTime t = today.AddHours(9).AddMinutes(20);//港股科技实际9:20开始交易
        // 上午：9:20-12:00
        for (; t < today.AddHours(12); t = t.AddMinutes(1))
            result.Add(t.ToString("HH:mm"));
        // 下午：13:00-16:10
        t = today.AddHours(13);
        //港股通多16:10
        var endTime = today.AddHours(16).AddMinutes(10);
        for (; t <= endTime; t = t.AddMinutes(1))
            result.Add(t.ToString("HH:mm"));
        return result;
    }

    /// <summary>
    /// 获取港股通历史X轴
    /// </summary>
    private List<string> GetHkStockHistoryTimeAxis()
    {
        var result = new List<string>();
        DateTime today = DataAccessor.ContextProvider.ServerTime;
        var startDate = today.Date.AddDays(-59);
        var endDate = today.Date;
        for (var d = startDate; d <= endDate; d = d.AddDays(1))
            result.Add(d.ToString("yyyy/MM/dd"));
        return result;
    }
    #endregion

    #region 顶栏标准化
    #region UI使能
    /// <summary>
    /// Sets the title and one dropdown bound to TypeNames, with its selection starting at the
    /// current chart type.
    /// </summary>
    private void InitBarModel()
    {
        var title = "港股通净买入";
        PluginBarModel.SetTitle(title);

        var dropdownList = new ObservableCollection<PluginDropdownModel>()
        {
            new PluginDropdownModel()
            {
                ItemsSource = TypeNames,
                SelectedIndex = (int)CurrentChartType,
                SelectionChanged = (s, e) =>
                {
                    var comboBox = s as ComboBox;
                    // The chart view is rebuilt synchronously before the fetch starts, so the
                    // fetch finds a chart of the new kind. StartAsync runs on the thread pool
                    // without being awaited, and the choice is saved right away.
                    SetChartType(comboBox.SelectedIndex);
                    _ = Task.Run(async () =>
                    {
                        await StartAsync();
                    });
                    SaveConfig();
                }
            }
        };
        PluginBarModel.SetDropdownList(dropdownList);
    }
    #endregion
    #endregion
    //切换图表类型
    public void SetChartType(int typeIndex)
    {
        // Rebuilds the chart view on every call, even when the type is unchanged, which replaces
        // ChartViewModel and drops any drawn data. Values other than 0 and 1 match no case and
        // leave the current view in place.
        CurrentChartType = (ChartType)typeIndex;
        if (ConfigModel == null)
            ConfigModel = new GgtNetBuyConfigModel();
        ConfigModel.TypeIndex = (int)CurrentChartType;
        switch (CurrentChartType)
        {
            case ChartType.Intraday:
                InitIntradayChartView();
                break;
            case ChartType.History:
                InitHistoryChartView();
                break;
        }
    }
    public class OptionItem<T>
    {
        public T Value { get; set; }
        public string Display { get; set; }
    }

    // 代码与颜色一一绑定
    private static readonly List<GgtNetBuySeriesMeta> SeriesMetas = new()
{
    new GgtNetBuySeriesMeta { Code = "48:883957", Name = "港股通", ColorKey = BrushKeys.Cyan6 },
    new GgtNetBuySeriesMeta { Code = "16:1A0001", Name = "港股通(沪)", ColorKey = BrushKeys.Orange6 },
    new GgtNetBuySeriesMeta { Code = "32:399001", Name = "港股通(深)", ColorKey = BrushKeys.DarkBlue6 }
    };
    /// <summary>
    /// The same three securities, in the same order, as the market:code pairs in SeriesMetas. The
    /// intraday query asks for all three; the history query asks only for the first.
    /// </summary>
    private static readonly Privotec.Core.Security[] SecurityCodes = new[]
    {
    Privotec.Core.Security.FromString((Privotec.Core.Market)"48", "883957"),
    Privotec.Core.Security.FromString((Privotec.Core.Market)"16", "1A0001"),
    Privotec.Core.Security.FromString((Privotec.Core.Market)"32", "399001")
    };
}
