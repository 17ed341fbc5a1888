/*
 * JSON body sent through the push function to cancel a subscription, serialised like
 * {"instanceid":5,"method":"unsubscriberealtime"}.
 */
using System;
using System.Text.Json.Serialization;

namespace Garnonex.DataAccessImpl.Instructure.Subscribe
{
    internal class UnsubscribeInfo
    {
        [JsonPropertyName("instanceid")]
        public Int64 InstanceId { get; set; }
        [JsonPropertyName("method")]
        public string Method { get; set; } = "unsubscriberealtime";

    }
}
