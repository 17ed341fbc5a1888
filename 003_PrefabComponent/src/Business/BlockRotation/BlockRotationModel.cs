/*
 * Plain data models for block rankings: a dated list of hot-block entries, and a per-security
 * record of ranking counts.
 */
using Privotec.Core;
using System;
using System.Collections.Generic;
using System.Web;

namespace PrefabComponent.Business.BlockRotation
{
    //读取板块排行数据model
    public class HotspotsBlock
    {
        public DateTime Date { get; set; }   // 日期  
        /// <summary>
        /// Starts as an empty list, so a new instance can be appended to without a null check.
        /// </summary>
        public List<HotBlockInfo> HotBlockInfo { get; set; } = new List<HotBlockInfo>();  // 热门强弱板块排行
    }

    public class BlockRankFrequency
    {
        public Security Security { get; set; }  // 证券信息
        public int RankFrequency { get; set; }  // 排名频次
        public int RankNumber { get; set; } // 排名次数
        public string Name { get; set; }  // 排名
        // 背景色
        public string BackgroundKey { get; set; }
    }
}
