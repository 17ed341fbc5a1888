/*
 * Sends the two kinds of Fuyao data requests asynchronously, specific and interval. Both take an
 * optional request URL and extra header values, each defaulting to null when the caller omits it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Privotec.Core.Interfaces.DataAccess.Business;

namespace Privotec.Core.Interfaces.DataAccess.DataProviders
{
    public interface IFuyaoDataProvider
    {
        Task<IFuyaoSpecificDataResponse> RequestFuyaoSpecificDataAsync(IQueryFuyaoSpecificParameters request, string requestUrl = null, IDictionary<string, string> headerParams = null);

        Task<IFuyaoIntervalDataResponse> RequestFuyaoIntervalDataAsync(IQueryFuyaoIntervalParameters request, string requestUrl = null, IDictionary<string, string> headerParams = null);
    }
}
