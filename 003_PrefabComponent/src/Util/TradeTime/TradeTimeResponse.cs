#region

using System.Collections.Generic;
using System.Text.Json.Serialization;

#endregion

namespace PrefabComponent.Util.TradeTime;

internal class TradeTimeResponse // 内部类 TradeTimeResponse 用于API响应的序列化
{
    [JsonPropertyName("status_code")] // JSON属性名为 "status_code"
    public int StatusCode { get; set; } // 状态码属性

    [JsonPropertyName("status_msg")] // JSON属性名为 "status_msg"
    public string? StatusMsg { get; set; } // 状态信息属性

    /// <summary>
    /// Days arrive as strings, and Data stays null when the field is absent from the JSON.
    /// </summary>
    [JsonPropertyName("data")] // JSON属性名为 "data"
    public List<string>? Data { get; set; } // 数据列表属性
}
