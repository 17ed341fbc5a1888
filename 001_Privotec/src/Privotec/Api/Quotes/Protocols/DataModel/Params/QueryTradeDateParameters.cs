using Privotec.Core.Interfaces.DataAccess.Business;
using System;

namespace Privotec.Api.Quotes.Protocols.DataModel.Params
{
    /// <summary>
    /// 查询交易日查询条件.
    /// </summary>
    internal class QueryTradeDateParameters : IQueryTradeDateParameters
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QueryTradeDateParameters"/> class.
        /// </summary>
        /// <param name="tradeDate">The trade date.</param>
        /// <param name="next">The next.</param>
        /// <param name="prev">The previous.</param>
        public QueryTradeDateParameters(DateTime tradeDate, long next = 10, long prev = 10)
        {
            // The date goes out as an eight-digit yyyyMMdd string, for example 20240105.
            TradeDate = tradeDate.ToString("yyyyMMdd");
            // The counts are sent as text. The constructor always overwrites the "10"
            // initializers, so those only matter to code that sets the properties directly.
            Next = next.ToString();
            Prev = prev.ToString();
        }
        /// <inheritdoc/>
        public string TradeDate { get; set; }
        /// <inheritdoc/>
        public string Domain { get; set; } = "cn";
        /// <inheritdoc/>
        public string MarketCode { get; set; } = "212001";
        /// <inheritdoc/>
        public string Next { get; set; } = "10";
        /// <inheritdoc/>
        public string Prev { get; set; } = "10";
    }
}
