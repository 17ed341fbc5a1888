/*
 * Fetches trade-date information asynchronously from the date, domain, market, Next and Prev
 * parameters.
 */
using System.Threading.Tasks;
using Privotec.Core.Interfaces.DataAccess.Business;

namespace Privotec.Core.Interfaces.DataAccess.DataProviders
{
    public interface IQueryTradeDateProvider
    {
        Task<IQueryTradeDateResponse> QueryTradeDateAsync(IQueryTradeDateParameters parameters);
    }
}
