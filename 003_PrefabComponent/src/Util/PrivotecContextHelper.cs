/*
 * Static access point to the app's IPrivotecContext. RegisterInterfaces stores the context, then
 * has four singleton implementations register their interfaces with the given factory. Each of the
 * other properties reads through the stored context with ?., so it yields null until
 * RegisterInterfaces has run.
 */
using Privotec.Context;
using Privotec.Context.Misc;
using Privotec.ContextImpl;
using Privotec.Util;

namespace PrefabComponent.Util
{
    public static class PrivotecContextHelper
    {
        public static IPrivotecContext PrivotecContext { get; set; }

        public static void RegisterInterfaces(IInterfaceFactory interfaceFactory, IPrivotecContext privotecContext)
        {
            PrivotecContext = privotecContext;

            Singleton<ToolSetImpl>.GetInstance().RegisterInterfaces(interfaceFactory);
            Singleton<MiscHelperImpl>.GetInstance().RegisterInterface(interfaceFactory);
            Singleton<AppBusinessImpl>.GetInstance().RegisterInterfaces(interfaceFactory);
            Singleton<AuxiliaryFacilitiesImpl>.GetInstance().RegisterInterfaces(interfaceFactory);
        }

        /// <summary>
        /// Resolved on every read rather than cached, so a context replaced later is picked up.
        /// </summary>
        public static IMarkManager? MarkManager => PrivotecContext?.GetInterface<IMarkManager>();

        public static IStickyNoteManager? StickyNoteManager => PrivotecContext?.GetInterface<IStickyNoteManager>();

        public static Privotec.Core.Interfaces.Interface.DataAccess.IDataAccessor? DataAccessor => PrivotecContext?.DataAccessor;

        public static IUserInfo? UserInfo => PrivotecContext?.UserInfo;

        public static IAppInfo? AppInfo => PrivotecContext?.AppInfo;
    }
}
