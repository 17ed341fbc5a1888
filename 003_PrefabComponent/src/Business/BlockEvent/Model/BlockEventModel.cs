/*
 * Plain data shapes for the theme-event response, read by System.Text.Json through the
 * JsonPropertyName mappings, plus the argument type used when a timeline link is clicked. A status
 * code and message wrap a data object whose events list holds each event's id, date string, title,
 * content and jump URL.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System;

namespace PrefabComponent.Business.BlockEvent.Model
{
    /// <summary>
    /// Both values are copied unchanged from the clicked timeline item, so either may be null.
    /// </summary>
    public class BlockEventClickArgs : EventArgs
    {
        public string? Title { get; set; }
        public string? Url { get; set; }
    }

    internal class BlockEventModel
    {
        /// <summary>
        /// 题材驱动事件数据模型
        /// </summary>
        internal class BlockEventResponse
        {
            [JsonPropertyName("status_code")]
            public int StatusCode { get; set; }

            [JsonPropertyName("data")]
            public BlockEventsList? Data { get; set; }

            [JsonPropertyName("status_msg")]
            public string? StatusMsg { get; set; }
        }

        /// <summary>
        /// 题材驱动事件列表
        /// </summary>
        internal class BlockEventsList
        {
            [JsonPropertyName("events")]
            public List<BlockEventInfo>? Events { get; set; }
        }

        /// <summary>
        /// 题材驱动事件信息
        /// </summary>
        internal class BlockEventInfo
        {
            [JsonPropertyName("event_id")]
            public string? EventId { get; set; }

            /// <summary>
            /// Kept as text; the view model parses it with DateTime.TryParse and drops the event
            /// when parsing fails.
            /// </summary>
            [JsonPropertyName("event_date")]
            public string? EventDate { get; set; }

            [JsonPropertyName("title")]
            public string? EventTitle { get; set; }

            [JsonPropertyName("content")]
            public string? EventContent { get; set; }

            [JsonPropertyName("jump_url")]
            public string? EventJumpUrl { get; set; }
        }
    }
}
