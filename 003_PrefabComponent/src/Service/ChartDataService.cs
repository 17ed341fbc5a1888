using System.Collections.Generic;
using PrefabComponent.Model;

namespace PrefabComponent.Service
{
    /// <summary>
    /// The series a multi-indicator chart knows (field, legend name, colour key, format); the
    /// converter keeps only data points of these series. The repo lists none by default.
    /// </summary>
    public static class ChartDataService
    {
        public static List<ChartSeriesConfig> SeriesConfigs { get; } = new List<ChartSeriesConfig>();
    }
}
