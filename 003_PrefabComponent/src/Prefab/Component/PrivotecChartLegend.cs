using System;
using OxyPlot;
using OxyPlot.Legends;

namespace PrefabComponent.Prefab.Component
{
    /// <summary>
    /// The legend of a simple chart: shown or not, its layout, and how a series value is written
    /// in it. It drives one OxyPlot legend of the chart's plot model.
    /// </summary>
    public class PrivotecChartLegend
    {
        private readonly PlotModel _plotModel;
        private readonly Legend _legend = new Legend { LegendPlacement = LegendPlacement.Outside, LegendPosition = LegendPosition.TopLeft };
        private LegendDisplayMode _mode;

        public PrivotecChartLegend(PlotModel plotModel)
        {
            _plotModel = plotModel;
            _plotModel.Legends.Add(_legend);
            _plotModel.IsLegendVisible = false;
        }

        public bool IsLegendVisible
        {
            get => _plotModel.IsLegendVisible;
            set => _plotModel.IsLegendVisible = value;
        }

        public LegendDisplayMode Mode
        {
            get => _mode;
            set
            {
                _mode = value;
                _legend.LegendOrientation = value == LegendDisplayMode.LeftRight ? LegendOrientation.Horizontal : LegendOrientation.Vertical;
            }
        }

        /// <summary>
        /// Writes a value of the named series for the legend.
        /// </summary>
        public Func<double, string, string> FormatLegendValue { get; set; } = (value, seriesName) => value.ToString("F2");
    }
}
