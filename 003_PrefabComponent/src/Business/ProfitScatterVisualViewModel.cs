/*
 * Shows a scatter chart comparing actual and forecast profit figures for one security, measured
 * either as EPS or as revenue. Assigning a valid Security, or changing ProfitTypeIndex, calls
 * Start, which queries the finance data asynchronously. If that query is still the newest one when
 * it returns, it passes the rows to UpdatePlotViewModel. That method parses the rows into points
 * indexed by row, scales them by a unit chosen from the largest value, and sets colors, axis
 * labels, the last-value annotation, the legend text and the Y range. Init runs once from the
 * constructor, creates the actual series before the predicted one, and installs the legend-toggle
 * handler and the hover tracker formatter.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using Privotec.Context;
using Privotec.Core;
using Privotec.Core.Interfaces.DataAccess.Business;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Series;
using OxyPlot.Wpf;
using PrefabComponent.Base;
using PrefabComponent.Prefab.Component;

namespace PrefabComponent.Business
{
    /// <summary>
    /// 盈利预测
    /// </summary>
    public class ProfitScatterVisualViewModel : BaseViewModel
    {
        /// <summary>
        /// These tags name the two series when AddScatterSeries creates them, look them up in
        /// SeriesCollection, and are compared with each series' Tag in the legend and tracker
        /// handlers.
        /// </summary>
        private static readonly string ActualSeries = "ActualSeries";
        private static readonly string PredictedSeries = "PredictedSeries";
        private Security _security = Security.BadSecurity;
        private bool _isChartAvailable;
        private int _profitTypeIndex;
        /// <summary>
        /// Each request increments this counter and keeps its own copy. A response is drawn only if
        /// its copy still matches, so a slow earlier request cannot overwrite the chart built by a
        /// newer one.
        /// </summary>
        private int _requestVersion;

        /// <summary>
        /// 证券对象
        /// </summary>
        public Security Security
        {
            get => _security;
            set
            {
                // Null or bad securities are ignored, which keeps the previous chart. Any valid
                // assignment reloads, even when it is the same security as before.
                if (Security.IsNullOrBad(value))
                {
                    return;
                }

                _security = value;
                Start();
            }
        }

        /// <summary>
        /// ViewModel
        /// </summary>
        public PrivotecScatterChartViewModel ChartViewModel { get; set; } = new PrivotecScatterChartViewModel();

        /// <summary>
        /// 图表数据是否有效
        /// </summary>
        public bool IsChartAvailable
        {
            get => _isChartAvailable;
            set
            {
                if (_isChartAvailable != value)
                {
                    _isChartAvailable = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsChartAvailable)));
                }
            }
        }

        /// <summary>
        /// These are resource keys for the measure choices. RequestDataAndRefresh maps index 0 to
        /// "eps" and any other index to "revenue", so this order must match that mapping.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> ProfitTypes { get; set; } =
            new System.Collections.ObjectModel.ObservableCollection<string>()
            {
                "aipc_earnings_eps", "aipc_earnings_revenue"
            };

        /// <summary>
        /// 盈利类型
        /// </summary>
        public int ProfitTypeIndex
        {
            get => _profitTypeIndex;
            set
            {
                // Only a real change reloads. Setting the current index again does nothing.
                if (_profitTypeIndex != value)
                {
                    _profitTypeIndex = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(ProfitTypeIndex)));
                    Start();
                }
            }
        }

        /// <summary>
        /// 最新值
        /// </summary>
        private TextAnnotation LastValueAnnotation { get; set; }

        /// <summary>
        /// 分析师人数
        /// </summary>
        private long? AnalystNum { get; set; }

        /// <summary>
        /// 图表边距
        /// </summary>
        public Thickness ChartMargin { get; set; } = new Thickness(8);

        /// <summary>
        /// Y轴规则
        /// </summary>
        private YAxisScaleRule YScaleRule { get; } = new YAxisScaleRule();

        /// <summary>
        /// Init must run before any update, because UpdatePlotViewModel and the handlers assume
        /// that both series and LastValueAnnotation already exist.
        /// </summary>
        public ProfitScatterVisualViewModel()
        {
            Init();
        }

        private void Init()
        {
            // 修改绘图内边距
            ChartViewModel.PlotModel.PlotMargins = new OxyThickness(double.NaN, double.NaN, double.NaN, double.NaN);
            // The NaN margins set just above let OxyPlot size each side of the plot automatically.
            ChartViewModel.PlotModel.PlotAreaBorderThickness = new OxyThickness(0);

            // 修改虚线样式
            ChartViewModel.PlotModel.TrackerStyleModel.HorizontalLineVisibility = Visibility.Collapsed;
            ChartViewModel.PlotModel.TrackerStyleModel.LineDashArray = DoubleCollection.Parse("6,6");

            // 修改坐标轴样式
            ChartViewModel.XAxis.AxislineThickness = 2;
            ChartViewModel.XAxis.AxislineColor = Privotec.UI.Theme.Brushes[Privotec.UI.BrushKeys.L2].ToOxyColor();
            // A step of 1 puts a tick on every integer X, and each integer X is one data row in
            // UpdatePlotViewModel.
            ChartViewModel.XAxis.MajorStep = 1;
            ChartViewModel.YAxis.Position = AxisPosition.Right;

            //设置图例
            ScatterSeries actualSeries = ChartViewModel.SeriesCollection.AddScatterSeries(ActualSeries, "x", "y");
            // The series titles come from theme strings, and LanguageChanged sets them again when
            // the language changes.
            actualSeries.Title = Privotec.UI.Theme.Strings!["aipc_earnings_actual"];
            actualSeries.MarkerStrokeThickness = 0;
            actualSeries.MarkerFill = Privotec.UI.Theme.Brushes[Privotec.UI.BrushKeys.Green5].ToOxyColor();
            actualSeries.MarkerSize = 5.4;

            ScatterSeries predictedSeries = ChartViewModel.SeriesCollection.AddScatterSeries(PredictedSeries, "x", "y");
            predictedSeries.Title = Privotec.UI.Theme.Strings!["aipc_earnings_estimate"];
            predictedSeries.MarkerSize = 5.4;

            // The annotation starts empty at the origin and is drawn 2 px right and 18 px down
            // from its data point. UpdatePlotViewModel later moves it onto the last forecast
            // point.
            LastValueAnnotation = ChartViewModel.PlotModel.AddText("", default(DataPoint), new ScreenVector(2, 18));

            // Toggling only the predicted series matters here. When that series is shown and has
            // points, the annotation shows its last Y value, and otherwise the annotation is
            // cleared. InvalidatePlot(false) redraws without reprocessing the data.
            ChartViewModel.Legend.OnLegendVisibleChange += (s, e) =>
            {
                if (s.Tag?.ToString() == PredictedSeries)
                {
                    if (s.IsVisible && (s as ScatterSeries)!.Points.Count > 0)
                    {
                        LastValueAnnotation.Text = ChartViewModel.YAxis.FormatValue((s as ScatterSeries)!.Points.Last().Y);
                    }
                    else
                    {
                        LastValueAnnotation.Text = string.Empty;
                    }
                    ChartViewModel.PlotModel.InvalidatePlot(false);
                }
            };

            // Two decimals apply wherever YAxis.FormatValue is used, which includes the annotation
            // and the tracker values. For example, 1.5 is shown as "1.50".
            ChartViewModel.YAxis.StringFormat = "F2";

            // The formatter returns null for any other plot model. Otherwise it builds an X-label
            // header row, one row per visible scatter series, and an optional surprise row at the
            // end.
            ChartViewModel.PlotModel.TrackerSourceFormatter = (args) =>
            {
                if (args?.PlotModel is not PrivotecPlotModel plotModel)
                {
                    return null;
                }
                
                ObservableCollection<TrackerDataSource> dataCollection = new();
                ScatterSeries? actualSeriesTmp = null;

                for (int i = 0; i < plotModel.Series.Count; i++)
                {
                    // Hidden series are skipped, so the tracker lists only the series that are
                    // drawn.
                    if (plotModel.Series[i] is not ScatterSeries scatterSeries || !scatterSeries.IsVisible)
                    {
                        continue;
                    }

                    Brush seriesColor = scatterSeries.MarkerFill.ToBrush();
                    string tag = scatterSeries.Tag?.ToString()!;
                    
                    // For the actual series, the tracker marker is colored by the surprise value
                    // stored in Tag on the point at args.Index. Negative values give red and zero
                    // or more gives green. Without a double Tag, the series MarkerFill is kept.
                    if (tag == ActualSeries)
                    {
                        actualSeriesTmp = scatterSeries;
                        
                        // The bounds are checked before args.Index is cast to an int index.
                        if (actualSeriesTmp.ActualPoints.Count > args.Index && args.Index >= 0)
                        {
                            object dataSource = actualSeriesTmp.ActualPoints[(int)args.Index]?.Tag;
                            
                            if (dataSource is double tmp)
                            {
                                if (tmp < 0)
                                {
                                    seriesColor = Privotec.UI.Theme.Brushes![Privotec.UI.BrushKeys.Red5];
                                }
                                else
                                {
                                    seriesColor = Privotec.UI.Theme.Brushes![Privotec.UI.BrushKeys.Green5];
                                }
                            }
                        }
                    }

                    var position = scatterSeries.GetNearestPoint(args.Position, false);
                    TrackerDataSource seriesDataSource = new();
                    seriesDataSource.ForegroundColor = scatterSeries.TextColor.ToBrush();
                    seriesDataSource.Element = new Ellipse()
                    {
                        Width = 7,
                        Height = 7,
                        Stroke = scatterSeries.MarkerStroke.ToBrush(),
                        StrokeThickness = scatterSeries.MarkerStrokeThickness,
                        Fill = seriesColor,
                        VerticalAlignment = VerticalAlignment.Center
                    };

                    seriesDataSource.Key = new TrackerDataItem()
                        {Text = scatterSeries.Title + "  ", ForegroundKey = Privotec.UI.BrushKeys.C1};

                    // A value is shown only when the nearest point lies within 1 screen pixel
                    // horizontally of the cursor. For example, a cursor at 100.4 with the point at
                    // 100.0 shows the Y value, while a point at 101.5 shows "--".
                    if (position != null && Math.Abs(args.Position.X - position.Position.X) < 1)
                    {
                        seriesDataSource.Value = new TrackerDataItem()
                            {Text = args.YAxis.FormatValue(position.DataPoint.Y), ForegroundKey = Privotec.UI.BrushKeys.C1};
                    }
                    else
                    {
                        seriesDataSource.Value = new TrackerDataItem() {Text = "--", ForegroundKey = Privotec.UI.BrushKeys.C1};
                    }

                    dataCollection.Add(seriesDataSource);
                }

                // The header and surprise rows are added only when at least one series row exists.
                // If every series is hidden, an empty collection is returned.
                if (dataCollection.Count > 0)
                {
                    if (args.XAxis != null)
                    {
                        string? x = args.XAxis.FormatValue(args.DataPoint.X);
                        dataCollection.Insert(
                            0,
                            new TrackerDataSource()
                            {
                                Key = new TrackerDataItem() {Text = x, ForegroundKey = Privotec.UI.BrushKeys.C1}
                            }
                        );
                    }

                    // The surprise Tag is a fraction that is multiplied by 100 for display. For
                    // example, 0.0523 is formatted as "  5.23" into the first string in green, and
                    // -0.1 becomes "  -10.00" in the second string in red.
                    if (actualSeriesTmp != null)
                    {
                        if (actualSeriesTmp.ActualPoints.Count > args.Index && args.Index >= 0)
                        {
                            object dataSource = actualSeriesTmp.ActualPoints[(int)args.Index]?.Tag;
                            if (dataSource is double percentage)
                            {
                                bool isPositive = percentage >= 0;
                                string prefix = isPositive ? "aipc_earnings_surprise1" : "aipc_earnings_surprise2";
                                string? content = string.Format(Privotec.UI.Theme.Strings![prefix],
                                    "  " + (percentage * 100).ToString("F2"));
                                dataCollection.Add(
                                    new TrackerDataSource()
                                    {
                                        Key = new TrackerDataItem()
                                        {
                                            Text = content, ForegroundKey = isPositive ? Privotec.UI.BrushKeys.Green5 : Privotec.UI.BrushKeys.Red5
                                        }
                                    }
                                );
                            }
                        }
                    }
                }

                return dataCollection;
            };
        }

        /// <summary>
        /// Each row's index becomes its X value. Values that fail to parse are skipped, so a row
        /// may produce only an actual point, only a forecast point, or neither.
        /// </summary>
        private void UpdatePlotViewModel(List<ProfitForecastData> profits)
        {
            List<ScatterPoint> points = new();
            List<ScatterPoint> dashedPoints = new();
            List<DataPoint> actualScatterPoints = new();
            List<DataPoint> estimatedScatterPoints = new();
            string unit = string.Empty;
            // If nothing parses, these stay at their sentinel values, and they are used only when
            // rows exist.
            double max = double.MinValue;
            double min = double.MaxValue;
            AnalystNum = null;
            // Values are parsed with the zh-CN culture and NumberStyles.Any, which also accepts
            // separators, currency symbols and exponents.
            CultureInfo culture = new CultureInfo("zh-CN");

            for (var i = 0; i < profits.Count; i++)
            {
                if (double.TryParse(profits[i].ActualIndexValue, NumberStyles.Any, culture, out double actualValue))
                {
                    actualScatterPoints.Add(new DataPoint(i, actualValue));
                    max = Math.Max(actualValue, max);
                    min = Math.Min(actualValue, min);
                }

                if (double.TryParse(profits[i].ForecastIndexValue, NumberStyles.Any, culture, out double estimatedValue))
                {
                    max = Math.Max(estimatedValue, max);
                    min = Math.Min(estimatedValue, min);
                    estimatedScatterPoints.Add(new DataPoint(i, estimatedValue));
                }

                // The last row with a non-null count wins.
                if (profits[i].AnalystNum != null)
                {
                    AnalystNum = profits[i].AnalystNum;
                }
            }

            // The factor defaults to 1 when no converter is available. Otherwise the unit is
            // chosen from the largest raw value. For example, with Factor 10000, a value of 25000
            // is plotted as 2.5.
            NumberUnit unitInfo = new NumberUnit { Factor = 1, Culture = culture };
            INumberConverter? converter = PrivotecContext?.GetInterface<INumberConverter>();
            if (converter != null)
            {
                unitInfo = converter.GetSuitedUnit(max);
            }

            if (profits.Count > 0)
            {
                unit = unitInfo.DisplayName;
                
                for (var i = 0; i < estimatedScatterPoints.Count; i++)
                {
                    // The points are created with size 8 and a NaN value.
                    dashedPoints.Add(new ScatterPoint(estimatedScatterPoints[i].X,
                        estimatedScatterPoints[i].Y / unitInfo.Factor, 8, double.NaN));
                }

                bool isPositive = false;
                for (var i = 0; i < actualScatterPoints.Count; i++)
                {
                    PrivotecScatterPoint point = new(actualScatterPoints[i].X,
                        actualScatterPoints[i].Y / unitInfo.Factor, 8, double.NaN);
                    // Actual and forecast points are paired by list position, not by X. Actual
                    // points beyond the forecast count get the neutral T2 color.
                    if (i < estimatedScatterPoints.Count)
                    {
                        // The raw values are compared. For example, an actual 1.20 against a
                        // forecast 1.10 is green, and an actual 1.00 against 1.10 is Red6.
                        point.FillColor = actualScatterPoints[i].Y >= estimatedScatterPoints[i].Y
                            ? Privotec.UI.Theme.Brushes![Privotec.UI.BrushKeys.Green5].ToOxyColor()
                            : Privotec.UI.Theme.Brushes![Privotec.UI.BrushKeys.Red6].ToOxyColor();
                        
                        // The surprise is read from the row at this point's X and stored in Tag
                        // for the tracker. isPositive becomes true if any paired row's surprise is
                        // zero or more.
                        if (double.TryParse(profits[(int)actualScatterPoints[i].X].SurprisePercentage, NumberStyles.Any, culture,
                                out double tmp))
                        {
                            if (tmp >= 0)
                            {
                                isPositive = true;
                            }
                            
                            point.Tag = tmp;
                        }
                    }
                    else
                    {
                        point.FillColor = Privotec.UI.Theme.Brushes[Privotec.UI.BrushKeys.T2].ToOxyColor();
                    }

                    points.Add(point);
                }

                // The series-level fill, which the tracker uses when a point has no Tag, is T2
                // with no forecasts, green if any surprise is non-negative, and red otherwise.
                if (estimatedScatterPoints.Count == 0)
                {
                    (ChartViewModel.SeriesCollection[ActualSeries] as ScatterSeries)!.MarkerFill =
                        Privotec.UI.Theme.Brushes[Privotec.UI.BrushKeys.T2].ToOxyColor();
                }
                else if (isPositive)
                {
                    (ChartViewModel.SeriesCollection[ActualSeries] as ScatterSeries)!.MarkerFill =
                        Privotec.UI.Theme.Brushes[Privotec.UI.BrushKeys.Green5].ToOxyColor();
                }
                else
                {
                    (ChartViewModel.SeriesCollection[ActualSeries] as ScatterSeries)!.MarkerFill =
                        Privotec.UI.Theme.Brushes[Privotec.UI.BrushKeys.Red5].ToOxyColor();
                }

                // The bounds are divided so they are on the same scale as the plotted points.
                max /= unitInfo.Factor;
                min /= unitInfo.Factor;
            }

            (ChartViewModel.YAxis as PrivotecLinearAxis)!.AxisUnit = unit;
            // Index 0 receives the actual points and 1 the forecast points, matching the order in
            // which Init added the series. When there are no rows, the empty lists clear both
            // series.
            ChartViewModel.UpdateSeries<ScatterSeries>(points, 0, "");
            ChartViewModel.UpdateSeries<ScatterSeries>(dashedPoints, 1, "");

            if (profits.Count > 0)
            {
                IsChartAvailable = true;
                // The formatter captures this profits list. Each label is the Report text, an
                // apostrophe, then the year modulo 100 padded to two digits, so a year ending in 7
                // yields "'07". An out-of-range index or a Year that is not an integer gives an
                // empty label.
                ChartViewModel.XAxis.LabelFormatter = args =>
                {
                    if (args >= 0 && args < profits.Count && long.TryParse(profits[(int)args].Year, NumberStyles.Any,
                            culture, out long year))
                    {
                        return profits[(int)args].Report + "'" + (year % 100).ToString("D2");
                    }

                    return string.Empty;
                };

                // The annotation sits on the last forecast point and shows that point's scaled Y.
                if (dashedPoints.Count > 0 && ChartViewModel.SeriesCollection[ActualSeries].IsVisible)
                {
                    LastValueAnnotation.TextPosition =
                        new DataPoint(dashedPoints.Last().X, dashedPoints.Last().Y);
                    LastValueAnnotation.Text = ChartViewModel.YAxis.FormatValue(dashedPoints.Last().Y) ?? "";
                }
                else
                {
                    LastValueAnnotation.Text = string.Empty;
                }

                if (AnalystNum != null)
                {
                    ChartViewModel.Legend.Text = string.Format(Privotec.UI.Theme.Strings!["aipc_earnings_analysts"], AnalystNum);
                }
                else
                {
                    ChartViewModel.Legend.Text = string.Empty;
                }

                // The Y range is derived from the scaled minimum and maximum and from the current
                // plot height.
                YScaleRule.LowerBound = min;
                YScaleRule.UpperBound = max;
                YScaleRule.CalcAxis(ChartViewModel.PlotModel.Height);
                ChartViewModel.UpdateYLabels(YScaleRule.MinAxixValue, YScaleRule.MaxAxixValue, YScaleRule.Interval);
            }
            else
            {
                // With no rows, the labels and annotation are blanked and IsChartAvailable turns
                // false.
                ChartViewModel.XAxis.LabelFormatter = args => string.Empty;
                LastValueAnnotation.Text = string.Empty;

                IsChartAvailable = false;
            }

            // InvalidatePlot(true) reprocesses the new series data before redrawing.
            ChartViewModel.InvalidatePlot(true);
        }

        /// <summary>
        /// This is async void, so calls are not awaited. Overlapping requests can finish in any
        /// order, and only the most recently started one draws the chart.
        /// </summary>
        public override async void Start()
        {
            await RequestDataAndRefresh();
        }

        public override void Stop()
        {
        }

        private async Task RequestDataAndRefresh()
        {
            List<ProfitForecastData> profits = new List<ProfitForecastData>();
            // The version is captured before any await so the stale-response check after the query
            // can compare it.
            int version = ++_requestVersion;

            try
            {
                // The request uses whatever Security and ProfitTypeIndex hold at this moment.
                ProfitForecastParameters parameters = new ProfitForecastParameters()
                {
                    Code = Security.Code.ToString()!,
                    Market = Security.Market.OldIdOrNewMarket.ToString()!,
                    Index = ProfitTypeIndex == 0 ? "eps" : "revenue",
                };

                IProfitForecastResponse? profitResponse =
                    (await DataAccessor!.QueryFinanceDataAsync<IProfitForecastResponse>(parameters))?.Value as
                    IProfitForecastResponse;

                // On a failed or missing response, profits stays empty, so the chart is cleared if
                // this request is still the latest.
                if (profitResponse != null && profitResponse.ErrorCode == BussinessResponseCode.OK)
                {
                    if (profitResponse.Data != null)
                    {
                        profits.AddRange(profitResponse.Data);
                    }
                }
                else
                {
                    PrefabLogger?.Error(string.Format("Profit RequestDataAndRefresh error {0} {1}",
                        profitResponse?.ErrorCode, profitResponse?.ErrorMsg));
                }
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed, and the method continues with an empty
                // list.
                PrefabLogger?.Error("Profit RequestDataAndRefresh error " + e?.Message);
            }

            // A newer request has started, so this result is discarded without touching the chart.
            if (version != _requestVersion)
            {
                return;
            }

            UpdatePlotViewModel(profits);
        }

        public override void LanguageChanged(object? sender, EventArgs e)
        {
            // Series titles and the analyst legend are re-read from the theme strings so they
            // follow the new language.
            if (ChartViewModel.SeriesCollection[ActualSeries] is ScatterSeries actualSeries)
            {
                actualSeries.Title = Privotec.UI.Theme.Strings!["aipc_earnings_actual"];
            }

            if (ChartViewModel.SeriesCollection[PredictedSeries] is ScatterSeries predictedSeries)
            {
                predictedSeries.Title = Privotec.UI.Theme.Strings!["aipc_earnings_estimate"];
            }

            // When no analyst count is known, the legend text is left as it is.
            if (AnalystNum != null)
            {
                ChartViewModel.Legend.Text = string.Format(Privotec.UI.Theme.Strings!["aipc_earnings_analysts"], AnalystNum);
            }
        }
    }
}
