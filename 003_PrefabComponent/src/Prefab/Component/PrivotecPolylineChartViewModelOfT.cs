using OxyPlot.Axes;

namespace PrefabComponent.Prefab.Component
{
    /// <summary>
    /// A line chart whose x axis ("x", bottom) is of the given kind, such as a category axis of
    /// times; values ("y") on the left. Line series are added with SeriesCollection.AddLineSeries.
    /// </summary>
    public class PrivotecPolylineChartViewModel<TXAxis> : PrivotecSimpleChartViewModel where TXAxis : Axis, new()
    {
        public PrivotecPolylineChartViewModel()
        {
            XAxis = CreateXAxis<TXAxis>();
            YAxis = CreateValueAxis();
            PlotModel.Axes.Add(XAxis);
            PlotModel.Axes.Add(YAxis);
        }

        public TXAxis XAxis { get; }

        public LinearAxis YAxis { get; }

        /// <summary>
        /// Sets the x axis range and tick step.
        /// </summary>
        public void UpdateXLabels(double min, double max, double step)
        {
            SetRange(XAxis, min, max, step);
        }
    }
}
