using System.Text.Json.Serialization;

namespace StateOwnedReform.Models
{
    /// <summary>
    /// 国企改革新闻请求模型（根据接口文档定义）
    /// </summary>
    public class SoeNewsRequest
    {
        /// <summary>
        /// 返回数量
        /// </summary>
        [JsonPropertyName("size")]
        public string? Size { get; set; }
        
        /// <summary>
        /// 查询条件
        /// </summary>
        [JsonPropertyName("query")]
        public SoeNewsQuery? Query { get; set; }
        
        /// <summary>
        /// 排序配置
        /// </summary>
        [JsonPropertyName("sort")]
        public SortConfig[]? Sort { get; set; }
        
        /// <summary>
        /// 字段过滤配置
        /// </summary>
        [JsonPropertyName("fetchSource")]
        public FetchSourceConfig? FetchSource { get; set; }
        
        /// <summary>
        /// 分页参数（游标）
        /// </summary>
        [JsonPropertyName("searchAfter")]
        public string[] SearchAfter { get; set; } = new string[0];
    }
    
    /// <summary>
    /// 时间范围过滤
    /// </summary>
    public class TimeRangeFilter
    {
        /// <summary>
        /// 开始时间（格式: yyyy-MM-dd HH:mm:ss）
        /// </summary>
        [JsonPropertyName("start")]
        public string? Start { get; set; }
        
        /// <summary>
        /// 结束时间（格式: yyyy-MM-dd HH:mm:ss）
        /// </summary>
        [JsonPropertyName("end")]
        public string? End { get; set; }
    }
    
    /// <summary>
    /// 字段过滤配置
    /// </summary>
    public class FetchSourceConfig
    {
        /// <summary>
        /// 包含的字段列表
        /// </summary>
        [JsonPropertyName("includeFields")]
        public string[]? IncludeFields { get; set; }
        
        /// <summary>
        /// 排除的字段列表
        /// </summary>
        [JsonPropertyName("excludeFields")]
        public string[] ExcludeFields { get; set; } = new string[0];
    }
}
