/*
 * Fixed option lists for the performance-forecast filter drop-downs, one static class per filter,
 * each a list of ComboBoxItemModel entries built once during static initialization and shared by
 * every caller. Each list starts with an "all" entry. The readonly fields cannot be reassigned,
 * but the lists and their items stay mutable. ReportPeriodModel is a separate plain shape for a
 * report period with its own default flag.
 */
using System.Collections.Generic;

namespace PrefabComponent.Business.PerformanceForcast
{
    /// <summary>
    /// 业绩预告筛选配置 - 预告类型
    /// </summary>
    public static class PerformanceTypeConfig
    {
        /// <summary>
        /// Only the "all" entry carries IsDefault here; the other Values are the category names
        /// themselves rather than codes.
        /// </summary>
        public static readonly List<ComboBoxItemModel> Items = new()
        {
            new ComboBoxItemModel { Text = "PerformanceForcast.PerformanceTypeAll", Value = "all", IsDefault = true },
            new ComboBoxItemModel { Text = "PerformanceForcast.PerformanceTypeLargeIncrease", Value = "盈利大增" },
            new ComboBoxItemModel { Text = "PerformanceForcast.PerformanceTypeSlightIncrease", Value = "盈利略增" },
            new ComboBoxItemModel { Text = "PerformanceForcast.PerformanceTypeTurnProfit", Value = "扭亏为盈" },
            new ComboBoxItemModel { Text = "PerformanceForcast.PerformanceTypeLargeDecrease", Value = "盈利大减" },
            new ComboBoxItemModel { Text = "PerformanceForcast.PerformanceTypeSlightDecrease", Value = "盈利略降" },
            new ComboBoxItemModel { Text = "PerformanceForcast.PerformanceTypeContinuousLoss", Value = "持续亏损" },
            new ComboBoxItemModel { Text = "PerformanceForcast.PerformanceTypeOther", Value = "其它" }
        };
    }

    /// <summary>
    /// 业绩预告筛选配置 - 利润区间
    /// </summary>
    public static class ProfitRangeConfig
    {
        /// <summary>
        /// Unlike PerformanceTypeConfig and ReportTypeConfig, every entry here, "all" included, has
        /// IsDefault set to true; the other Values mirror their Text keys, e.g. ProfitRange0To50
        /// with range_0_50.
        /// </summary>
        public static readonly List<ComboBoxItemModel> Items = new()
        {
            new ComboBoxItemModel { Text = "PerformanceForcast.ProfitRangeAll", Value = "all", IsDefault = true },
            new ComboBoxItemModel { Text = "PerformanceForcast.ProfitRangeLess0", Value = "less_0", IsDefault = true },
            new ComboBoxItemModel { Text = "PerformanceForcast.ProfitRange0To50", Value = "range_0_50", IsDefault = true },
            new ComboBoxItemModel { Text = "PerformanceForcast.ProfitRange50To100", Value = "range_50_100", IsDefault = true },
            new ComboBoxItemModel { Text = "PerformanceForcast.ProfitRangeGreater100", Value = "greater_100", IsDefault = true }
        };
    }

    /// <summary>
    /// 业绩预告筛选配置 - 报告类型
    /// </summary>
    public static class ReportTypeConfig
    {
        /// <summary>
        /// Values are lower-case words, and only "all" is flagged default.
        /// </summary>
        public static readonly List<ComboBoxItemModel> Items = new()
        {
            new ComboBoxItemModel { Text = "PerformanceForcast.ReportTypeAll", Value = "all", IsDefault = true },
            new ComboBoxItemModel { Text = "PerformanceForcast.ReportTypeNotice", Value = "notice" },
            new ComboBoxItemModel { Text = "PerformanceForcast.ReportTypeExpress", Value = "express" },
            new ComboBoxItemModel { Text = "PerformanceForcast.ReportTypePreview", Value = "preview" }
        };
    }

    /// <summary>
    /// 股票类型配置
    /// </summary>
    public static class StockTypeConfig
    {
        /// <summary>
        /// As in ProfitRangeConfig, all five entries are flagged IsDefault; the four non-"all"
        /// Values are numeric codes kept as strings, so they compare as text.
        /// </summary>
        public static readonly List<ComboBoxItemModel> Items = new()
        {
            new ComboBoxItemModel { Text = "PerformanceForcast.StockTypeAll", Value = "all", IsDefault = true },
            new ComboBoxItemModel { Text = "PerformanceForcast.StockTypeMainBoard", Value = "216001", IsDefault = true },
            new ComboBoxItemModel { Text = "PerformanceForcast.StockTypeStar", Value = "216011", IsDefault = true },
            new ComboBoxItemModel { Text = "PerformanceForcast.StockTypeGrowth", Value = "216003", IsDefault = true },
            new ComboBoxItemModel { Text = "PerformanceForcast.StockTypeBSE", Value = "216049", IsDefault = true }
        };
    }

    /// <summary>
    /// 下拉框选项模型
    /// </summary>
    public class ComboBoxItemModel
    {
        /// <summary>
        /// In every list above Text holds a dotted key such as PerformanceForcast.ProfitRangeAll,
        /// while Value holds the choice's code or name.
        /// </summary>
        public string Text { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// Defaults to false, and several entries of one list may be true at once.
        /// </summary>
        public bool IsDefault { get; set; }
    }

    /// <summary>
    /// 报告期模型
    /// </summary>
    public class ReportPeriodModel
    {
        /// <summary>
        /// Report and ReportName are plain strings with no format enforced here.
        /// </summary>
        public string Report { get; set; }
        public string ReportName { get; set; }
        public bool IsDefault { get; set; }
    }
}
