/*
 * Provider type for data conversion; it declares no members.
 */
namespace Privotec.Core.Interfaces.DataAccess.DataProviders
{
    public interface IDataCovertProvider
    {
    }
}
