/*
 * Scatter point carrying its own stroke and fill colours, which Replot passes back through
 * ToSourceBrushOxyColor.
 */
using OxyPlot;
using OxyPlot.Series;
using PrefabComponent.Interface;

namespace PrefabComponent.Prefab.Component
{
    public class PrivotecScatterPoint : ScatterPoint, ISeriesData, IThemeColorChanged
    {
        public PrivotecScatterPoint(double x, double y) : base(x, y)
        {
        }

        public PrivotecScatterPoint(double x, double y, double size = double.NaN, double value = double.NaN, object tag = null) : base(x, y, size, value, tag)
        {
        }

        public OxyColor StrokeColor { set; get; }
        public OxyColor FillColor { set; get; }
        /// <summary>
        /// Each colour is reassigned from its own current value, so every call maps both again.
        /// </summary>
        public void Replot()
        {
            FillColor = FillColor.ToSourceBrushOxyColor();
            StrokeColor = StrokeColor.ToSourceBrushOxyColor();
        }
    }
}
