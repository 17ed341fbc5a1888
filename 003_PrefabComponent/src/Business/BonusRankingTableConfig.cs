/*
 * Defines the fixed column layout for a dividend ranking table. The nested ColumnDefinition type
 * bundles a column's id, header caption, width, FlexiTable foreground and text schemes, and an
 * optional quote field, and GetColumnDefinitions fills nineteen of them in display order. The
 * class holds no state: each call builds a brand-new list and new definition objects, so a caller
 * can reorder, resize or drop entries without affecting what later calls return. Nothing here
 * reads live quotes or draws cells. The schemes and quote fields are only descriptors that the
 * table code consuming this list applies.
 */
using PrefabComponent.ComplexPrefab.FlexiTable;
using System.Collections.Generic;

namespace PrefabComponent.Business
{
    /// <summary>
    /// 分红排名表格配置类
    /// </summary>
    public static class BonusRankingTableConfig
    {
        /// <summary>
        /// 列定义类
        /// </summary>
        public class ColumnDefinition
        {
            /// <summary>
            /// 列ID
            /// </summary>
            public string ColumnId { get; set; }

            /// <summary>
            /// 列显示标题
            /// </summary>
            public string HeaderText { get; set; }

            /// <summary>
            /// 列宽度
            /// </summary>
            public double Width { get; set; }

            /// <summary>
            /// 颜色方案
            /// </summary>
            public ForegroundScheme ColorScheme { get; set; }

            /// <summary>
            /// 文本方案
            /// </summary>
            public TextScheme TextScheme { get; set; }

            /// <summary>
            /// 关联的行情字段（可选）
            /// </summary>
            public Privotec.Core.QuoteField QuoteField { get; set; }
        }

