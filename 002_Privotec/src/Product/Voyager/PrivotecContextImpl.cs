/*
 * Singleton context that exposes the application's services through one object. AppInfo and
 * DataAccessor hold instances that can be replaced. Most other services are looked up in the
 * interface factory on every read, so what they return depends on what has been registered at that
 * moment. The event and utility services are created once with the context.
 */
using Privotec.Context;
using Privotec.Context.Misc;
using Privotec.Util;
using Garnonex.DataAccess;
using WpfControl.Service;
using WpfControl.UtilService;

namespace Product.Voyager
{
    class PrivotecContextImpl : Singleton<PrivotecContextImpl>, IPrivotecContext, IServicesHolder, IUtilServicesHolder
    {
        #region IPrivotecContext

        /// <summary>
        /// Fetches the factory singleton on each access instead of caching it.
        /// </summary>
        IInterfaceFactory interfaceFactory
        {
            get
            {
                return PrivotecInterfaceFactory.GetInstance();
            }
        }

        public IAppInfo AppInfo { get; set; } = new Garvitia.NetCore.Engine.PrivotecContext.PrivotecAppContext.AppInfo();

        public Privotec.Core.Interfaces.Interface.DataAccess.IDataAccessor DataAccessor { get; set; } = new DataAccessImpl();

        /// <summary>
        /// Each read of this and of the service properties below calls the factory again. Before
        /// that interface is registered, the property returns null.
        /// </summary>
        public IAppCommand AppCommand
        {
            get { return GetInterface<IAppCommand>(); }
        }

        public IAuxiliaryFacilities AuxiliaryFacilities
        {
            get { return GetInterface<IAuxiliaryFacilities>(); }
        }

        public IToolSet ToolSet
        {
            get { return GetInterface<IToolSet>(); }
        }

        public IAppBusiness AppBusiness
        {
            get { return GetInterface<IAppBusiness>(); }
        }

        public IUserInfo UserInfo
        {
            get { return GetInterface<IUserInfo>(); }
        }

        public IRightCenter RightCenter
        {
            get { return GetInterface<IRightCenter>(); }
        } 

        public ICookieManager CookieManager
        {
            get { return GetInterface<ICookieManager>(); }
        }

        public IUserBusiness UserBusiness
        {
            get { return GetInterface<IUserBusiness>(); }
        }

        public IMiscHelper MiscHelper
        {
            get { return GetInterface<IMiscHelper>(); }
        }

        /// <summary>
        /// Resolution order and per-call behaviour follow PrivotecInterfaceFactory.GetInterface.
        /// </summary>
        public T GetInterface<T>() where T : IPrivotecInterface
        {
            return interfaceFactory.GetInterface<T>();
        }

        #endregion

        /// <summary>
        /// Get-only and created once per context instance, so every caller shares the same event
        /// service.
        /// </summary>
        public IEventService EventService { get; } = new EventService();

        public IUtilService UtilService { get; } = new UtilService();
        
    }
}
