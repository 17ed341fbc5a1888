/*
 * Plain data for one chart legend entry: a name, color, data points, group placement, overlay flag
 * and an optional formatter that turns a number into label text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using OxyPlot;

namespace PrefabComponent.Model
{
    public class ChartLegendItem
    {
        public string LegendName { get; set; } = "";
        public OxyColor Color { get; set; } = OxyColors.Blue;
        public List<DataPoint> DataPoints { get; set; } = new List<DataPoint>();
        public int GroupOrder { get; set; }
        public string GroupName { get; set; } = "";
        public bool IsOverlaid { get; set; }
        public Func<double, string> LegendLabelFormatter { get; set; }
    }
}
