/*
 * Fetches one indicator for the current security over roughly the last three years in quarterly
 * intervals, then shows it as a bar chart with four series, one per report date (31 March, 30
 * June, 30 September, 31 December), and one x-axis group per year. A request starts from Start,
 * from setting Security or from setting FuyaoIndicator, but only runs once the plugin-visibility
 * callback returns true, the indicator is non-empty and the security is valid. The constructor
 * must create the chart and add the four series in SERIES order, because UpdateBarChart later
 * addresses them by index 0 to 3. The y-axis scale rule is shared by data updates, resize handling
 * and the label formatters.
 */
using Privotec.Core;
using Privotec.Core.Interfaces.DataAccess.Business;
using Privotec.UI;
using OxyPlot;
using OxyPlot.Axes;
using PrefabComponent.Business;
using PrefabComponent.Interface;
using PrefabComponent.Prefab.Component;
using PrefabComponent.Util.Tools.Helpers;
using PrefabComponent.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PrefabComponent.Business
{
    public class PerformanceTrendViewModel : TimelineEventListViewModel
    {
        /// <summary>
        /// The order here sets the series indexes 0 to 3 that UpdateBarChart writes quarter,
        /// medium, third and annual data into; reordering it would put data under the wrong tracker
        /// titles.
        /// </summary>
        private readonly List<string> SERIES = new List<string> { QUARTERLY_REPORT, MEDIUM_REPORT, TRIQUARTERLY_REPORT, ANNUAL_REPORT };
        private const string QUARTERLY_REPORT = "QUARTERLY_REPORT";
        private const int QUARTERLY_MONTH = 3;
        private const int QUARTERLY_DAY = 31;
        private const string MEDIUM_REPORT = "MEDIUM_REPORT";
        private const int MEDIUM_MONTH = 6;
        private const int MEDIUM_DAY = 30;
        private const string TRIQUARTERLY_REPORT = "TRIQUARTERLY_REPORT";
        private const int TRIQUARTERLY_MONTH = 9;
        private const int TRIQUARTERLY_DAY = 30;
        private const string ANNUAL_REPORT = "ANNUAL_REPORT";
        private const int ANNUAL_MONTH = 12;
        private const int ANNUAL_DAY = 31;
        private Security _security = new Security("USZA", "300033");
        /// <summary>
        /// Sent as request headers with every interval query.
        /// </summary>
        private readonly Dictionary<string, string> _sourceIdDic = new Dictionary<string, string>() { { "Source-Id", "privotec-performance-trend" } };
        private readonly YAxisScaleRule _yAxisScaleRule = new YAxisScaleRule();
        private string _fuyaoIndicator;
        public PerformanceTrendViewModel()
        {
            BarChartViewModel = new PrivotecSimpleBarChartViewModel();
            BarChartViewModelInit();
        }

        public override void Start()
        {
            // The returned task is not awaited, so Start returns before any data arrives.
            RequestPerformanceTrendAsync();
        }

        public override void Stop()
        {
        }

        public new Security Security
        {
            get => _security;
            set
            {
                // An equal or invalid security is ignored, so only a real change triggers a new
                // request.
                if (value.Equals(_security) || Security.IsNullOrBad(value)) { return; }
                _security = value;
                RequestPerformanceTrendAsync();
            }
        }

        private static DateTime GetLastThreeStartTime(DateTime date)
        {
            // Server year Y gives 1 January of Y-3, so the window still covers three full years
            // when year Y has no reports yet.
            return new DateTime(date.Year - 3, 1, 1);
        }

        private async Task RequestPerformanceTrendAsync()
        {
            // Does nothing until the visibility callback is set and returns true, an indicator has
            // been set and the security is valid.
            if (IsPluginVisible?.Invoke() == true && !string.IsNullOrEmpty(_fuyaoIndicator) && !Security.IsNullOrBad(Security))
            {
                // Snapshots the inputs so a response can be matched against them after the await.
                var currSecurity = Security;
                var currIndicator = _fuyaoIndicator;
                var timeRange = DataAccessor.ParameterFactory.Builders.CreateIntervalTimeRange()
                    .From(GetLastThreeStartTime(DataAccessor.ContextProvider.ServerTime))
                    .To(DataAccessor.ContextProvider.ServerTime)
                    .Build("QUARTER");
                var intervalIndex = DataAccessor.ParameterFactory.Builders.CreateIntervalIndex()
                    .AddIntervalSecurity(Security)
                    .AddIntervalIndexinfo(currIndicator)
                    .Build();
                var param = DataAccessor.ParameterFactory.FuyaoBuilders.CreateIntervalParameters(timeRange, new List<IntervalIndex> { intervalIndex });
                var data = await DataAccessor.QueryFuyaoIntervalDataAsync(param, headerParams: _sourceIdDic);
                // Drops the response if the call failed or the security or indicator changed
                // meanwhile; in that case the chart keeps its previous contents.
                if (data.InvokeCode == Privotec.Core.Interfaces.DataAccess.Business.ResultCode.Fail || currSecurity != Security || currIndicator != _fuyaoIndicator) { return; }
                var quarter = new List<PrivotecBarItem>();
                var medium = new List<PrivotecBarItem>();
                var third = new List<PrivotecBarItem>();
                var annual = new List<PrivotecBarItem>();
                if (data != null && data.Value?.ErrorCode == BussinessResponseCode.OK &&
                    data.Value?.Data?.Data != null)
                {
                    var timeStamps = data.Value.Data;
                    // Entries are matched by parsing their "market:code" string back into a
                    // security; only the first value series of the matching entry is used.
                    var dic = data.Value.Data.Data.Where(it =>
                            currSecurity == StringToSecurity(it.Code.ToString())).FirstOrDefault();
                    var values = dic?.Values?.FirstOrDefault()?.Values;
                    // Values and TimeRanges are paired by index, so the data is used only when
                    // both lists have the same non-zero length.
                    if (timeStamps.TimeRanges?.Count > 0 && values?.Count == timeStamps.TimeRanges?.Count)
                    {
                        var reportDate = new List<(DateTime, double)>();
                        for (var i = 0; i < values.Count; i++)
                        {
                            // Null values, NaN values and timestamps that do not parse as a long
                            // are skipped, so reportDate can be shorter than values.
                            if(values[i].HasValue)
                            {
                                if (!double.IsNaN(values[i].Value) && long.TryParse(timeStamps.TimeRanges[i], out var result))
                                {
                                    reportDate.Add((PrivotecHelper.UnixTimeStampToDateTime(result), values[i].Value));
                                }
                            }
                        }
                        var maxYear = DataAccessor.ContextProvider.ServerTime;
                        // If the latest report year equals the server year, the three years end at
                        // that year; otherwise, including when reportDate is empty and
                        // DefaultIfEmpty yields year 0, they end one year earlier. Server year Y
                        // with the newest report in Y-1 gives years Y-3, Y-2 and Y-1.
                        var us = reportDate.Select(date => date.Item1.Year).DefaultIfEmpty().Max() == maxYear.Year ? maxYear.Year : maxYear.Year - 1;
                        var years = new List<int>
                        {
                            us - 2,
                            us - 1,
                            us
                        };
                        var datas = reportDate.Where(data => years.Contains(data.Item1.Year)).ToList();
                        // The y bounds come only from points in the three chosen years, not from
                        // the whole fetched window.
                        var datasMax = datas.Select(item => item.Item2).MaxOrDefault(0);
                        var datasMin = datas.Select(item => item.Item2).MinOrDefault(0);
                        var xLabels = new List<string>();
                        foreach (var year in years)
                        {
                            // A point counts only when its date is exactly the month and day of a
                            // report; any other date in the year is ignored.
                            var quarterDatas = reportDate.Where(data => data.Item1.Year == year && data.Item1.Month == QUARTERLY_MONTH && data.Item1.Day == QUARTERLY_DAY);
                            var mediumDatas = reportDate.Where(data => data.Item1.Year == year && data.Item1.Month == MEDIUM_MONTH && data.Item1.Day == MEDIUM_DAY);
                            var thirdDatas = reportDate.Where(data => data.Item1.Year == year && data.Item1.Month == TRIQUARTERLY_MONTH && data.Item1.Day == TRIQUARTERLY_DAY);
                            var annualDatas = reportDate.Where(data => data.Item1.Year == year && data.Item1.Month == ANNUAL_MONTH && data.Item1.Day == ANNUAL_DAY);
                            // A year with none of the four reports gets neither a label nor bars,
                            // so the x labels and all four lists stay the same length and aligned
                            // by index.
                            if (thirdDatas.Any() || mediumDatas.Any() || quarterDatas.Any() || annualDatas.Any())
                            {
                            xLabels.Add(year.ToString());
                            // A missing report becomes NaN so its slot is kept; if several points
                            // share a date, the first one is used.
                            annual.Add(new PrivotecBarItem(!annualDatas.Any() ? double.NaN : annualDatas.First().Item2, -1)
                            {
                            BrushKey = BrushKeys.Blue5,
                            });
                            quarter.Add(new PrivotecBarItem(!quarterDatas.Any() ? double.NaN : quarterDatas.First().Item2, -1)
                            {
                            BrushKey = BrushKeys.Blue5,
                            });
                            medium.Add(new PrivotecBarItem(!mediumDatas.Any() ? double.NaN : mediumDatas.First().Item2, -1)
                            {
                            BrushKey = BrushKeys.Blue5,
                            });
                            third.Add(new PrivotecBarItem(!thirdDatas.Any() ? double.NaN : thirdDatas.First().Item2, -1)
                            {
                            BrushKey = BrushKeys.Blue5,
                            });
                            }
                        }
                        UpdateBarChart(quarter, medium, third, annual, xLabels, datasMax, datasMin);
                        return;
                    }
                }
                // Reached when the response had no usable data, which clears the chart with empty
                // series, labels and a zero range.
                UpdateBarChart(quarter, medium, third, annual, new List<string>(), 0, 0);
            }
        }

        internal static Security StringToSecurity(string code)
        {
            // Expects "market:code"; parts after the second are ignored, and a string without a
            // colon gives BadSecurity.
            var split = code.Split(':');
            if (split.Length >= 2)
            {
                return new Security(Market.Parse(split[0]), split[1]);
            }
            return Security.BadSecurity;
        }

        public IPrivotecBarChartViewModel BarChartViewModel { get; private set; }

        private void BarChartViewModelInit()
        {
            BarChartViewModel.YAxis.IsAxisVisible = true;
            BarChartViewModel.XAxis.StringFormat = string.Empty;
            // Y labels are blank while the axis is hidden; otherwise the shared scale rule formats
            // them.
            BarChartViewModel.YAxis.LabelFormatter = (args) => BarChartViewModel.YAxis.IsAxisVisible ? _yAxisScaleRule.FormatYScale(args) : string.Empty;
            BarChartViewModel.PlotModel.PlotMargins = new OxyThickness(double.NaN, 0, 0, 12);
            BarChartViewModel.PlotModel.IsLegendVisible = false;
            // Adds the series in SERIES order, which fixes the indexes UpdateBarChart relies on.
            foreach (var key in SERIES)
            {
                SeriesInit(key);
            }
            BarChartViewModel.ChartInfo.TrackerTitleFormatString = "{0}";
        }

        private void SeriesInit(string key)
        {
            var series = BarChartViewModel.SeriesCollection.AddPrivotecBarSeries(key, "y", "x");
            // Takes the title from the theme strings through the resource key for this series.
            series.SeriesTrackerTitle = Theme.Strings[GetQuarterKey(key)];
            series.SeriesTrackerLabelFormatter = (args) => _yAxisScaleRule.FormatColumnValue(args, "") ?? "";
            series.SeriesTrackerFontSize = 12;
            series.StrokeThickness = 1;
            series.StrokeColor = Theme.Brushes[BrushKeys.F1].ToOxyColor();
            series.FillColorKey = BrushKeys.Transparent;
            series.EllipseProvider = new PrivotecColorProvider { ColorDataDefault = BrushKeys.Blue5, IsDefaultColor = true };
            series.TextProvider = new PrivotecColorProvider { ColorDataRise = BrushKeys.C1, ColorDataFall = BrushKeys.C1, ColorDataZero = BrushKeys.C1 };
        }

        /// <summary>
        /// Maps a series key to its string resource key; an unknown key gives an empty string.
        /// </summary>
        private static string GetQuarterKey(string quarter)
        {
            switch (quarter)
            {
                case QUARTERLY_REPORT:
                    return "PerformanceTrend.Quarter";
                case MEDIUM_REPORT:
                    return "PerformanceTrend.Medium";
                case TRIQUARTERLY_REPORT:
                    return "PerformanceTrend.Third";
                case ANNUAL_REPORT:
                    return "PerformanceTrend.Annual";

                default:
                    return "";
            }
        }

        public void OnBarChartSizeChangeHandler()
        {
            // Recomputes the scale from the plot area height with the bounds kept from the last
            // data update.
            _yAxisScaleRule.CalcAxis(BarChartViewModel.PlotModel.PlotArea.Height);
            BarChartViewModel.UpdateYLabels(_yAxisScaleRule.MinAxixValue, _yAxisScaleRule.MaxAxixValue, _yAxisScaleRule.Interval);
            BarChartViewModel.InvalidatePlot(true);
        }

        /// <summary>
        /// The four lists and xLabels are expected to have equal length, one entry per year shown.
        /// </summary>
        private void UpdateBarChart(List<PrivotecBarItem> quarter, List<PrivotecBarItem> medium, List<PrivotecBarItem> third, List<PrivotecBarItem> annual, List<string> xLabels, double maxData, double minData)
        {
            // Indexes 0 to 3 follow the order in which SeriesInit added the series from SERIES.
            BarChartViewModel.UpdateSeries<OxyPlot.Series.BarSeries>(quarter, 0, "");
            BarChartViewModel.UpdateSeries<OxyPlot.Series.BarSeries>(medium, 1, "");
            BarChartViewModel.UpdateSeries<OxyPlot.Series.BarSeries>(third, 2, "");
            BarChartViewModel.UpdateSeries<OxyPlot.Series.BarSeries>(annual, 3, "");
            BarChartViewModel.UpdateXLabels(xLabels, 1);
            // Bounds must be set before CalcAxis, which derives the axis minimum, maximum and
            // interval from them and the plot height.
            _yAxisScaleRule.LowerBound = minData;
            _yAxisScaleRule.UpperBound = maxData;
            _yAxisScaleRule.CalcAxis(BarChartViewModel.PlotModel.Height);
            BarChartViewModel.UpdateYLabels(_yAxisScaleRule.MinAxixValue, _yAxisScaleRule.MaxAxixValue, _yAxisScaleRule.Interval);
            BarChartViewModel.InvalidatePlot(true);
        }

        public Func<bool> IsPluginVisible { get; set; }

        public void OnLanguageChangeHandler()
        {
            // Re-reads each series title from the theme strings; keys not found as
            // PrivotecBarSeries are skipped.
            foreach (var key in SERIES)
            {
                if (BarChartViewModel.SeriesCollection[key] is PrivotecBarSeries series)
                {
                    series.SeriesTrackerTitle = Theme.Strings[GetQuarterKey(key)];
                }
            }
            // Passes false because only tracker titles changed, not the series data.
            BarChartViewModel?.InvalidatePlot(false);
        }

        public string FuyaoIndicator
        {
            set
            {
                // Null, empty or unchanged values are ignored; any other value triggers a new
                // request.
                if (_fuyaoIndicator != value && !string.IsNullOrEmpty(value))
                {
                    _fuyaoIndicator = value;
                    RequestPerformanceTrendAsync();
                }
            }
        }
    }
}
