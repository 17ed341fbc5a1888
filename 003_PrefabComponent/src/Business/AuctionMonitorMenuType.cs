namespace PrefabComponent.Business
{
    /// <summary>
    /// The stock range an auction monitor menu entry stands for.
    /// </summary>
    public enum AuctionMonitorMenuType
    {
        SelfBlock,
        SelfStock,
        HSStockA,
    }
}
