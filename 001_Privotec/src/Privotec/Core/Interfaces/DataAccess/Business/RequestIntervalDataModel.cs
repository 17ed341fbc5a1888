using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Privotec.Core.Interfaces.DataAccess.Business
{
    /// <summary>
    /// The body of a Fuyao interval-data request.
    /// </summary>
    public class RequestIntervalDataModel : IQueryFuyaoIntervalParameters
    {
        [JsonPropertyName("time_range")]
        public IntervalTimeRange TimeRange { get; set; }

        [JsonPropertyName("indexes")]
        public List<IntervalIndex> Indexes { get; set; }
    }
}
