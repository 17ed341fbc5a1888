using OxyPlot;
using OxyPlot.Axes;
using Privotec.UI;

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
            XAxis = new TXAxis
            {
                Key = "x",
                Position = AxisPosition.Bottom,
                TickStyle = TickStyle.None,
                TextColor = Theme.Brushes[BrushKeys.C2].ToOxyColor(),
                MajorGridlineColor = Theme.Brushes[BrushKeys.L1].ToOxyColor(),
                Font = PrivotecBarChartInfo.DefaultFont,
                FontSize = PrivotecBarChartInfo.DefaultFontSize
            };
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
