/*
 * Serves as the IAppBusiness service locator. RegisterInterfaces stores the factory, adds
 * resolvers for the market-time manager and the stock query, and registers this object. After
 * that, each property does a fresh GetInterface lookup on that factory. Unlike the Misc helper,
 * this class dereferences the factory without null checks, so RegisterInterfaces must be called
 * with a non-null factory before any property is read.
 */
using Privotec.Context;
using Privotec.Util;

namespace Privotec.ContextImpl
{
    class AppBusinessImpl : Singleton<AppBusinessImpl>, Privotec.Context.IAppBusiness
    {
        public void RegisterInterfaces(IInterfaceFactory interfaceFactory)
        {
            this.InterfaceFactory = interfaceFactory;


            // A null factory throws a NullReferenceException here, before any registration takes
            // place.
            interfaceFactory.AddInterfaceResolver<IMarketTimeManager>(() => Singleton<MarketTimeManager>.GetInstance());
            interfaceFactory?.AddInterfaceResolver<IStockQuery>(() => { return StockQueryImpl.GetInstance(); });
            // Makes this singleton retrievable from the factory as Privotec.Context.IAppBusiness.
            interfaceFactory.AddInterfaceInstance<Privotec.Context.IAppBusiness>(this);
        }

        /// <summary>
        /// Private and set only in RegisterInterfaces; reading any property before then throws a
        /// NullReferenceException.
        /// </summary>
        IInterfaceFactory InterfaceFactory { get; set; }

        /// <summary>
        /// Returns the MarketTimeManager singleton through the resolver registered above;
        /// StockQuery likewise reads back the StockQueryImpl resolver.
        /// </summary>
        public IMarketTimeManager MarketTimeManager
        {
            get { return InterfaceFactory.GetInterface<IMarketTimeManager>(); }
        }

        public IStockQuery StockQuery
        {
            get { return InterfaceFactory.GetInterface<IStockQuery>(); }
        }

        public IBlockManager BlockManager
        {
            get { return InterfaceFactory.GetInterface<IBlockManager>(); }
        }

        public IIndustryManager IndustryManager
        {
            get { return InterfaceFactory.GetInterface<IIndustryManager>(); }
        }

        public IConceptManager ConceptManager
        {
            get { return InterfaceFactory.GetInterface<IConceptManager>(); }
        }

        public IThsIndexManager ThsIndexManager
        {
            get { return InterfaceFactory.GetInterface<IThsIndexManager>(); }
        }

        public IRegionIndexManager RegionIndexManager
        {
            get { return InterfaceFactory.GetInterface<IRegionIndexManager>(); }
        }

        public IWindDirectionManager WindDirectionManager
        {
            get { return InterfaceFactory.GetInterface<IWindDirectionManager>(); }
        }

        public IRelatedSecurityManager RelatedSecurityManager
        {
            get { return InterfaceFactory.GetInterface<IRelatedSecurityManager>(); }
        }

        public ILimitStateManager LimitStateManager
        {
            get { return InterfaceFactory.GetInterface<ILimitStateManager>(); }
        }

        public ISecurityBelongTo SecurityBelongTo
        {
            get { return InterfaceFactory.GetInterface<ISecurityBelongTo>(); }
        }

        public IMultiStock MultiStock
        {
            get { return InterfaceFactory.GetInterface<IMultiStock>(); }
        }

        public IClawManager ClawManager
        {
            get { return InterfaceFactory.GetInterface<IClawManager>(); }
        }

        public IClientContextManager ClientContextManager
        {
            // Like every getter here, the lookup runs on each read, and nothing is cached in this
            // class.
            get { return InterfaceFactory.GetInterface<IClientContextManager>(); }
        }
    }
}
