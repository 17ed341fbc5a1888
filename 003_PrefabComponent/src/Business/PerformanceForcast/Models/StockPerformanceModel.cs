/*
 * Holds one row of a stock's latest earnings record for a table, combining report data with quote
 * figures. Properties with a DisplayName caption are the visible columns. DataOnly properties
 * carry no caption and hold the extra values kept beside them: the security, market and org ids,
 * the low/high bounds and their year-on-year changes for each of the three profit figures, the
 * favourite and holding flags, and colours. IsPreviewType is computed on every read from
 * ForecastType, using a case-sensitive match on "preview", and a null type gives false. The
 * setters are plain auto-properties, so although the class derives from ObservableObject,
 * assigning a value raises no PropertyChanged by itself.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Privotec.Core;
using System;
using Privotec.Table.Core.Table.DataBase.Cells;

namespace PrefabComponent.Business.PerformanceForcast.Models
{
    /// <summary>
    /// 最新业绩数据模型（某只股票的最新业绩一条）
    /// </summary>
    public class StockPerformanceModel : ObservableObject
    {
        /// <summary>
        /// 代码
        /// </summary>
        [System.ComponentModel.DisplayName("代码")]
        public string Code { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [System.ComponentModel.DisplayName("名称")]
        public string Name { get; set; }

        /// <summary>
        /// 报告期
        /// </summary>
        [System.ComponentModel.DisplayName("报告期")]
        public string ReportPeriod { get; set; }

        /// <summary>
        /// 预告类型(preview预告,latest快报)
        /// </summary>
        [System.ComponentModel.DisplayName("公告类型")]
        public string ForecastType { get; set; }

        /// <summary>
        /// 预告类型(预增/预减/等)
        /// </summary>
        [System.ComponentModel.DisplayName("业绩类型")]
        public string PerformanceType { get; set; }

        /// <summary>
        /// 通知日期
        /// </summary>
        [System.ComponentModel.DisplayName("公告日期")]
        public string DeclareDate { get; set; }

        /// <summary>
        /// 归母净利润
        /// </summary>
        [System.ComponentModel.DisplayName("归母净利润")]
        public double? ParentHolderNetProfit { get; set; }

        /// <summary>
        /// 归母净利润同比
        /// </summary>
        [System.ComponentModel.DisplayName("归母净利润同比")]
        public double? ParentHolderNetProfitYoy { get; set; }

        /// <summary>
        /// 扣非净利润
        /// </summary>
        [System.ComponentModel.DisplayName("扣非净利润")]
        public double? DeductNonRecurringNetProfit { get; set; }

        /// <summary>
        /// 扣非净利润同比
        /// </summary>
        [System.ComponentModel.DisplayName("扣非净利润同比")]
        public double? DeductNonRecurringNetProfitYoy { get; set; }

        /// <summary>
        /// 营业收入
        /// </summary>
        [System.ComponentModel.DisplayName("营业收入")]
        public double? OperatingIncome { get; set; }

        /// <summary>
        /// 营业收入同比
        /// </summary>
        [System.ComponentModel.DisplayName("营业收入同比")]
        public double? OperatingIncomeYoy { get; set; }

        /// <summary>
        /// 二级行业
        /// </summary>
        [System.ComponentModel.DisplayName("所属行业")]
        public string SecondIndustry { get; set; }

        /// <summary>
        /// 标的
        /// </summary>
        [DataOnly]
        public Security Security { get; set; }

        /// <summary>
        /// 市场ID
        /// </summary>
        [DataOnly]
        public string MarketId { get; set; }

        /// <summary>
        /// 机构ID
        /// </summary>
        [DataOnly]
        public string OrgId { get; set; }
        /// <summary>
        /// 区间下限
        /// </summary>
        [DataOnly]
        public double? ParentHolderNetProfitLowBound { get; set; }

        /// <summary>
        /// 区间上限
        /// </summary>
        [DataOnly]
        public double? ParentHolderNetProfitHighBound { get; set; }

        /// <summary>
        /// 区间变动下限
        /// </summary>
        [DataOnly]
        public double? ParentHolderNetProfitLowBoundYoy { get; set; }

        /// <summary>
        /// 区间变动上限
        /// </summary>
        [DataOnly]
        public double? ParentHolderNetProfitHighBoundYoy { get; set; }

        /// <summary>
        /// 区间下限
        /// </summary>
        [DataOnly]
        public double? DeductNonRecurringNetProfitLowBound { get; set; }

        /// <summary>
        /// 区间上限
        /// </summary>
        [DataOnly]
        public double? DeductNonRecurringNetProfitHighBound { get; set; }

        /// <summary>
        /// 区间变动下限
        /// </summary>
        [DataOnly]
        public double? DeductNonRecurringNetProfitLowBoundYoy { get; set; }

        /// <summary>
        /// 区间变动上限
        /// </summary>
        [DataOnly]
        public double? DeductNonRecurringNetProfitHighBoundYoy { get; set; }

        /// <summary>
        /// 区间下限
        /// </summary>
        [DataOnly]
        public double? OperatingIncomeLowBound { get; set; }

        /// <summary>
        /// 区间上限
        /// </summary>
        [DataOnly]
        public double? OperatingIncomeHighBound { get; set; }

        /// <summary>
        /// 区间变动下限
        /// </summary>
        [DataOnly]
        public double? OperatingIncomeLowBoundYoy { get; set; }

        /// <summary>
        /// 区间变动上限
        /// </summary>
        [DataOnly]
        public double? OperatingIncomeHighBoundYoy { get; set; }

        /// <summary>
        /// 是否为预告数据
        /// </summary>
        [DataOnly]
        public bool IsPreviewType => ForecastType == "preview";

        /// <summary>
        /// 是否自选股
        /// </summary>
        [DataOnly]
        public bool IsFavouriateStock { get; set; }

        /// <summary>
        /// 是否持仓
        /// </summary>
        [DataOnly]
        public bool IsHoldStock { get; set; }

        /// <summary>
        /// 标记颜色
        /// </summary>
        [DataOnly]
        public string MarkColor { get; set; }

        /// <summary>
        /// 字体颜色
        /// </summary>
        [DataOnly]
        public string Foreground { get; set; }

        /// <summary>
        /// 昨收价
        /// </summary>
        [DataOnly]
        public double? PreClose { get; set; }

        /// <summary>
        /// The price starts as NaN, not null, so HasValue is true on a fresh instance and a null
        /// check will not flag it as missing; test with double.IsNaN instead. NaN also compares
        /// unequal to everything, itself included. PreClose above has no initializer and starts as
        /// null, so the two quote fields signal an absent value in different ways.
        /// </summary>
        [System.ComponentModel.DisplayName("现价")]
        public double? Price
        { get; set; } = Double.NaN;

        /// <summary>
        /// Like Price, total market value defaults to NaN rather than null, so any arithmetic on it
        /// before a real value is set gives NaN, for example NaN divided by 1e8 is still NaN.
        /// </summary>
        [System.ComponentModel.DisplayName("总市值")]
        public double? MarketCapitalization
        { get; set; } = Double.NaN;

        /// <summary>
        /// Static price-earnings ratio, also NaN until assigned; sorting or comparing rows on it
        /// must handle NaN explicitly, because every comparison with NaN is false.
        /// </summary>
        [System.ComponentModel.DisplayName("市盈(静)")]
        public double? StaticPriceEarnings
        { get; set; } = Double.NaN;

        /// <summary>
        /// Dynamic price-earnings ratio, defaulting to NaN like the other three quote columns,
        /// which sets these four apart from the nullable report figures that start as null.
        /// </summary>
        [System.ComponentModel.DisplayName("市盈(动)")]
        public double? PriceEarningRatioNew
        { get; set; } = Double.NaN;
    }
}
