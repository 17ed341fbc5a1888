using System.Text.Json.Serialization;

namespace Privotec.Core.Interfaces.DataAccess.Business
{
    /// <summary>
    /// One day of one side: the securities at the limit, the share that stayed sealed, and those
    /// that reached the limit and opened again.
    /// </summary>
    public class LimitDayStatistics
    {
        [JsonPropertyName("num")]
        public int ToLimitPriceCount { get; set; }

        [JsonPropertyName("rate")]
        public double lockingRate { get; set; }

        [JsonPropertyName("open_num")]
        public int FaledLimitCount { get; set; }
    }
}
