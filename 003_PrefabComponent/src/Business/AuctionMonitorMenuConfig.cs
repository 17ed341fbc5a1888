/*
 * Defines the fixed menu entries of the auction monitor: a view model pairing a menu type with
 * localization keys and display text, and a static list holding three entries built from it, one
 * for each type shown.
 */
using System.Collections.Generic;

namespace PrefabComponent.Business
{
    public class AuctionMonitorMenuItemViewModel
    {
        public AuctionMonitorMenuType AuctionMonitorMenuType { get; set; }
        public string MenuItemHeaderKey { get; set; }
        public string CbasContent { get; set; }
        public string TitleKey { get; set; }
    }

    public  class AuctionMonitorMenuConfig
    {
       /// <summary>
       /// Only the reference is readonly, so the list and its items stay mutable, and a change made
       /// by any caller is seen by every other user of this shared static.
       /// </summary>
       public static readonly List<AuctionMonitorMenuItemViewModel> MenuConfigs = new()
        {
            new AuctionMonitorMenuItemViewModel
            {
                TitleKey = "Auction.Monitor.Title.SelfBlock",
                AuctionMonitorMenuType = AuctionMonitorMenuType.SelfBlock,
                MenuItemHeaderKey = "Auction.Monitor.SelfBlock",
                CbasContent = "自选板块"
            },
             new AuctionMonitorMenuItemViewModel
            {
                TitleKey = "Auction.Monitor.Title.SelfStock",
                AuctionMonitorMenuType = AuctionMonitorMenuType.SelfStock,
                MenuItemHeaderKey = "Auction.Monitor.SelfStock",
                CbasContent = "自选股"
            },
              new AuctionMonitorMenuItemViewModel
            {
                TitleKey = "Auction.Monitor.Title.HSAStock",
                AuctionMonitorMenuType = AuctionMonitorMenuType.HSStockA,
                MenuItemHeaderKey = "Auction.Monitor.HSAStock",
                CbasContent = "沪深A股"
            }
        };
    }
}
