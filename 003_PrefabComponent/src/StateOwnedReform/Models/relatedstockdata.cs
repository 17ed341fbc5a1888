using System.Text.Json.Serialization;

namespace StateOwnedReform.Models
{
    /// <summary>
    /// 关联股票数据模型
    /// </summary>
    public class RelatedStockData
    {
        /// <summary>
        /// 股票代码
        /// </summary>
        [JsonPropertyName("stockcode")]
        public string StockCode { get; set; }
        
        /// <summary>
        /// 股票名称
        /// </summary>
        [JsonPropertyName("stockname")]
        public string StockName { get; set; }
        
        /// <summary>
        /// 市场ID（sh:上海, sz:深圳）
        /// </summary>
        [JsonPropertyName("marketid")]
        public string MarketId { get; set; }
    }
}
