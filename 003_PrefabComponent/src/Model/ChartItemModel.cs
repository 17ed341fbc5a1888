using System;
using System.Collections.Generic;
using OxyPlot;

namespace PrefabComponent.Model
{
    /// <summary>
    /// One chart of a multi-indicator view: its title, the Y-axis label format and one legend item
    /// (a line's name, colour, points, group and order) per series drawn in it.
    /// </summary>
    public class ChartItemModel
    {
        public string Title { get; set; } = "";

        public Func<double, string> YAxisLabelFormatter { get; set; }

        public List<ChartLegendItem> LegendItems { get; } = new List<ChartLegendItem>();

        /// <summary>
        /// Adds a series: the suffix names its group, the level orders it among the charts.
        /// </summary>
        public void AddLegendItem(string seriesName, OxyColor color, List<DataPoint> dataPoints, string suffix, int level, Func<double, string> labelFormatter)
        {
            LegendItems.Add(new ChartLegendItem
            {
                LegendName = seriesName,
                Color = color,
                DataPoints = dataPoints ?? new List<DataPoint>(),
                GroupName = suffix,
                GroupOrder = level,
                LegendLabelFormatter = labelFormatter,
            });
        }
    }
}
