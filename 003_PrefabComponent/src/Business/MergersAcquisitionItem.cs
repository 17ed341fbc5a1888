using Privotec.Core;
using Privotec.Table.Core.Table.DataBase.Cells;
using System.Collections.Generic;
using System.ComponentModel;

namespace PrefabComponent.Business
{
    /// <summary>
    /// 并购重组的数据类
    /// </summary>
    public class MergersAcquisitionItem
    {
        /// <summary>
        /// 证券ID
        /// </summary>
        [DataOnly]
        public string Id { get; set; }

        /// <summary>
        /// 证券编号
        /// </summary>
        [DataOnly]
        public string NumberId { get; set; }

        /// <summary>
        /// 证券代码
        /// </summary>
        [DisplayName("代码")]
        public string Code { get; set; }

        /// <summary>
        /// 证券名称
        /// </summary>
        [DisplayName("名称")]
        public string Name { get; set; }

        /// <summary>
        /// 市场ID
        /// </summary>
        [DataOnly]
        public string Market { get; set; }

        /// <summary>
        /// Not shown as a column; it is kept as data only.
        /// </summary>
        [DataOnly]
        public string OrgId { get; set; }

        /// <summary>
        ///证券
        /// </summary>
        [DataOnly]
        public Security Security { get; set; }

        /// <summary>
        /// 涨幅
        /// </summary>
        [DisplayName("涨幅")]
        public double RisePercent { get; set; }

        /// <summary>
        /// 是否为自选股
        /// </summary>
        [DataOnly]
        public bool IsFavouriateStock { get; set; }

        /// <summary>
        /// 是否持有
        /// </summary>
        [DataOnly]
        public bool IsHoldStock { get; set; }

        /// <summary>
        /// 标记颜色
        /// </summary>
        [DataOnly]
        public string MarkColor { get; set; }

        /// <summary>
        /// 名称颜色
        /// </summary>
        [DataOnly]
        public string Foreground { get; set; }

        /// <summary>
        /// 当前阶段（筹划中）
        /// </summary>
        [DisplayName("当前阶段")]
        public string CurStage { get; set; }

        /// <summary>
        /// 并购方式 （背景：重组中）
        /// </summary>
        [DisplayName("重组方式")]
        public string MaMethod { get; set; }

        /// <summary>
        /// 首次公告日期
        /// </summary>
        [DisplayName("首次公告")]
        public string FirstDate { get; set; }

        /// <summary>
        ///最新公告日期 （停牌起始日期）
        /// </summary>
        [DisplayName("最新公告")]
        public string LatestDate { get; set; }

        /// <summary>
        /// 标的
        /// </summary>
        [DisplayName("交易标的")]
        public string TradeName { get; set; }

        /// <summary>
        /// 流程Code（设置背景颜色）
        /// </summary>
        [DataOnly]
        public string ProcessCode { get; set; }

        /// <summary>
        /// 是否被关注
        /// </summary>
        [DataOnly]
        public bool Followed { get; set; }

        /// <summary>
        /// 标签
        /// </summary>
        [DataOnly]
        public List<string> Label { get; set; }
        #region  重写比较方法

        /// <summary>
        /// Identity is the Id alone, so two rows with different prices, stages or dates but the
        /// same Id are equal. Collections and lookups therefore treat a refreshed row as the same
        /// entry as the old one.
        /// </summary>
        public override bool Equals(object obj)
        {
            // A null or a different type gives null here and so compares unequal. A subclass
            // instance still passes the cast.
            var temp = obj as MergersAcquisitionItem;
            // When both Ids are null the rows compare equal, because string equality treats two
            // nulls as the same.
            return temp != null && temp.Id == this.Id;
        }

        /// <summary>
        /// This must stay in step with Equals: equal Ids give equal hashes, and a null Id hashes to
        /// 0. Changing Id while the row sits in a HashSet or dictionary strands it under the old
        /// hash.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Id?.GetHashCode() ?? 0;
        }

        #endregion
    }
}
