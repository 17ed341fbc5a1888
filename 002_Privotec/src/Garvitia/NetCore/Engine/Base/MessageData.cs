/*
 * JSON model carrying one string payload under the lowercase "data" key.
 */
using System.Text.Json.Serialization;

namespace Garvitia.NetCore.Engine.Base
{
    class MessageData
    {
        [JsonPropertyName("data")]
        public string Data { get; set; }
    }
}
