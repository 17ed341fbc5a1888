/*
 * Acts as a service locator for miscellaneous helpers. RegisterInterface stores the factory,
 * registers a handful of resolvers and registers this object itself. After that, every property
 * except BelongBlock asks the stored factory for its interface type on each read. Nothing is
 * cached in this class, so a getter returns whatever the factory yields at the moment of the call.
 * RegisterInterface must run first: until then, or after it is given null, every factory-backed
 * property returns null because of the null-conditional calls.
 */
using Privotec.Core;
using Privotec.Util;
using Privotec.Core.Interfaces;
using Privotec.Sdk;
using System.Net.Http;

namespace Privotec.Context.Misc
{
    /// <summary>
    /// A single shared instance comes from the Singleton base, and the class holds no state besides
    /// the stored factory and BelongBlock.
    /// </summary>
    class MiscHelperImpl : Singleton<MiscHelperImpl>, IMiscHelper
    {
        /// <summary>
        /// Registration is split. The lambdas passed to AddInterfaceResolver defer each GetInstance
        /// call until the factory runs them, whereas AddInterfaceInstance hands over this
        /// already-built object. A null factory is tolerated because every call is
        /// null-conditional, and the property is simply left null.
        /// </summary>
        public void RegisterInterface(IInterfaceFactory interfaceFactory)
        {
            // Stored before any registration so the getters below work as soon as the factory can
            // answer. It is overwritten on each call, so a second RegisterInterface redirects
            // every getter to the new factory.
            this.InterfaceFactory = interfaceFactory;

            // The resolver returns the static instance exposed by the Sdk type rather than a
            // Singleton-based object.
            interfaceFactory?.AddInterfaceResolver<ITimeZoneMarketInfoService>(() => { return Sdk.time_zone_market_info_service.instance; });
            // Resolves to the StockLinkImpl singleton, so the StockLink property below ends up
            // there once this has run.
            interfaceFactory?.AddInterfaceResolver<IStockLink>(() => { return StockLinkImpl.GetInstance(); });
            // Registering this object lets other modules obtain the helper itself through the
            // factory as IMiscHelper.
            interfaceFactory?.AddInterfaceInstance<IMiscHelper>(this);
            interfaceFactory?.AddInterfaceResolver<ISelfStockManager>(() => { return Singleton<Privotec.Context.SelfStockManager>.GetInstance(); });
            // This resolver and the one above serve the Privotec.Context managers, not the local
            // Privotec.Context.Misc copy.
            interfaceFactory?.AddInterfaceResolver<ISelfBlockManager>(() => { return Privotec.Context.SelfBlockManager.GetInstance(); });
            // In this namespace the type argument binds to the Privotec.Context.Misc
            // StockNameCache, so the StockNameCache property returns that singleton.
            interfaceFactory?.AddInterfaceResolver<IStockNameCache>(() => { return Singleton<StockNameCache>.GetInstance(); });

        }

        /// <summary>
        /// Only RegisterInterface writes this, and every factory-backed getter depends on it.
        /// </summary>
        public IInterfaceFactory InterfaceFactory { get; private set; }

        /// <summary>
        /// Each getter from here on repeats one pattern: a fresh GetInterface lookup on every read,
        /// and null when no factory is stored.
        /// </summary>
        public IPersonalCenter PersonalCenter
        {
            get { return InterfaceFactory?.GetInterface<IPersonalCenter>(); }
        }
        

        public ISpecialConfig SpecialConfig
        {
            get { return InterfaceFactory?.GetInterface<ISpecialConfig>(); }
        }

        public IPrivotecFunctionManager PrivotecFunctionManager
        {
            get { return InterfaceFactory?.GetInterface<IPrivotecFunctionManager>(); }
        }

        public ISelfBlockManager SelfBlockManager
        {
            get { return InterfaceFactory?.GetInterface<ISelfBlockManager>(); }
        }

        /// <summary>
        /// Both this getter and SelfBlockManager read back resolvers that RegisterInterface itself
        /// installs.
        /// </summary>
        public ISelfStockManager SelfStockManager
        {
            get { return InterfaceFactory?.GetInterface<ISelfStockManager>(); }
        }

        /// <summary>
        /// The type is written as Privotec.Core.IMessageDialog, which fixes the lookup key to that
        /// namespace's interface.
        /// </summary>
        public Privotec.Core.IMessageDialog MessageDialog
        {
            get { return InterfaceFactory?.GetInterface<Privotec.Core.IMessageDialog>(); }
        }

