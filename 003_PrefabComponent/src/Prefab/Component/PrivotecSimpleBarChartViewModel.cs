using System.Collections;
using System.Linq;
using OxyPlot.Axes;
using PrefabComponent.Interface;

namespace PrefabComponent.Prefab.Component
{
    /// <summary>
    /// A column chart: categories ("x") along the bottom, values ("y") on the left; bar series
    /// are added with AddPrivotecBarSeries, whose default axis keys match.
    /// </summary>
    public class PrivotecSimpleBarChartViewModel : PrivotecSimpleChartViewModel, IPrivotecBarChartViewModel
    {
        public PrivotecSimpleBarChartViewModel()
        {
            XAxis = CreateXAxis<CategoryAxis>();
            YAxis = CreateValueAxis();
            PlotModel.Axes.Add(XAxis);
            PlotModel.Axes.Add(YAxis);
        }

        public CategoryAxis XAxis { get; }

        public LinearAxis YAxis { get; }

        /// <summary>
        /// The chart-wide tracker text.
        /// </summary>
        public PrivotecBarChartInfo ChartInfo { get; } = new PrivotecBarChartInfo();

        /// <summary>
        /// The first bar series, one being added when the chart has none.
        /// </summary>
        public new PrivotecBarSeries DefaultSeries => SeriesCollection.OfType<PrivotecBarSeries>().FirstOrDefault() ?? SeriesCollection.AddPrivotecBarSeries("Default");

        /// <summary>
        /// Shows these category labels (strings, or items written as text), a tick every step of them.
        /// </summary>
        public void UpdateXLabels(IEnumerable labels, int step)
        {
            XAxis.ItemsSource = labels;
            XAxis.MajorStep = step > 0 ? step : 1;
        }
    }
}
