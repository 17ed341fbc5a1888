/*
 * Wraps an OxyPlot DataPoint so it can be passed around as ISeriesData.
 */
using PrefabComponent.Interface;
using OxyPlot;

namespace PrefabComponent.Prefab.Component
{
    public class PrivotecDataPoint : ISeriesData
    {
        public DataPoint DataPoint { set; get; }
        public PrivotecDataPoint(DataPoint point)
        {
            DataPoint = point;
        }
    }
}