        public IWencaiHttpQuery WencaiHttpQuery
        {
            get { return InterfaceFactory?.GetInterface<IWencaiHttpQuery>(); }
        }

        public IRealTimeDataRequester RealTimeDataRequester
        {
            get { return InterfaceFactory?.GetInterface<IRealTimeDataRequester>(); }
        }


        public ILgtManager LgtManager
        {
            get { return InterfaceFactory?.GetInterface<ILgtManager>(); }
        }

        public ISecurityHelper SecurityHelper
        {
            get { return InterfaceFactory?.GetInterface<ISecurityHelper>(); }
        }

        public ITipHelper TipHelper
        {
            get { return InterfaceFactory?.GetInterface<ITipHelper>(); }
        }

        public ISelfStockHelper SelfStockHelper
        {
            get { return InterfaceFactory?.GetInterface<ISelfStockHelper>(); }

        }

        public IExplorerHelper ExplorerHelper
        {
            get { return InterfaceFactory?.GetInterface<IExplorerHelper>(); }

        }

        public IMainMarketDomain MainMarketDomain
        {
            get { return InterfaceFactory?.GetInterface<IMainMarketDomain>(); }
        }


        public IBlockStockHelper BlockStockHelper
        {
            get { return InterfaceFactory?.GetInterface<IBlockStockHelper>(); }
        }

        /// <summary>
        /// Backed by the StockLinkImpl resolver registered above, whose GetStockLink makes a
        /// blocking data-center request.
        /// </summary>
        public IStockLink StockLink
        {
            get { return InterfaceFactory?.GetInterface<IStockLink>(); }
        }

        public ISystemInfoHelper SystemInfoHelper
        {
            get { return InterfaceFactory?.GetInterface<ISystemInfoHelper>(); }
        }

        public IWindowHelper WindowHelper
        {
            get { return InterfaceFactory?.GetInterface<IWindowHelper>(); }
        }

        public ILanguageManager LanguageManager
        {
            get { return InterfaceFactory?.GetInterface<ILanguageManager>(); }
        }

        public IThemeManager ThemeManager
        {
            get { return InterfaceFactory?.GetInterface<IThemeManager>(); }
        }

        /// <summary>
        /// Backed by the resolver registered above; the returned object's GetStockNameByType
        /// queries the data center on every call.
        /// </summary>
        public IStockNameCache StockNameCache
        {
            get { return InterfaceFactory?.GetInterface<IStockNameCache>(); }
        }

        public IAdRequester AdRequester
        {
            get{ return InterfaceFactory?.GetInterface<IAdRequester>();}
        }

        public IOperationWeb OperationWeb
        {
            get {  return InterfaceFactory?.GetInterface<IOperationWeb>(); }   
        }

        public IUnitHelper UnitHelper
        {
            get { return InterfaceFactory?.GetInterface<IUnitHelper>();}
        }

        public ILegalJudge LegalJudge
        {
            get { return InterfaceFactory?.GetInterface<ILegalJudge>(); }
        }

        public IGlobalTip GlobalTip
        {
            get {  return InterfaceFactory?.GetInterface<IGlobalTip>();}
        }

        public IEventAggregator EventAggregator
        {
            get { return InterfaceFactory?.GetInterface<IEventAggregator>();}
        }

        /// <summary>
        /// Expression-bodied form of the same lookup, with the same behaviour as the block-bodied
        /// getters.
        /// </summary>
        public IFieldConvertors FieldConvertors => InterfaceFactory?.GetInterface<IFieldConvertors>();

        public ISecurityToBlock SecurityToBlock
        {
            get { return InterfaceFactory?.GetInterface<ISecurityToBlock>(); }
        }

        public IRelatedSecurityManager RelatedSecurityManager
        {
            get { return InterfaceFactory?.GetInterface<IRelatedSecurityManager>(); }
        }

        public INotificationSetManger NotificationSetManger
        {
            get{ return InterfaceFactory?.GetInterface<INotificationSetManger>(); }
        }

        public INotificationManager NotificationManager
        {
            get { return InterfaceFactory?.GetInterface<INotificationManager>(); }
        }

