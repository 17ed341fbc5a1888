namespace Privotec.Context
{
    /// <summary>
    /// Holder of the business services.
    /// </summary>
    public interface IAppBusiness : IPrivotecInterface
    {
        IMarketTimeManager MarketTimeManager { get; }
        IStockQuery StockQuery { get; }
        IClientContextManager ClientContextManager { get; }
    }
}
