/*
 * An axis that places ticks either at minimum, middle and maximum, or at StepCount equal
 * intervals. Labels always sit on the major ticks, and there are no minor ticks.
 */
using System;
using System.Linq;

namespace PrefabComponent.Prefab.Component
{
    public class PrivotecUniformLinearAxis : PrivotecLinearAxis
    {
        public override void GetTickValues(out System.Collections.Generic.IList<double> majorLabelValues, out System.Collections.Generic.IList<double> majorTickValues, out System.Collections.Generic.IList<double> minorTickValues)
        {

            minorTickValues = Array.Empty<double>();
            if (OnlyShowMaxMin)
            {
                // The middle tick is zero when the range crosses zero: -5..10 gives -5, 0, 10,
                // while 2..10 gives 2, 6, 10. A minimum down to -1e-8 still counts as
                // non-negative.
                if (ActualMinimum >= -1e-8 || ActualMaximum < -1e-8)
                    majorTickValues = new double[]
                    {
                        ActualMinimum,
                        (ActualMaximum + ActualMinimum)/2,
                        ActualMaximum
                    };
                else
                    majorTickValues = new double[]
                    {
                        ActualMinimum,
                        0,
                        ActualMaximum
                    };
            }
            else if (StepCount is <= 1 || Double.IsNaN(ActualMaximum) || Double.IsNaN(ActualMinimum))
            {
                majorTickValues = Array.Empty<double>();
            }
            else
            {
                // Example: 0..100 with StepCount 4 gives an interval of 25. A horizontal axis gets
                // the inner ticks 25, 50 and 75, while a vertical one also gets both ends, 0
                // through 100.
                var interval = (ActualMaximum - ActualMinimum) / StepCount;
                if (IsHorizontal())
                {
                    majorTickValues = Enumerable.Range(1, StepCount - 1).Select(i => ActualMinimum + i * interval).ToList();

                }
                else
                {
                    majorTickValues = Enumerable.Range(0, StepCount + 1).Select(i => ActualMinimum + i * interval).ToList();

                }
            }
            majorLabelValues = majorTickValues;
        }
    }
}
