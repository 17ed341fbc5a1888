using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace StateOwnedReform.Models
{
    /// <summary>
    /// 概念分类数据模型（根据接口文档定义）
    /// </summary>
    public class ConceptClassificationData
    {
        /// <summary>
        /// 概念名称
        /// </summary>
        [JsonPropertyName("conceptname")]
        public string? ConceptName { get; set; }
        
        /// <summary>
        /// 关联股票列表
        /// </summary>
        [JsonPropertyName("relatedstocks")]
        public List<RelatedStockData>? RelatedStocks { get; set; }
    }
}
