/*
 * Search reply; ResultList has no JSON name attribute, so it binds to a field named "ResultList".
 */
using Privotec.Core;
using System.Collections.Generic;

namespace Privotec.ContextImpl
{
    /// <summary>
    /// 股票查询返回结果
    /// </summary>
    public class StockQueryResult
    {
        public List<MarketCode> ResultList { get; set; } = new List<MarketCode>();
    }
}
