/*
 * Holds one row of an auction limit board table as a plain property bag. Each captioned property
 * carries a DisplayName attribute from System.ComponentModel that gives its Chinese column
 * caption. The uncaptioned ones (ImbalanceColor, Foreground and the two Security references) carry
 * DataOnly instead.
 */
using System.ComponentModel;
using Privotec.Core;
using Privotec.Table.Core.Table.DataBase.Cells;

namespace PrefabComponent.Business.AuctionLimitBoard
{
    class AuctionLimitBoardTableItem
    {
        [DisplayName("代码")]
        public string Code { get; set; }
        [DisplayName("名称")]
        public string Name { get; set; }
        [DisplayName("未匹配金额")]
        public double Imbalance { get; set; }
        [DataOnly]
        public double ImbalanceColor { get; set; }
        [DisplayName("竞价涨幅")]
        public double BidZf { get; set; }
        [DisplayName("最关联板块")]
        public string RelateBlock { get; set; }
        [DisplayName("涨幅")]
        public double RisePercent { get; set; }
        [DisplayName("匹配价")]
        public double BidPrice { get; set; }
        [DisplayName("竞价金额")]
        public double BidAmount { get; set; }
        [DisplayName("竞价量")]
        public double BidVolume { get; set; }
        [DisplayName("昨日成交量")]
        public double LastVolume { get; set; }
        [DisplayName("昨日成交额")]
        public double LastAmount { get; set; }
        [DataOnly]
        public string Foreground { get; set; }
        [DataOnly]
        public Security Security { get; set; }
        /// <summary>
        /// BlockSecurity starts as Security.BadSecurity, so it is never null before a block
        /// security is assigned, unlike Security, which has no initializer.
        /// </summary>
        [DataOnly]
        public Security BlockSecurity { get; set; } = Security.BadSecurity;
    }
}
