/*
 * Marker type for volume-profile query parameters; it declares no members.
 */
namespace Privotec.Core.Interfaces.DataAccess.Business
{
    public interface IQueryVolumeProfileParameters
    {
    }
}
