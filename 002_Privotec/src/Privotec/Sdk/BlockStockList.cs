/*
 * Holds an ordered list of block entries with a dirty flag, bChanged, that records edits and
 * reorders. Add, Remove, Sort and Sort(ids) set the flag. Clear, SortWithoutStateChanged and Add
 * with changed false leave it as it is, and this class never sets it back to false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privotec.Core.Protocols;

namespace Privotec.Sdk
{
    /// <summary>
    /// 板块股票列表
    /// </summary>
    class BlockStockList
    {
        public List<BlockStockSubItem> blocklist = new List<BlockStockSubItem>();

        #region 构造函数
        public BlockStockList()
        {
        }
        #endregion

        #region 变量
        public bool bChanged
        {
            get;
            set;
        }

        public long Version
        {
            get;
            set;
        }
        #endregion

        #region API
        public void Clear()
        {
            blocklist.Clear();
        }

        public void Sort()
        {
            this.bChanged = true;
            blocklist.Sort();
        }

        public void SortWithoutStateChanged(List<int> ids)
        {
            // Orders entries with a comparer built from the given id list, and does not mark the
            // list as changed.
            var comparer = new BlockStockListCoparision(ids);
            this.blocklist.Sort(comparer);
        }

        public void Sort(List<int> ids)
        {
            this.bChanged = true;
            var comparer = new BlockStockListCoparision(ids);
            this.blocklist.Sort(comparer);
        }

        public void Add(BlockStockSubItem item,bool changed)
        {
            if (changed)
            {
                this.bChanged = true;
            }

            this.blocklist.Add(item);
        }

        public void Add(BlockStockSubItem item)
        {
            this.Add(item, true);
        }

        public void Remove(BlockStockSubItem item)
        {
            if(item == null)
            {
                return;
            }

            // The flag is set even when the item is not in the list and nothing is removed.
            this.bChanged = true;
            this.blocklist.Remove(item);
            Logger.Info($"remove block:{item.id}", true);
        }

        /// <summary>
        /// 取股票个数
        /// </summary>
        /// <returns></returns>
        public int GetCount()
        {
            return blocklist.Count;
        }

        public bool Exis(BlockStockSubItem item)
        {
            // IndexOf matches with the item's Equals, which is reference equality unless
            // BlockStockSubItem overrides it.
            return this.blocklist.IndexOf(item) >= 0;
        }

        public List<BlockStockSubItem> GetList()
        {
            if(blocklist.Count <= 0)
            {
                return new List<BlockStockSubItem>();
            }

            // GetRange returns a shallow copy, so callers can add or remove entries without
            // changing blocklist, but the items themselves are shared.
            return blocklist.GetRange(0, blocklist.Count);
        }

        /// <summary>
        /// Counts entries with id 232 or more, so ids below that, including 35 to 42, are not
        /// counted.
        /// </summary>
        public int GetUnSystemBlockCount()
        {
            //返回非策略板块,
            return blocklist.Where(item => item.id >= SelfAndStrategyBlockId.PartTwoStartId).Count();
        }
        #endregion

    }
}