        public INotificationClient NotificationClient
        {
            get { return InterfaceFactory?.GetInterface<INotificationClient>(); }

        }

        public INotificationTypeManager NotificationTypeManager
        {
            get { return InterfaceFactory?.GetInterface<INotificationTypeManager>(); }
        }

        public IInitTransXml InitTransXml
        {
            get { return InterfaceFactory?.GetInterface<IInitTransXml>(); }
        }

        public ISecurityExtension SecurityExtension
        {
            get { return InterfaceFactory?.GetInterface<ISecurityExtension>(); }
        }

        public IAiTopBottom AiTopBottom
        {
            get { return InterfaceFactory?.GetInterface<IAiTopBottom>(); }
        }

        public IMagicWave MagicWave
        {
            get { return InterfaceFactory?.GetInterface<IMagicWave>(); }
        }

        public IMainCapital MainCapital
        {
            get { return InterfaceFactory?.GetInterface<IMainCapital>(); }
        }

        public IWebAppManager WebAppManager
        {
            get { return InterfaceFactory?.GetInterface<IWebAppManager>(); }
        }


        public IWebAppsData WebAppsData
        {
            get { return InterfaceFactory?.GetInterface<IWebAppsData>(); }
        }

        public IInputHelper InputHelper
        {
            get { return InterfaceFactory?.GetInterface<IInputHelper>(); }
        }

        public IHelpers Helpers
        {
            get { return InterfaceFactory?.GetInterface<IHelpers>(); }
        }

        public IStockNameRequestManager StockNameRequestManager
        {
            get { return InterfaceFactory?.GetInterface<IStockNameRequestManager>(); }
        }
        /// <summary>
        /// Reads back the Sdk static instance supplied by the resolver in RegisterInterface.
        /// </summary>
        public ITimeZoneMarketInfoService TimeZoneMarketInfoService
        {
            get
            {
                return InterfaceFactory?.GetInterface<ITimeZoneMarketInfoService>();
            }
        }

        public IHuaCodeManager HuaCodeManager
        {
            get { return InterfaceFactory?.GetInterface<IHuaCodeManager>(); }
        }
        public ITimeHelper TimeHelper
        {
            get { return InterfaceFactory?.GetInterface<ITimeHelper>(); }

        }

        public IIpcHelper IpcHelper
        {
            get { return InterfaceFactory?.GetInterface<IIpcHelper>(); }
        }

        public ITradeClientController TradeClientController
        {
            get { return InterfaceFactory?.GetInterface<ITradeClientController>(); }
        }

        public ITrendDetailsDataCache TrendDetailsDataCache
        {
            get { return InterfaceFactory?.GetInterface<ITrendDetailsDataCache>(); }
        }

        public ITradeDataManager TradeDataManager
        {
            get { return InterfaceFactory?.GetInterface<ITradeDataManager>(); }
        }

        public ITradeProtocolFactory TradeProtocolFactory
        {
            get { return InterfaceFactory?.GetInterface<ITradeProtocolFactory>(); }
        }


        public IRegisterHotKey RegisterHotKey
        {
            get { return InterfaceFactory?.GetInterface<IRegisterHotKey>(); }
        }


        public IBossKey BossKey
        {
            get{ return InterfaceFactory?.GetInterface<IBossKey>(); }
        }

        public IFormulas Formulas
        {
            get { return InterfaceFactory?.GetInterface<IFormulas>(); }
        }

        public ISystemConfig SystemConfig
        {
            get { return InterfaceFactory?.GetInterface<ISystemConfig>(); }
        }

        public IGridWidgetFactory GridWidgetFactory
        {
            get { return InterfaceFactory?.GetInterface<IGridWidgetFactory>(); }
        }

        public IBlockStockFunc BlockStockFunc
        {
            get { return InterfaceFactory?.GetInterface<IBlockStockFunc>(); }
        }
        /// <summary>
        /// The only property not routed through the factory. It is an auto-property that stays null
        /// until some caller assigns it, and RegisterInterface never touches it.
        /// </summary>
        public IBelongBlock BelongBlock
        {
            get; set;
        }

        /// <summary>
        /// Last of the factory-backed getters; like the rest, it returns null before
        /// RegisterInterface has stored a factory.
        /// </summary>
        public IStockWarnManager StockWarnManager
        {
            get { return InterfaceFactory?.GetInterface<IStockWarnManager>(); }
        }
    }
}
