using Privotec.Core;

namespace PrefabComponent.Business.HotSectors
{
    /// <summary>
    /// One row of the hot sectors panel; the three counts are held as display strings, unlike the
    /// integer counts in HotSectorsBlockInfo.
    /// </summary>
    public class HotSectorsDataModel
    {
        /// <summary>
        /// 活跃度
        /// </summary>
        public double Bullish { get; set; }

        /// <summary>
        /// 盘口
        /// </summary>
        public double AuctionRisePercent { get; set; }

        /// <summary>
        /// 涨幅统计
        /// </summary>
        public string RiseCount { get; set; }

        /// <summary>
        /// 平盘统计
        /// </summary>
        public string FlatCount { get; set; }

        /// <summary>
        /// 跌幅统计
        /// </summary>
        public string FallCount { get; set; }

        /// <summary>
        /// The security this row stands for.
        /// </summary>
        public Security Security { get; set; }

        public string Name { get; set; }
    }
}
