/*
 * Request body for the prefix search; it serializes as {"method":"stockquery","keyword":...}, with
 * the keyword set only through the constructor.
 */
using System.Text.Json.Serialization;

namespace Privotec.ContextImpl
{
    /// <summary>
    /// 股票前缀查询
    /// </summary>
    public class StockQueryInfo
    {
        [JsonPropertyName("method")]
        public string Method { get; set; } = "stockquery";

        /// <summary>
        /// 股票前缀查询
        /// </summary>
        /// <param name="keyword"></param>
        public StockQueryInfo(string keyword)
        {
            // The keyword is stored as given, with no trimming or null check.
            Keyword = keyword;
        }

        /// <summary>
        /// 股票代码的前缀
        /// </summary>
        [JsonPropertyName("keyword")]
        public string Keyword { get; set; }
    }
}
