using OxyPlot.Axes;
using OxyPlot.Series;

namespace PrefabComponent.Prefab.Interface
{
    /// <summary>
    /// A line chart over two linear axes ("x", "y") with a default line series.
    /// </summary>
    public interface IPrivotecPolylineChartViewModel
    {
        LinearAxis XAxis { get; }

        LinearAxis YAxis { get; }

        LineSeries DefaultSeries { get; }
    }
}
