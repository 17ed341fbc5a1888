/*
 * Draws a two-line chart that compares today's and yesterday's auction volume. The constructor
 * sets the plot margins, axes, legend and the two keyed, coloured series. Start then calls Replot,
 * which fills series 0 and then series 1 from one shared list and redraws once. LanguageChanged
 * finds the series again by their string keys and swaps in the translated titles.
 */
using Privotec.UI;
using System.Collections.Generic;
using System.Threading.Tasks;
using PrefabComponent.Base;
using PrefabComponent.Prefab.Component;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Legends;
using OxyPlot.Series;
using System.Linq;
using System;

namespace PrefabComponent.Business
{
    public class MarketAuctionRealTimeViewModel : BaseViewModel
    {
        public PrivotecPolylineChartViewModel<LinearAxis> ChartModel { get; set; } = new PrivotecPolylineChartViewModel<LinearAxis>();

        private static readonly string TodayAuctionVolume = "TodayAuctionVolume";
        private static readonly string YesterdayAuctionVolume = "YesterdayAuctionVolume";
        /// <summary>
        /// These titles are read from Theme.Strings on every access, so they always give text in
        /// the current language. LanguageChanged depends on this.
        /// </summary>
        private string TodayAuctionVolumeTitle => Theme.Strings["MarketAuction.VolumeToday"];
        private string YesterdayAuctionVolumeTitle => Theme.Strings["MarketAuction.VolumeYesterday"];

        private long? AnalystNum { get; set; }

        private void InitLineSeries(string seriesKey, string title, string lineBrushKey, double lineThickness = 1)
        {
            var series = ChartModel.SeriesCollection.AddLineSeries(seriesKey, "x", "y");
            series.StrokeThickness = lineThickness;
            series.Color = Theme.Brushes[lineBrushKey].ToOxyColor(null);
            series.Title = title;
        }

        private void Init()
        {
            // A NaN left margin lets OxyPlot size that side to fit the axis labels. The top and
            // right margins are zero, and the bottom is fixed at 24.
            ChartModel.PlotModel.PlotMargins = new OxyThickness(double.NaN, 0, 0, 24);

            ChartModel.YAxis.IsAxisVisible = true;
            ChartModel.XAxis.MajorStep = 10;


            // Today's line is drawn at thickness 2, and yesterday's uses the default thickness of
            // 1.
            InitLineSeries(TodayAuctionVolume, TodayAuctionVolumeTitle, BrushKeys.Blue5, 2);
            InitLineSeries(YesterdayAuctionVolume, YesterdayAuctionVolumeTitle, BrushKeys.Gold8);

            ChartModel.Legend.IsLegendVisible = true;
        }

        private void Replot(List<DataPoint> plotDatas)
        {
            // The same list is used for both series, so it is cleared before each fill.
            plotDatas.Clear();
            plotDatas.Add(new DataPoint(0, 2));
            plotDatas.Add(new DataPoint(1, 3));
            plotDatas.Add(new DataPoint(3, 1));

            // The Y range comes only from the first series. With Y values 2, 3 and 1, labels run
            // from 1 to 3 × 1.05 = 3.15, in steps of 1.
            var maxY = plotDatas.Select(it => it.Y).MaxOrDefault(0);
            var minY = plotDatas.Select(it => it.Y).MinOrDefault(0);
            ChartModel.UpdateYLabels(minY, maxY * 1.05, 1);
            ChartModel.UpdateSeries<LineSeries>(plotDatas, 0, "");

            plotDatas.Clear();
            plotDatas.Add(new DataPoint(0, 3));
            plotDatas.Add(new DataPoint(1, 1));
            plotDatas.Add(new DataPoint(3, 2));
            ChartModel.UpdateSeries<LineSeries>(plotDatas, 1, "");

            // The redraw is requested once, after both series have been updated.
            ChartModel.InvalidatePlot(true);
        }

        private async Task RequestDataAndRefresh()
        {
            Replot(new List<DataPoint>());
        }

        public MarketAuctionRealTimeViewModel()
        {
            Init();
        }

        public override void LanguageChanged(object sender, System.EventArgs e)
        {
            ChartModel.SeriesCollection[TodayAuctionVolume].Title = TodayAuctionVolumeTitle;
            ChartModel.SeriesCollection[YesterdayAuctionVolume].Title = YesterdayAuctionVolumeTitle;
        }

        public override async void Start()
        {
            await RequestDataAndRefresh();
        }

        public override void Stop()
        {
        }
    }
}
