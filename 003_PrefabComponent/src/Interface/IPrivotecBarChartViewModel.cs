using System.Collections;
using OxyPlot.Axes;
using OxyPlot.Series;
using PrefabComponent.Prefab.Component;

namespace PrefabComponent.Interface
{
    /// <summary>
    /// A column chart over a category axis ("x") and a value axis ("y"), as
    /// PrivotecSimpleBarChartViewModel draws it.
    /// </summary>
    public interface IPrivotecBarChartViewModel
    {
        CategoryAxis XAxis { get; }

        LinearAxis YAxis { get; }

        PrivotecPlotModel PlotModel { get; }

        SeriesCollection SeriesCollection { get; }

        PrivotecBarChartInfo ChartInfo { get; }

        void UpdateSeries<T>(IEnumerable items, int index = 0, string title = null) where T : Series;

        void UpdateXLabels(IEnumerable labels, int step);

        void UpdateYLabels(double min, double max, double interval);

        void InvalidatePlot(bool updateData);
    }
}
