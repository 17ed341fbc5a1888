/*
 * Fetches limit-up and limit-down statistics asynchronously for the given market filters and trade
 * date.
 */
using System.Threading.Tasks;
using Privotec.Core.Interfaces.DataAccess.Business;

namespace Privotec.Core.Interfaces.DataAccess.DataFetch.DataProviders
{
    public interface IQueryLimitUpperProvider
    {
        Task<IQueryLimitUpperResponse> QueryLimitUpperInfoAsync(IQueryLimitUpperParameters parameters);
    }
}