        /// <summary>
        /// 获取分红排名表格的列定义
        /// </summary>
        /// <returns>列定义列表</returns>
        public static List<ColumnDefinition> GetColumnDefinitions()
        {
            return new List<ColumnDefinition>
            {
                new ColumnDefinition
                {
                    // The Code and Name entries set no QuoteField, so that property keeps the
                    // default value of Privotec.Core.QuoteField. These two are the only columns in
                    // the list without an associated quote field, and code that reads QuoteField
                    // has to allow for that default on them. Every ColumnDefinition property has a
                    // public setter and each call returns fresh objects, so a caller that needs a
                    // different caption, width or scheme can change the returned entry directly
                    // without editing this table. Such changes affect only the list that caller
                    // received. Edits made here, by contrast, change the default layout for
                    // everyone who calls GetColumnDefinitions.
                    ColumnId = "Code",
                    HeaderText = "代码",
                    Width = 80,
                    ColorScheme = ForegroundScheme.Custom,
                    TextScheme = TextScheme.Text
                },
                new ColumnDefinition
                {
                    ColumnId = "Name",
                    HeaderText = "名称",
                    Width = 92,
                    ColorScheme = ForegroundScheme.Custom,
                    TextScheme = TextScheme.Text
                },
                new ColumnDefinition
                {
                    ColumnId = "ChangePercent",
                    HeaderText = "涨幅",
                    Width = 68,
                    ColorScheme = ForegroundScheme.RiseFallByZero,
                    TextScheme = TextScheme.Percentage,
                    QuoteField = Privotec.DataModel.Business.QuoteFields.rise_percentage
                },
                new ColumnDefinition
                {
                    ColumnId = "DividendYield",
                    HeaderText = "股息率",
                    Width = 114,
                    ColorScheme = ForegroundScheme.Macro,
                    TextScheme = TextScheme.Percentage,
                    QuoteField = Privotec.DataModel.Business.QuoteFields.PMGXL
                },
                new ColumnDefinition
                {
                    ColumnId = "PayoutRatio",
                    HeaderText = "股利支付率",
                    Width = 105,
                    ColorScheme = ForegroundScheme.Macro,
                    TextScheme = TextScheme.Percentage,
                    QuoteField = Privotec.DataModel.Business.QuoteFields.PMGXL
                },
                new ColumnDefinition
                {
                    ColumnId = "CashDividend",
                    HeaderText = "现金分红",
                    Width = 86,
                    ColorScheme = ForegroundScheme.Macro,
                    TextScheme = TextScheme.Number,
                    QuoteField = Privotec.DataModel.Business.QuoteFields.transaction_amount
                },
                new ColumnDefinition
                {
                    ColumnId = "TTMRatio",
                    HeaderText = "市盈率(TTM)",
                    Width = 120,
                    ColorScheme = ForegroundScheme.Macro,
                    TextScheme = TextScheme.Percentage,
                    QuoteField = Privotec.DataModel.Business.QuoteFields.price_earnings_ttm
                },
                new ColumnDefinition
                {
                    ColumnId = "PbMrq",
                    HeaderText = "市净率(MRQ)",
                    Width = 120,
                    ColorScheme = ForegroundScheme.Macro,
                    TextScheme = TextScheme.Percentage,
                    QuoteField = Privotec.DataModel.Business.QuoteFields.price_earnings_ttm
                },
                new ColumnDefinition
                {
                    ColumnId = "NetProfit",
                    HeaderText = "归母净利润",
                    Width = 100,
                    ColorScheme = ForegroundScheme.Macro,
                    TextScheme = TextScheme.Number,
                    QuoteField = Privotec.DataModel.Business.QuoteFields.transaction_amount
                },
                new ColumnDefinition
                {
                    ColumnId = "NetProfitYoy",
                    HeaderText = "归母净利润同比",
                    Width = 136,
                    ColorScheme = ForegroundScheme.RiseFallByZero,
                    TextScheme = TextScheme.Percentage,
                    QuoteField = Privotec.DataModel.Business.QuoteFields.rise_percentage
                },
                new ColumnDefinition
                {
                    ColumnId = "TotalRevenue",
                    HeaderText = "营业总收入",
                    Width = 102,
                    ColorScheme = ForegroundScheme.Macro,
                    TextScheme = TextScheme.Number,
                    QuoteField = Privotec.DataModel.Business.QuoteFields.transaction_amount
                },
                new ColumnDefinition
                {
                    ColumnId = "TotalRevenueYoy",
                    HeaderText = "营业总收入同比",
                    Width = 174,
                    ColorScheme = ForegroundScheme.RiseFallByZero,
                    TextScheme = TextScheme.Percentage,
                    QuoteField = Privotec.DataModel.Business.QuoteFields.rise_percentage
                },
                new ColumnDefinition
                {
                    ColumnId = "NetProfitMargin",
                    HeaderText = "净利率",
                    Width = 80,
                    ColorScheme = ForegroundScheme.Macro,
                    TextScheme = TextScheme.Percentage,
                    QuoteField = Privotec.DataModel.Business.QuoteFields.JLL
                },
                new ColumnDefinition
                {
                    ColumnId = "GrossProfitMargin",
                    HeaderText = "毛利率",
                    Width = 80,
                    ColorScheme = ForegroundScheme.Macro,
                    TextScheme = TextScheme.Percentage,
                    QuoteField = Privotec.DataModel.Business.QuoteFields.MLL
                },
                new ColumnDefinition
                {
                    ColumnId = "TotalMarketCap",
                    HeaderText = "总市值",
                    Width = 100,
                    ColorScheme = ForegroundScheme.Macro,
                    TextScheme = TextScheme.Number,
                    QuoteField = Privotec.DataModel.Business.QuoteFields.transaction_amount
                },
                new ColumnDefinition
                {
                    ColumnId = "AvgMarketCap",
                    HeaderText = "平均市值",
                    Width = 96,
                    ColorScheme = ForegroundScheme.Macro,
                    TextScheme = TextScheme.Number,
                    QuoteField = Privotec.DataModel.Business.QuoteFields.transaction_amount
                },
                new ColumnDefinition
                {
                    ColumnId = "IndustryConcentration",
                    HeaderText = "行业集中度(CR8)",
                    Width = 136,
                    ColorScheme = ForegroundScheme.Macro,
                    TextScheme = TextScheme.Percentage,
                    QuoteField = Privotec.DataModel.Business.QuoteFields.JLL
                },
                new ColumnDefinition
                {
                    ColumnId = "Roe",
                    HeaderText = "净资产收益率",
                    Width = 124,
                    ColorScheme = ForegroundScheme.Macro,
                    TextScheme = TextScheme.Percentage,
                    QuoteField = Privotec.DataModel.Business.QuoteFields.jzcsyl
                },
                new ColumnDefinition
                {
                    ColumnId = "DebtRatio",
                    HeaderText = "资产负债率",
                    Width = 112,
                    ColorScheme = ForegroundScheme.Macro,
                    TextScheme = TextScheme.Percentage,
                    QuoteField = Privotec.DataModel.Business.QuoteFields.JFZL
                }
            };
        }
    }
}
