/*
 * Provider type for volume-profile queries; it declares no members.
 */
namespace Privotec.Core.Interfaces.DataAccess.DataFetch.DataProviders
{
    public interface IQueryVolumeProfileProvider
    {
    }
}
