using Privotec.Core;
using Privotec.Table.Core.Table.DataBase.Cells;
using System.ComponentModel;

namespace PrefabComponent.Business.HotSectors
{
    /// <summary>
    /// 热点板块表格项
    /// </summary>
    class HotSectorTableItem
    {
        /// <summary>
        /// The DisplayName text on each property is the column header the table shows; Privotec.Table
        /// reads it through System.ComponentModel, so renaming the property leaves the header
        /// unchanged.
        /// </summary>
        [DisplayName("代码")]
        public string Code { get; set; }
        /// <summary>
        /// Display name of the security; the Security object itself is kept separately in a
        /// DataOnly property.
        /// </summary>
        [DisplayName("名称")]
        public string Name { get; set; }
        /// <summary>
        /// Alert type as text; the numeric alert value behind it is WarnValue.
        /// </summary>
        [DisplayName("异动类型")]
        public string WarnType { get; set; }
        /// <summary>
        /// Opening-auction change, kept as a double beside the auction match price, amount and
        /// volume that follow.
        /// </summary>
        [DisplayName("竞价涨幅")]
        public double BidZf { get; set; }
        /// <summary>
        /// 匹配价
        /// </summary>
        [DisplayName("匹配价")]
        public double BidPrice { get; set; }
        /// <summary>
        /// 竞价金额
        /// </summary>
        [DisplayName("竞价金额")]
        public double BidAmount { get; set; }
        /// <summary>
        /// 竞价量
        /// </summary>
        [DisplayName("竞价量")]
        public double BidVolume { get; set; }

        /// <summary>
        /// 跌涨
        /// </summary>
        [DisplayName("涨幅")]
        public double RisePercent { get; set; }
        /// <summary>
        /// 昨日成交量
        /// </summary>
        [DisplayName("昨日成交量")]
        public double LastVolume { get; set; }
        /// <summary>
        /// 昨日成交额
        /// </summary>
        [DisplayName("昨日成交额")]
        public double LastAmount { get; set; }
        /// <summary>
        /// 证券
        /// </summary>
        [DataOnly]
        public Security Security { get; set; }
        /// <summary>
        /// 预警参数;对应业务逻辑里的预警值
        /// </summary>
        [DataOnly]
        public double WarnValue { get; set; }

        /// <summary>
        /// 字体前景色
        /// </summary>
        [DataOnly]
        public string Foreground { get; set; }
    }
}
