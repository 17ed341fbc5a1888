namespace Privotec.Context
{
    /// <summary>
    /// Holder of the watch-list, block and stock helper services.
    /// </summary>
    public interface IMiscHelper : IPrivotecInterface
    {
        ISelfBlockManager SelfBlockManager { get; }
        ISelfStockManager SelfStockManager { get; }
        IStockLink StockLink { get; }
        IStockNameCache StockNameCache { get; }
        ITimeZoneMarketInfoService TimeZoneMarketInfoService { get; }
    }
}
