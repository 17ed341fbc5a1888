/*
 * Holds the chosen query type, which defaults to the limit-up key.
 */
namespace PrefabComponent.Business.AuctionLimitBoard
{
    class AuctionLimitSettingViewModel
    {
        public string QueryType { get; set; } = "AuctionLimitBoard.LimitUp";
    }
}
