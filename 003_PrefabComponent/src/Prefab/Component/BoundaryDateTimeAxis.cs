/*
 * Date-time axis that places ticks only at its two ends: GetTickValues returns the actual minimum
 * and maximum as both major ticks and label positions, with no minor ticks.
 */
using OxyPlot.Axes;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PrefabComponent.Prefab.Component
{
    /// <summary>
    /// 用于显示两侧边界线的时间轴
    /// </summary>
    public class BoundaryDateTimeAxis : DateTimeAxis
    {
        public override void GetTickValues(out IList<double> majorLabelValues, out IList<double> majorTickValues, out IList<double> minorTickValues)
        {
            minorTickValues = Array.Empty<double>();
            majorTickValues = new double[] { this.ActualMinimum, this.ActualMaximum };
            majorLabelValues = majorTickValues;
        }
    }
}
