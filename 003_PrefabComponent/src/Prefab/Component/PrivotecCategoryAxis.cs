/*
 * A category axis whose major labels can be placed at a list of positions set by the caller, in
 * place of the computed ones.
 */
using System.Collections.Generic;
using OxyPlot;
using OxyPlot.Axes;

namespace PrefabComponent.Prefab.Component
{
    public class PrivotecCategoryAxis : CategoryAxis
    {
        public List<double> ExtraMajorLabelValues { get; set; }

        public override void GetTickValues(
    out IList<double> majorLabelValues,
    out IList<double> majorTickValues,
    out IList<double> minorTickValues)
        {
            base.GetTickValues(out majorLabelValues, out majorTickValues, out minorTickValues);

            if (ExtraMajorLabelValues != null)
            {
                // Only the label positions are replaced; tick marks keep the base values, and this
                // list instance itself is handed back.
                majorLabelValues = ExtraMajorLabelValues;
            }
        }
    }
}
