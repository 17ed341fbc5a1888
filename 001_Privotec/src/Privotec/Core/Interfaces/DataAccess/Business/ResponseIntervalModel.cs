using System.Text.Json.Serialization;

namespace Privotec.Core.Interfaces.DataAccess.Business
{
    /// <summary>
    /// The reply of a Fuyao interval-data request; status code 0 is success.
    /// </summary>
    public class ResponseIntervalModel
    {
        [JsonPropertyName("status_code")]
        public int StatusCode { get; set; }

        [JsonPropertyName("status_msg")]
        public string StatusMsg { get; set; }

        [JsonPropertyName("data")]
        public ResponseIntervalData Data { get; set; }
    }
}
