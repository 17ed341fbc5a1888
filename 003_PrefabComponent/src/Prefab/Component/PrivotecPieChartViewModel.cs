using System.Linq;
using OxyPlot.Series;

namespace PrefabComponent.Prefab.Component
{
    /// <summary>
    /// A pie (donut) chart; its slices go to the default pie series through UpdateSeries.
    /// </summary>
    public class PrivotecPieChartViewModel : PrivotecSimpleChartViewModel
    {
        /// <summary>
        /// The first pie series, one being added when the chart has none.
        /// </summary>
        public new PieSeries DefaultSeries => SeriesCollection.OfType<PieSeries>().FirstOrDefault() ?? SeriesCollection.AddPieSeries("Default");
    }
}
