using System.Text.Json.Serialization;

namespace Privotec.Core.Interfaces.DataAccess.Business
{
    /// <summary>
    /// One side (limit up or limit down) of the statistics, today and yesterday.
    /// </summary>
    public class LimitStatistics
    {
        [JsonPropertyName("today")]
        public LimitDayStatistics Today { get; set; }

        [JsonPropertyName("yesterday")]
        public LimitDayStatistics Yesterday { get; set; }
    }
}
