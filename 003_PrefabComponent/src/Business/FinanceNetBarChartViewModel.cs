/*
 * Fetches a daily net-amount series and a set of windowed summary values for the selected Security
 * through DataAccessor, then shows them as a bar chart and a row of summary cards. Start runs the
 * interval request first and the specific request second, and only when Security is not null or
 * bad. The interval result goes to UpdatePlotViewModel and the specific result goes to
 * UpdateCardViewModel. The constructor's Init configures the axes and tracker formatting once, and
 * LanguageChanged refreshes the tracker texts. SecurityCode is the key used to pick this
 * security's rows out of both responses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using Privotec.Core;
using Privotec.UI;
using Privotec.Util;
using Privotec.Core.DataModel;
using Privotec.Core.Interfaces;
using System.Collections.ObjectModel;
using Privotec.Core.Interfaces.Interface.Factory;
using Privotec.Core.Interfaces.DataAccess.Business;
using PrefabComponent.Base;
using PrefabComponent.Util.Tools.Helpers;
using PrefabComponent.Prefab.Component;
using PrefabComponent.ViewModel;
using PrefabComponent.UI;
using PrefabComponent.Interface;
using OxyPlot.Series;

namespace PrefabComponent.Business
{
    public class FinanceNetBarChartViewModel : BaseViewModel
    {
        private static readonly string RZRQ_TIMETYPE = "TRADE_DAILY";
        /// <summary>
        /// Each entry becomes one SpecificIndexes request in RequestRZRQHistorySpecificDataAsync,
        /// and the five window sizes are listed in the same order as the five labels in
        /// RZRQ_SUMMARY.
        /// </summary>
        private static List<Dictionary<string, object>> SpecificAttributes { get; } = new List<Dictionary<string, object>>
        {
            new Dictionary<string, object>{ { "win_size", 3 } },
            new Dictionary<string, object>{ { "win_size", 5 } },
            new Dictionary<string, object>{ { "win_size", 10 } },
            new Dictionary<string, object>{ { "win_size", 20 } },
            new Dictionary<string, object>{ { "win_size", 60 } },
        };
        public string RZRQ_INDEXID { get; set; } = "rzrq_financing_buy_amount_net";
        /// <summary>
        /// The number of labels fixes how many cards UpdateCardViewModel builds, whatever the
        /// response contains.
        /// </summary>
        private static readonly List<string> RZRQ_SUMMARY = new List<string>()
        {
            "3日", "5日", "10日", "20日", "60日"
        };
        /// <summary>
        /// Passed as the extra header argument to both the interval and the specific query.
        /// </summary>
        private IDictionary<String, string> RZRQSourceId { get; } = new Dictionary<string, string>() { { "Source-Id", "privotec-rzrq_volume" } };
        private string _trackerTitle = Theme.Strings["FinanceNetBuy.Amount"];
        /// <summary>
        /// The stored value is translated again on every read, so LanguageChanged can pick up the
        /// new language from the same stored text. The setter pushes the translated text to the
        /// series only when the value actually changes.
        /// </summary>
        public string TrackerTitle
        {
            get
            {
                return Theme.Languages.GetCurrentLanguageText(_trackerTitle);
            }
            set
            {
                if (_trackerTitle != value)
                {
                    BarChartViewModel.DefaultSeries.SeriesTrackerTitle = Theme.Languages.GetCurrentLanguageText(value);
                    _trackerTitle = value;
                }
            }
        }

        private PrivotecColorProvider ColorProvider { get; } = new PrivotecColorProvider();
        private IBuildersFactory Builders => DataAccessor.ParameterFactory.Builders;

        private Security _security = Security.BadSecurity;

        /// <summary>
        /// Equal values are ignored. Assigning a new security does not reload data by itself; Start
        /// has to be called for that.
        /// </summary>
        public Security Security
        {
            get => _security; set
            {
                if (_security != null && _security.Equals(value)) return;
                _security = value; ;
            }
        }

        private DateTime _dateTime = DateTime.Now;
        public DateTime DateTime
        {
            get => _dateTime; set
            {
                _dateTime = value;
            }
        }

        /// <summary>
        /// Because this is async void, callers get control back before either request finishes. The
        /// awaits keep the chart request ahead of the card request.
        /// </summary>
        public override async void Start()
        {
            if (!Security.IsNullOrBad(Security))
            {
                await RequestRZRQHistoryIntervalDataAsync();
                await RequestRZRQHistorySpecificDataAsync();
            }
        }

        public override void Stop()
        { }

        public string SecurityCode
        {
            get
            {

                // The empty string matches no response row, so both requests then produce empty
                // results.
                if (Security.IsNullOrBad(_security)) return string.Empty;
                // Builds a "market:code" key that is compared with the Code of each response row.
                return $"{Security.Market.OldIdOrNewMarket}:{Security.Code}";
            }
        }

        public ObservableCollection<OneColumnCardViewModel> CardHeadViewModels { get; set; } = new ObservableCollection<OneColumnCardViewModel>();
        public PrivotecSimpleBarChartViewModel BarChartViewModel { get; set; } = new PrivotecSimpleBarChartViewModel();

        public FinanceNetBarChartViewModel()
        {
            Init();
        }

        private void Init()
        {
            CardHeadViewModels.Clear();
            // The tick value is cast to an index into ActualLabels, and that label is parsed back
            // into a date. For example, tick 3 whose label parses as a date is shown as "MM/dd". A
            // tick that is out of range or cannot be parsed gets no label.
            BarChartViewModel.XAxis.LabelFormatter = (args) =>
            {
                var axis = BarChartViewModel.XAxis;
                if (axis != null)
                {
                    var index = (int)args;
                    if (index >= 0 && index < axis.ActualLabels.Count && DateTime.TryParse(axis.ActualLabels[index], out var t))
                    {
                        return t.ToString("MM/dd");
                    }
                }
                return string.Empty;
            };
            // The Y axis stays visible, but its tick text is always empty.
            BarChartViewModel.YAxis.LabelFormatter = (args) =>
            {
                return string.Empty;
            };
            BarChartViewModel.PlotModel.PlotMargins = new OxyThickness(0, 0, 0, 8);
            BarChartViewModel.XAxis.AxisDistance = -4;
            BarChartViewModel.YAxis.IsAxisVisible = true;
            BarChartViewModel.DefaultSeries.EllipseProvider = new PrivotecColorProvider();
            BarChartViewModel.DefaultSeries.TextProvider = new PrivotecColorProvider() { IsDefaultColor = true, ColorDataDefault = BrushKeys.C1 };

            // NaN or infinite values show "--". Any other value is passed to FormatOutput, which
            // supplies a number format and a unit suffix.
            BarChartViewModel.DefaultSeries.SeriesTrackerLabelFormatter = new System.Func<double, string>(args =>
            {
                if (double.IsNaN(args) || double.IsInfinity(args)) return "--";
                var format = string.Empty;
                var result = args.FormatOutput(out format, out var unit);
                return $"{result.ToString(format)}{unit}";
            });
            // The tracker fills "{0}" with the hovered time.
            BarChartViewModel.ChartInfo.TrackerTitleFormatString = Theme.Strings["FinanceNetBuy.Time"] + "{0}";
            BarChartViewModel.DefaultSeries.SeriesTrackerTitle = TrackerTitle;
        }

        /// <summary>
        /// Always rebuilds exactly one card per RZRQ_SUMMARY label. A position beyond the end of
        /// summary, or a null value, shows "--" with an empty format. Otherwise the card gets the
        /// formatted number and the format "{0}" plus the unit.
        /// </summary>
        private void UpdateCardViewModel(List<double?> summary)
        {
            CardHeadViewModels.Clear();
            for (var index = 0; index < RZRQ_SUMMARY.Count; index++)
            {
                var viewModel = new OneColumnCardViewModel();
                if (index >= summary.Count)
                {
                    viewModel.SetCardInfo("", RZRQ_SUMMARY[index], "--", BrushKeys.F2, TextBlockOutputScheme.HighlightedText, TextBlockOutputScheme.FloatDataText, false, "");
                }
                else
                {
                    var value = "--";
                    var format = "";
                    if (summary[index].HasValue)
                    {
                        var result = summary[index].Value.FormatOutput(out var tempformat, out var unit);
                        value = result.ToString(tempformat);
                        format = "{0}" + unit;
                    }
                    viewModel.SetCardInfo("", RZRQ_SUMMARY[index], value, BrushKeys.F2, TextBlockOutputScheme.HighlightedText, TextBlockOutputScheme.FloatDataText, false, format);
                }
                CardHeadViewModels.Add(viewModel);
            }
        }

        /// <summary>
        /// The bars, the X labels and the Y range are all taken from the same list, so the labels
        /// stay aligned with the bars. The second argument to UpdateXLabels is the last index,
        /// which is -1 for an empty list.
        /// </summary>
        private void UpdatePlotViewModel(List<KeyValuePair<DateTime, BarItem>> netBuyDetail)
        {
            BarChartViewModel.UpdateSeries<BarSeries>(netBuyDetail.Select(it => it.Value as ISeriesData));
            var times = netBuyDetail.Select(it => it.Key).ToList();
            BarChartViewModel.UpdateXLabels(times, times.Count - 1);

            // The Y range is symmetric around zero with a 5% margin. For example, a largest
            // magnitude of 200 gives a range from -210 to 210 with a step of 105. An empty list
            // gives 0 for the range and the step.
            var yMax = netBuyDetail.Select(it => Math.Abs(it.Value.Value)).MaxOrDefault(0);
            BarChartViewModel.UpdateYLabels(-yMax * 1.05, yMax * 1.05, yMax * 1.05 / 2);

            BarChartViewModel.InvalidatePlot(true);
        }

        /// <summary>
        /// Requests TRADE_DAILY points in a window that ends at DateTime and is offset by -60. Any
        /// failure or mismatch still reaches UpdatePlotViewModel with an empty list, which clears
        /// the chart.
        /// </summary>
        public async Task RequestRZRQHistoryIntervalDataAsync()
        {
            if (DataAccessor == null) return;
            var intervalTimeRangeBuilder = Builders.CreateIntervalTimeRange();
            var newbuilder = Builders.CreateIntervalIndex().AddIntervalSecurity(Security)
                .AddIntervalIndexinfo(RZRQ_INDEXID, null)
                .Build();
            var param = DataAccessor.ParameterFactory.FuyaoBuilders.CreateIntervalParameters(
                intervalTimeRangeBuilder.To(DateTime).FromOffSet(-60).Build(RZRQ_TIMETYPE),
                new List<IntervalIndex> { newbuilder });
            var response = await DataAccessor.QueryFuyaoIntervalDataAsync(param, null, RZRQSourceId);
            var list = new List<KeyValuePair<DateTime, BarItem>>();
            if (response != null && response.Value != null && response.Value.ErrorCode == BussinessResponseCode.RESPONSE_OK)
            {
                var responseData = response.Value.Data;
                if (responseData != null && responseData.Data != null)
                {
                    var securityCode = SecurityCode;
                    var code = responseData.Data?.Where(it => string.Equals(securityCode, it.Code)).FirstOrDefault();
                    var dataValue = code?.Values?.FirstOrDefault()?.Values;
                    if (dataValue != null && responseData.TimeRanges != null)
                    {
                        //# 使用最小值来做, 防止ValueData 和 TimeRanges 不匹配.
                        var minLength = Math.Min(dataValue.Count, responseData.TimeRanges.Count);
                        // Keeps at most the last 60 aligned points. For example, a minLength of 75
                        // reads indices 15 through 74.
                        for (var index = Math.Max(minLength - 60, 0); index < minLength; ++index)
                        {
                            // Null or NaN values and timestamps that cannot be parsed are skipped,
                            // so the chart can have fewer than 60 bars.
                            if (dataValue[index] != null && !double.IsNaN(dataValue[index].Value) && long.TryParse(responseData.TimeRanges[index], out var timstamp))
                            {
                                var item = dataValue[index].Value;
                                var time = PrivotecHelper.UnixTimeStampToDateTime(timstamp);
                                // Drops seconds and smaller units so that each bar's key is at
                                // minute precision.
                                time = new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, 0);
                                // The bar's colour comes from ColorProvider, based on the bar's
                                // own value.
                                var barItem = new PrivotecBarItem(item) { BrushKey = ColorProvider.ToBrushKey(item) };
                                list.Add(new KeyValuePair<DateTime, BarItem>(time, barItem));
                            }
                        }
                    }
                }
            }
            UpdatePlotViewModel(list);
        }

        /// <summary>
        /// Sends one SpecificIndexes request per window size for this security. The values in this
        /// security's row are then read in order into a list that UpdateCardViewModel maps onto the
        /// card labels by position.
        /// </summary>
        public async Task RequestRZRQHistorySpecificDataAsync()
        {
            if (DataAccessor == null) return;
            var builders = DataAccessor.ParameterFactory.Builders;
            var indexSelector = builders.CreateSpecificCodeSelectors().IncludeCodes(new List<Security>() { Security }).Build();

            var indexs = new List<SpecificIndexes>();
            for (var index = 0; index < SpecificAttributes.Count; ++index)
            {
                indexs.Add(builders.CreateSpecificIndexes().Attributes(SpecificAttributes[index]).Build(RZRQ_INDEXID));
            }
            var param = DataAccessor.ParameterFactory.FuyaoBuilders.CreateSpecificParameters(indexSelector, indexs);
            var response = await DataAccessor.QueryFuyaoSpecificDataAsync(param, null, RZRQSourceId);

            var list = new List<double?>();
            if (response.Value != null && response.Value.ErrorCode == BussinessResponseCode.RESPONSE_OK && (response.Value.Data?.Data?.Where(it => String.Equals(SecurityCode, it.Code)).FirstOrDefault()?.Data) is { } values)
            {
                foreach (var item in values)
                {
                    // Values that cannot be parsed, or are NaN, are added as null rather than
                    // skipped, so later values keep their positions and the matching card shows
                    // "--".
                    if (double.TryParse(item.Value, out var val) && !double.IsNaN(val))
                    {
                        list.Add(val);
                    }
                    else
                    {
                        list.Add(null);
                    }
                }
            }
            UpdateCardViewModel(list);
        }

        /// <summary>
        /// Both tracker texts are rebuilt from the current language. TrackerTitle re-translates its
        /// stored text when it is read.
        /// </summary>
        public override void LanguageChanged(object sender, EventArgs e)
        {
            //# xTracker 的标题的文本
            BarChartViewModel.ChartInfo.TrackerTitleFormatString = Theme.Strings["FinanceNetBuy.Time"] + "{0}";

            //# Series 上的Tracker 的标题的文本
            BarChartViewModel.DefaultSeries.SeriesTrackerTitle = TrackerTitle;
        }
    }
}
