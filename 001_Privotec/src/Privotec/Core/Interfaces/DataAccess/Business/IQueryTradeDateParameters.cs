/*
 * Trade-date query parameters, each held as text: trade date, domain, market code, Next and Prev.
 */
namespace Privotec.Core.Interfaces.DataAccess.Business
{
    public interface IQueryTradeDateParameters
    {
        string TradeDate { get; }

        string Domain { get; }

        string MarketCode { get; }

        string Next { get; }

        string Prev { get; }
    }
}
