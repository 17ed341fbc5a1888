/*
 * Holds the result of a trade-date query. ErrorMsg starts empty and stays so on success, and Data
 * is set only on the success path.
 */
using Privotec.Core.Interfaces.DataAccess.Business;

namespace Privotec.Provider.TradeDate
{
    class TradeDateResponse : IQueryTradeDateResponse
    {
        public string ErrorMsg { get; set; } = string.Empty;
        public ITradeDateData Data { get; set; }
        public BussinessResponseCode ErrorCode { get; set; }
    }
}
