using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using OxyPlot.Axes;
using PrefabComponent.Base;
using PrefabComponent.Model;
using PrefabComponent.Plugin.Interface;
using PrefabComponent.Prefab.Component;
using PrefabComponent.Service;
using Privotec.Context;
using Privotec.UI;
using Privotec.Util;

namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// Indicators over dates: the series ChartDataService knows, the ones chosen (kept in the
    /// plug-in settings as an IndicatorSelectionConfig), and the charts ChartDataConverter builds
    /// from a ChartDataResult: one per series, or overlaid, one per data format. The result is
    /// ChartDataService's for the last RangeDays days, refreshed every 60 s by the global timer.
    /// </summary>
    public partial class MultiIndicatorOverlayAnalysisViewModel : BaseViewModel, ITimerCallBackSettable
    {
        private const int RangeDays = 60;

        private readonly IPluginSetting _pluginSetting;
        private List<ProcessedDataPoint> _dataPoints = new List<ProcessedDataPoint>();

        [ObservableProperty]
        private bool isOverlaid;

        [ObservableProperty]
        private string message;

        public MultiIndicatorOverlayAnalysisViewModel(IPluginSetting pluginSetting, IFrameMenuCreator frameMenuCreator, IPluginMessageCenter pluginMessageCenter)
            : base(pluginSetting, frameMenuCreator, pluginMessageCenter)
        {
            _pluginSetting = pluginSetting;
        }

        public List<ChartSeriesConfig> Indicators => ChartDataService.SeriesConfigs;

        public IndicatorSelectionConfig Selection { get; private set; } = new IndicatorSelectionConfig();

        public ObservableCollection<PrivotecPolylineChartViewModel<DateTimeAxis>> Charts { get; } = new ObservableCollection<PrivotecPolylineChartViewModel<DateTimeAxis>>();

        /// <summary>
        /// Without saved settings every known series is chosen.
        /// </summary>
        public override void LoadConfig(string config)
        {
            if (!JsonHelper.DeserializeObject(config, out IndicatorSelectionConfig selection))
            {
                selection = new IndicatorSelectionConfig();
                selection.SelectedIndicators.AddRange(ChartDataService.SeriesConfigs.Select(c => new IndicatorConfigItem { SeriesName = c.SeriesName, FieldName = c.FieldName }));
            }
            Selection = selection;
        }

        public override string SaveConfig()
        {
            var config = JsonHelper.SerializeObjectByModel(Selection);
            if (_pluginSetting != null)
            {
                _pluginSetting.PluginSetting = config;
            }
            return config;
        }

        public bool IsSelected(ChartSeriesConfig config)
        {
            return Selection.SelectedIndicators.Any(i => i.SeriesName == config.SeriesName);
        }

        /// <summary>
        /// Chooses or drops a series, keeps the choice and redraws.
        /// </summary>
        public void ChangeSelection(IndicatorSelectionChangedEventArgs e)
        {
            Selection.SelectedIndicators.RemoveAll(i => i.SeriesName == e.SeriesName);
            if (e.IsSelected)
            {
                Selection.SelectedIndicators.Add(new IndicatorConfigItem { SeriesName = e.SeriesName, FieldName = e.FieldName });
            }
            Selection.LastUpdated = DateTime.Now;
            SaveConfig();
            Redraw();
        }

        /// <summary>
        /// Shows a loaded result: its points, or its error text.
        /// </summary>
        public void Show(ChartDataResult result)
        {
            Message = result?.State == DataLoadingState.Error ? result.ErrorMessage : null;
            _dataPoints = result?.State == DataLoadingState.Success ? result.DataPoints ?? new List<ProcessedDataPoint>() : new List<ProcessedDataPoint>();
            Redraw();
        }

        /// <summary>
        /// Asks ChartDataService for the days from RangeDays ago to today.
        /// </summary>
        internal Task<ChartDataResult> RequestDataAsync()
        {
            return ChartDataService.LoadAsync(new ChartDataRequest(DateTime.Today.AddDays(-RangeDays), DateTime.Today));
        }

        /// <summary>
        /// The charts read theme brushes, so the result is shown on the UI thread.
        /// </summary>
        private async Task RefreshAsync()
        {
            var result = await RequestDataAsync();
            System.Windows.Application.Current?.Dispatcher.BeginInvoke(new Action(() => Show(result)));
        }

        public void TimerElapedCallBack()
        {
            _ = RefreshAsync();
        }

        public override void Start()
        {
            _ = RefreshAsync();
            PrivotecContext?.GetInterface<IGlobalTimer>()?.Registry(this, 60);
        }

        public override void Stop()
        {
            PrivotecContext?.GetInterface<IGlobalTimer>()?.UnRegistry(this);
        }

        partial void OnIsOverlaidChanged(bool value)
        {
            Redraw();
        }

        private void Redraw()
        {
            Charts.Clear();
            var chosen = _dataPoints.Where(p => Selection.SelectedIndicators.Any(i => i.SeriesName == p.SeriesName)).ToList();
            foreach (var item in ChartDataConverter.ConvertToChartItems(chosen, !IsOverlaid))
            {
                Charts.Add(MakeChart(item));
            }
        }

        /// <summary>
        /// A line chart over dates titled after the item, one line per legend item.
        /// </summary>
        private static PrivotecPolylineChartViewModel<DateTimeAxis> MakeChart(ChartItemModel item)
        {
            var chart = new PrivotecPolylineChartViewModel<DateTimeAxis>();
            chart.PlotModel.Title = item.Title;
            chart.PlotModel.TextColor = Theme.Brushes[BrushKeys.C1].ToOxyColor();
            chart.XAxis.StringFormat = "MM-dd";
            chart.YAxis.LabelFormatter = item.YAxisLabelFormatter;
            chart.Legend.IsLegendVisible = item.LegendItems.Count > 1;
            foreach (var legend in item.LegendItems)
            {
                var line = chart.SeriesCollection.AddLineSeries(legend.LegendName);
                line.Title = legend.LegendName;
                line.Color = legend.Color;
                line.Points.AddRange(legend.DataPoints);
            }
            return chart;
        }
    }
}
