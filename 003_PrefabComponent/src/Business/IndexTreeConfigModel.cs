using System;

using Privotec.DataModel.Business;

namespace PrefabComponent.Business
{
    /// <summary>
    /// Picks the sector groups that the domestic and Hong Kong index trees are built from.
    /// </summary>
    public class IndexTreeConfigModel
    {
        /// <summary>
        /// 指数下标
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// A股市场行业板块Id，根据实际数据库地址设置
        /// </summary>
        public int HSBlockID { get; set; } = Blocks.ths_hszs_bk.id;

        /// <summary>
        /// 港股申万行业板块Id，根据实际数据库地址设置
        /// </summary>
        public int HKBlockID { get; set; } = Blocks.HK_THS.id;
    }
    /// <summary>
    /// Pairs the domestic and Hong Kong sector for one entry, tied together by NameKey.
    /// </summary>
    public class BlockInfo
    {
        /// <summary>
        /// A股板块信息
        /// </summary>
        public Privotec.Core.Block AshreBlock { get; set; }

        /// <summary>
        /// 港股板块信息
        /// </summary>
        public Privotec.Core.Block HkBlock { get; set; }

        /// <summary>
        /// 名称key,相当于唯一标识此板块
        /// </summary>
        public string NameKey { get; set; }
    }
}
