/*
 * Fetches the cloud-map industry data asynchronously, given the app version in the parameters.
 */
using System.Threading.Tasks;
using Privotec.Core.Interfaces.DataAccess.Business;

namespace Privotec.Core.Interfaces.DataAccess.DataProviders
{
    public interface IQueryCloudMapProvider
    {
        Task<IQueryCloudMapResponse> QueryCloudMapInfoAsync(IQueryCloudMapParameters parameters);
    }
}
