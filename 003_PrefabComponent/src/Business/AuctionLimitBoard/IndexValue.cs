namespace PrefabComponent.Business.AuctionLimitBoard
{
    /// <summary>
    /// One value of an index in LimitBoardData.Values; no member of it is read.
    /// </summary>
    class IndexValue
    {
    }
}
