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
        IAppCommand AppCommand { get; }
        IAuxiliaryFacilities AuxiliaryFacilities { get; }
        IToolSet ToolSet { get; }
        IAppBusiness AppBusiness { get; }
        IUserInfo UserInfo { get; }
        IRightCenter RightCenter { get; }
        ICookieManager CookieManager { get; }
        IUserBusiness UserBusiness { get; }
        IMiscHelper MiscHelper { get; }
        T GetInterface<T>() where T : IPrivotecInterface;
    }
}
