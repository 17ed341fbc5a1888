using Privotec.Core.Interfaces.Interface.DataAccess;

namespace Privotec.Context
{
    /// <summary>
    /// The context handed to the panels: host values, data access and the registered services.
    /// </summary>
    public interface IPrivotecContext
    {
        IAppInfo AppInfo { get; }
        IDataAccessor DataAccessor { get; }
        IToolSet ToolSet { get; }
        IUserInfo UserInfo { get; }
        T GetInterface<T>() where T : IPrivotecInterface;
    }
}
