/*
 * Checks the multi-indicator view model's request and parsing against a faked HTTP reply, then the
 * grouping rules of ChartDataConverter over a fixed point list. The constructor adds three
 * colour-less series configs to the static ChartDataService.SeriesConfigs list, and Dispose
 * removes them again. Every test therefore sees the same three known series in the order Up, Rate,
 * Down, and that order decides chart order and GroupOrder in the converter tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PrefabComponent.Model;
using PrefabComponent.Service;
using PrefabComponent.ViewModel;
using Xunit;

namespace Privotec.Tests
{
    /// <summary>
    /// The multi-indicator panel's data path, and the rules of ChartDataConverter that it draws
    /// from (series without a colour key, so no theme brush is read).
    /// </summary>
    public class ChartDataTests : PanelContextTests
    {
        /// <summary>
        /// Base date of the fixed points; Point offsets each point from it by whole days.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2024, 1, 2);

        public ChartDataTests()
        {
            // The order of these three adds is the order the converter tests expect for chart
            // titles and for GroupOrder values 1, 2 and 3.
            ChartDataService.SeriesConfigs.Add(new ChartSeriesConfig("up", "Up", null, DataFormat.Integer));
            ChartDataService.SeriesConfigs.Add(new ChartSeriesConfig("rate", "Rate", null, DataFormat.Percentage));
            ChartDataService.SeriesConfigs.Add(new ChartSeriesConfig("down", "Down", null, DataFormat.Integer));
        }

        public override void Dispose()
        {
            // SeriesConfigs is static and shared between tests, so the added configs are removed
            // by their null ColorKey before the base context is disposed; configs that carry a
            // colour key stay.
            ChartDataService.SeriesConfigs.RemoveAll(c => c.ColorKey == null);
            base.Dispose();
        }

        [Fact]
        public async Task MultiIndicatorPanelAsksItsDaysAndReadsAPointPerDayAndKnownSeries()
        {
            // One reply row has a parsable date and two values; the row whose date is "bad" must
            // add no points.
            var host = new TestHost(onHttp: request => TestHost.HttpReply("{\"code\":0,\"data\":[{\"date\":\"20240105\",\"limitUp\":40,\"closeRatio\":75.5},{\"date\":\"bad\"}]}"));
            var viewModel = new MultiIndicatorOverlayAnalysisViewModel(null, null, null);

            var result = await viewModel.RequestDataAsync();

            var uri = TestHost.Uri(host.HttpRequests.Single());
            // The request window starts 60 days before today, written as yyyyMMdd.
            Assert.Contains("/market_statistic/v1/chart_data?start_date=" + DateTime.Today.AddDays(-60).ToString("yyyyMMdd"), uri);
            Assert.Equal(DataLoadingState.Success, result.State);
            // Nine points, all dated on the one parsable day, and each belongs to a selected
            // indicator; the two values in the reply land on their series with that series'
            // format.
            Assert.Equal(9, result.DataPoints.Count);
            Assert.All(result.DataPoints, p => Assert.Equal(new DateTime(2024, 1, 5), p.Date));
            Assert.Equal((40.0, DataFormat.Integer), result.DataPoints.Where(p => p.SeriesName == "涨停数").Select(p => (p.Value, p.Format)).Single());
            Assert.Equal((75.5, DataFormat.Percentage), result.DataPoints.Where(p => p.SeriesName == "封板率").Select(p => (p.Value, p.Format)).Single());
            Assert.All(result.DataPoints, p => Assert.Contains(viewModel.Selection.SelectedIndicators, i => i.SeriesName == p.SeriesName));
        }

        private static ProcessedDataPoint Point(string series, int day, double value, DataFormat format)
        {
            return new ProcessedDataPoint { SeriesName = series, Date = Day.AddDays(day), Value = value, Format = format };
        }

        /// <summary>
        /// Up is listed out of date order so that sorting is proved, and Unknown has no series
        /// config, so it must be dropped.
        /// </summary>
        private static readonly List<ProcessedDataPoint> Points = new List<ProcessedDataPoint>
        {
            Point("Up", 1, 12, DataFormat.Integer),
            Point("Up", 0, 10, DataFormat.Integer),
            Point("Rate", 0, 1.5, DataFormat.Percentage),
            Point("Unknown", 0, 7, DataFormat.Integer),
            Point("Down", 0, 3, DataFormat.Integer),
        };

        [Fact]
        public void EachKnownSeriesGetsItsOwnChartWithPointsInDateOrder()
        {
            var charts = ChartDataConverter.ConvertToChartItems(Points);

            // Known series come out as one chart each, in config order rather than input order,
            // and Unknown gets none.
            Assert.Equal(new[] { "Up", "Rate", "Down" }, charts.Select(c => c.Title));
            Assert.Equal(new[] { 1, 2, 3 }, charts.Select(c => c.LegendItems.Single().GroupOrder));
            Assert.Equal(new[] { 10.0, 12.0 }, charts[0].LegendItems[0].DataPoints.Select(p => p.Y));
            Assert.True(charts[0].LegendItems[0].DataPoints[0].X < charts[0].LegendItems[0].DataPoints[1].X);
        }

        [Fact]
        public void OverlaidSeriesShareOneChartPerFormat()
        {
            // With groupBySeries false, series merge by DataFormat: Up and Down share the Integer
            // chart, Rate sits alone on the Percentage chart, and that chart's Y-axis formatter
            // writes two decimals and a percent sign.
            var charts = ChartDataConverter.ConvertToChartItems(Points, groupBySeries: false);

            Assert.Equal(2, charts.Count);
            Assert.Equal(new[] { "Up", "Down" }, charts[0].LegendItems.Select(l => l.LegendName));
            Assert.Equal("Rate", charts[1].LegendItems.Single().LegendName);
            Assert.Equal("3.00%", charts[1].YAxisLabelFormatter(3));
            // An empty point list gives an empty chart list rather than an error.
            Assert.Empty(ChartDataConverter.ConvertToChartItems(new List<ProcessedDataPoint>()));
        }
    }
}
