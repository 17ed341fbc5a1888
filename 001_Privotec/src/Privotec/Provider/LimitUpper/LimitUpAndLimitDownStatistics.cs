using System.Text.Json.Serialization;
using Privotec.Core.Interfaces.DataAccess.Business;

namespace Privotec.Provider.LimitUpper
{
    /// <summary>
    /// The "up" and "down" groups of the service's data.
    /// </summary>
    internal class LimitUpAndLimitDownStatistics : ILimitUpAndLimitDownStatistics
    {
        [JsonPropertyName("up")]
        public LimitStatistics LimitUpInfo { get; set; }

        [JsonPropertyName("down")]
        public LimitStatistics LimitDownInfo { get; set; }
    }
}
