/*
 * Parameters of a cloud-map query, which carry only the app version.
 */
namespace Privotec.Core.Interfaces.DataAccess.Business
{
    public interface IQueryCloudMapParameters
    {
        string AppVersion { get; }
    }
}
