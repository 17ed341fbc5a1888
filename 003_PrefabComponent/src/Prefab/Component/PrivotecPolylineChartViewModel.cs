/*
 * Line chart view model that creates its default line series and its two linear axes lazily, on
 * first access. Each axis is added to the plot model only at that moment. On a theme change, axes
 * that already exist get fresh text and gridline colours before the base handler runs.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Legends;
using OxyPlot.Series;
using Privotec.UI;
using PrefabComponent.Prefab.Interface;

namespace PrefabComponent.Prefab.Component
{
    public class PrivotecPolylineChartViewModel : PrivotecSimpleChartViewModel, IPrivotecPolylineChartViewModel
    {
        /// <summary>
        /// Both axes stay null until XAxis or YAxis is first read, so a chart that never reads them
        /// has no axes from this class.
        /// </summary>
        private LinearAxis _xAxis, _yAxis;

        public override LineSeries DefaultSeries
        {
            get
            {
                // An empty collection gets one series named "Default", so the first read never
                // sees an empty collection. If the first series is not a LineSeries, the getter
                // returns null.
                if (SeriesCollection.Count == 0)
                {
                    SeriesCollection.AddLineSeries("Default");
                }
                return SeriesCollection.FirstOrDefault() as LineSeries;
            }
        }

        public LinearAxis XAxis
        {
            get
            {
                if (_xAxis == null)
                {
                    _xAxis = new LinearAxis()
                    {
                        Key = "x",
                        Position = AxisPosition.Bottom,
                        TickStyle = TickStyle.None,
                        TextColor = Theme.Brushes[BrushKeys.C2].ToOxyColor(),
                        MajorGridlineColor = Theme.Brushes[BrushKeys.C2].ToOxyColor(),
                        Font = PrivotecBarChartInfo.DefaultFont,
                        FontSize = PrivotecBarChartInfo.DefaultFontSize
                    };
                    // The axis joins the plot model only here; the field is set first, so later
                    // reads reuse it and never add a second x axis.
                    PlotModel.Axes.Add(_xAxis);
                }

                return _xAxis;
            }
        }

        public LinearAxis YAxis
        {
            get
            {
                if (_yAxis == null)
                {
                    // The y axis is created hidden, with solid major gridlines coloured L1 and
                    // text coloured C2.
                    _yAxis = new LinearAxis()
                    {
                        Key = "y",
                        Position = AxisPosition.Left,
                        IsAxisVisible = false,
                        TickStyle = TickStyle.None,

                        TextColor = Theme.Brushes[BrushKeys.C2].ToOxyColor(),
                        MajorGridlineColor = Theme.Brushes[BrushKeys.L1].ToOxyColor(),
                        MinorGridlineColor = Theme.Brushes[BrushKeys.L1].ToOxyColor(),
                        MajorGridlineStyle = LineStyle.Solid,

                        Font = PrivotecBarChartInfo.DefaultFont,
                        FontSize = PrivotecBarChartInfo.DefaultFontSize
                    };
                    // As with the x axis, this runs once per view model because later reads find
                    // the field already set.
                    PlotModel.Axes.Add(_yAxis);
                }
                return _yAxis;
            }
        }

        public PrivotecPolylineChartViewModel() : base()
        {

        }

        /// <summary>
        /// The null checks mean a theme change recolours only axes that already exist and never
        /// creates them as a side effect.
        /// </summary>
        public override void RaiseThemeColorChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (_xAxis != null)
            {
                _xAxis.TextColor = Theme.Brushes[BrushKeys.C2].ToOxyColor();
                _xAxis.MajorGridlineColor = Theme.Brushes[BrushKeys.L1].ToOxyColor();
            }
            if (_yAxis != null)
            {
                _yAxis.TextColor = Theme.Brushes[BrushKeys.C2].ToOxyColor();
                _yAxis.MajorGridlineColor = Theme.Brushes[BrushKeys.L1].ToOxyColor();
            }
            base.RaiseThemeColorChanged(sender, e);
        }
    }
}
