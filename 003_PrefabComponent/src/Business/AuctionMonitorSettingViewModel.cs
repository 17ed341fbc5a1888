/*
 * Holds plain data shapes for auction monitor settings: the chosen menu type with a block config
 * string, plus an internal block description.
 */
using System;

namespace PrefabComponent.Business
{
    public class AuctionMonitorSettingViewModel
    {
        public AuctionMonitorMenuType AuctionMonitorMenuType { get; set; }

        public string SelfBlockConfig { get; set; }
    }

    internal class AuctionBlockConfig
    {
        public string BlockId { get; set; }

        public string Name { get; set; }

        public string Type { get; set; }

        public string Question { get; set; }
    }
}
