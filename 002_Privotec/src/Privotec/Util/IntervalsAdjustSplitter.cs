using System;
using System.Collections.Generic;

namespace Privotec.Util
{
    /// <summary>
    /// Splits a value range into about PreSplitFactor equal intervals of a round size: a step of
    /// IntervalTable times a power of ten, with the ends moved out to whole steps.
    /// </summary>
    public class IntervalsAdjustSplitter
    {
        /// <summary>
        /// Wished number of intervals.
        /// </summary>
        public double PreSplitFactor { get; set; } = 5;

        /// <summary>
        /// Share of the range added at both ends before splitting.
        /// </summary>
        public double ExternFactor { get; set; }

        /// <summary>
        /// Round step sizes between 1 and 10, ascending.
        /// </summary>
        public double[] IntervalTable { get; set; } = { 1, 2, 2.5, 5, 10 };

        public double MinValue { get; private set; }

        public double MaxValue { get; private set; }

        public double Interval { get; private set; }

        public double IntervalCount { get; private set; }

        public List<double> Values { get; } = new List<double>();

        public void Split(double min, double max)
        {
            if (max < min)
            {
                (min, max) = (max, min);
            }
            var range = max - min;
            if (range == 0)
            {
                range = min == 0 ? 1 : Math.Abs(min);
            }
            min -= range * ExternFactor;
            max += range * ExternFactor;
            var raw = (max - min > 0 ? max - min : range) / (PreSplitFactor > 0 ? PreSplitFactor : 5);
            var magnitude = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            Interval = magnitude * 10;
            foreach (var step in IntervalTable ?? Array.Empty<double>())
            {
                if (step * magnitude >= raw)
                {
                    Interval = step * magnitude;
                    break;
                }
            }
            MinValue = Math.Floor(min / Interval) * Interval;
            MaxValue = Math.Ceiling(max / Interval) * Interval;
            if (MaxValue == MinValue)
            {
                MaxValue += Interval;
            }
            IntervalCount = Math.Round((MaxValue - MinValue) / Interval);
            Values.Clear();
            for (var i = 0; i <= IntervalCount; i++)
            {
                Values.Add(MinValue + i * Interval);
            }
        }
    }
}
