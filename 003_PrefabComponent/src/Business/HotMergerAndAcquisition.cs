/*
 * Holds the fields of one merger-and-acquisition entry as a row item, plus an event argument type
 * that carries a stock code, a market and a merger identifier. Captions come from DisplayName
 * attributes, and some properties are marked DataOnly.
 */
using Privotec.Core;
using Privotec.Core.Ioc;
using Privotec.Enumeration;
using Privotec.Enumeration.Extension;
using Privotec.Table.Core.Property;
using Privotec.Table.Core.Table.DataBase.Cells;
using Privotec.Table.Core.Table.DataBase.Row;
using System;
using System.Collections.Immutable;
using System.ComponentModel;

namespace PrefabComponent.Business
{
    public class HotMergerAcquisitionItem 
    {
        /// <summary>
        /// Security and Code share the same DisplayName caption, but only Security is also marked
        /// DataOnly.
        /// </summary>
        [DisplayName("代码")]
        [DataOnly]
        public Security Security { get; set; }

        [DisplayName("代码")]
        public string Code { get; set; }

        [DisplayName("名称")]
        public string Name { get; set; }

        [DisplayName("涨幅")]
        public double RisePercent { get; set; }

        [DisplayName("当前阶段")]
        public string CurStage { get; set; }

        [DisplayName("并购要点")]
        public string MergerLabel { get; set; }

        /// <summary>
        /// Both announcement dates are kept as strings, so nothing here parses, validates or orders
        /// them.
        /// </summary>
        [DisplayName("首次公告")]
        public string FirstDate { get; set; }

        [DisplayName("最新公告")]
        public string LatestDate { get; set; }

        [DisplayName("最新公告标题")]
        public string AnnouncenmentTitle { get; set; }

        /// <summary>
        /// These last four properties carry DataOnly and have no DisplayName caption.
        /// </summary>
        [DataOnly]
        public bool IsFavouriateStock { get; set; }

        [DataOnly]
        public bool IsHoldStock { get; set; }

        [DataOnly]
        public string MarkColor { get; set; }

        [DataOnly]
        public string Foreground { get; set; }
    }


    /// <summary>
    /// All three values are plain settable strings; nothing here requires any of them to be set or
    /// checks their format.
    /// </summary>
    public class MergerAcquisitionEventArgs : EventArgs
    {
        public string Code { get; set; }
        public string Market { get; set; }
        public string MergersId { get; set; }
    }
}
