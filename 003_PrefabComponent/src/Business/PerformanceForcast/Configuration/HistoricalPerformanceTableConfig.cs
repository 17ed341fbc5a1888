/*
 * Sets up the column layout of a historical performance FlexiTable. The one public entry point
 * checks the view model, then runs a fixed sequence of per-column helpers. Each helper sets width
 * and sortability by string column key and attaches condition rules. The report period, forecast
 * type and declare date columns get only a Plain foreground rule. The six numeric columns are
 * right-aligned and get a RiseFallByZero foreground rule plus a PerformanceRangeTextRule, built
 * from two companion bound fields and either the amount or the percentage formatter.
 */
using System;
using System.Windows;
using PrefabComponent.ComplexPrefab.FlexiTable;
using PrefabComponent.Business.PerformanceForcast.Utils;
using PrefabComponent.Business.PerformanceForcast.Rules;

namespace PrefabComponent.Business.PerformanceForcast.Configuration
{
    public static class HistoricalPerformanceTableConfig
    {
        /// <summary>
        /// The view model must be non-null; a null argument throws ArgumentNullException before any
        /// column is touched. Each helper is then called once, so every column key below is
        /// configured exactly one time per call.
        /// </summary>
        public static void ConfigureColumns(FlexiTableViewModel tableViewModel)
        {
            if (tableViewModel == null)
            {
                throw new ArgumentNullException(nameof(tableViewModel));
            }

            // 序号列配置
            tableViewModel.SetTableColumnWidth("#", 50);
            // The "#" column only gets a width of 50 and sorting turned off; no alignment or
            // condition rule is attached to it.
            tableViewModel.SetTableColumnSortable("#", false);

            // 报告期列
            ConfigureReportPeriodColumn(tableViewModel);

            // 预告类型列
            ConfigureForecastTypeColumn(tableViewModel);

            // 公告日期列
            ConfigureDeclareDateColumn(tableViewModel);

            // 归母净利润列
            ConfigureParentHolderNetProfitColumn(tableViewModel);

            // 归母净利润增长列
            ConfigureParentHolderNetProfitYoyColumn(tableViewModel);

            // 扣非净利润列
            ConfigureDeductNonRecurringNetProfitColumn(tableViewModel);

            // 扣非净利润增长列
            ConfigureDeductNonRecurringNetProfitYoyColumn(tableViewModel);

            // 营业收入列
            ConfigureOperatingIncomeColumn(tableViewModel);

            // 营业收入增长列
            ConfigureOperatingIncomeYoyColumn(tableViewModel);
        }

        /// <summary>
        /// The report period column is 96 wide, not sortable, and carries only the Plain foreground
        /// rule under its own key.
        /// </summary>
        private static void ConfigureReportPeriodColumn(FlexiTableViewModel tableViewModel)
        {
            tableViewModel.SetTableColumnWidth("ReportPeriod", 96);
            tableViewModel.SetTableColumnSortable("ReportPeriod", false);
            var colorRule = new FlexiTableColorConditionRule("ReportPeriod", ForegroundScheme.Plain);
            tableViewModel.AddCondition(colorRule, "ReportPeriod");
        }

        /// <summary>
        /// The forecast type column follows the same pattern as the report period column, with
        /// width 80.
        /// </summary>
        private static void ConfigureForecastTypeColumn(FlexiTableViewModel tableViewModel)
        {
            tableViewModel.SetTableColumnWidth("ForecastType", 80);
            tableViewModel.SetTableColumnSortable("ForecastType", false);
            var colorRule = new FlexiTableColorConditionRule("ForecastType", ForegroundScheme.Plain);
            tableViewModel.AddCondition(colorRule, "ForecastType");
        }

        /// <summary>
        /// Of the three leading data columns, DeclareDate is the only one left sortable; it is 90
        /// wide with a Plain foreground rule.
        /// </summary>
        private static void ConfigureDeclareDateColumn(FlexiTableViewModel tableViewModel)
        {
            tableViewModel.SetTableColumnWidth("DeclareDate", 90);
            tableViewModel.SetTableColumnSortable("DeclareDate", true);
            var colorRule = new FlexiTableColorConditionRule("DeclareDate", ForegroundScheme.Plain);
            tableViewModel.AddCondition(colorRule, "DeclareDate");
        }

        /// <summary>
        /// Amount columns share a width of 125, and their growth counterparts use 144, so the
        /// widths here and in the Yoy helpers move in pairs.
        /// </summary>
        private static void ConfigureParentHolderNetProfitColumn(FlexiTableViewModel tableViewModel)
        {
            tableViewModel.SetTableColumnWidth("ParentHolderNetProfit", 125);
            tableViewModel.SetTableColumnSortable("ParentHolderNetProfit", true);
            tableViewModel.SetTableColumnAlign("ParentHolderNetProfit", TextAlignment.Right);

            // Within each numeric column the RiseFallByZero colour rule is added first and the
            // text rule second, both under the same column key.
            var colorRule = new FlexiTableColorConditionRule("ParentHolderNetProfit", ForegroundScheme.RiseFallByZero);
            tableViewModel.AddCondition(colorRule, "ParentHolderNetProfit");

            // Arguments are the displayed field, then the low-bound field, then the high-bound
            // field, then the formatter; FormatAmount is used for the absolute-value columns.
            var textRule = new PerformanceRangeTextRule(
                "ParentHolderNetProfit",
                "ParentHolderNetProfitLowBound",
                "ParentHolderNetProfitHighBound",
                PerformanceFormatters.FormatAmount
            );
            tableViewModel.AddCondition(textRule, "ParentHolderNetProfit");
        }

        /// <summary>
        /// Same shape as the amount helper, but with width 144 and the percentage formatter.
        /// </summary>
        private static void ConfigureParentHolderNetProfitYoyColumn(FlexiTableViewModel tableViewModel)
        {
            tableViewModel.SetTableColumnWidth("ParentHolderNetProfitYoy", 144);
            tableViewModel.SetTableColumnSortable("ParentHolderNetProfitYoy", true);
            tableViewModel.SetTableColumnAlign("ParentHolderNetProfitYoy", TextAlignment.Right);

            var colorRule = new FlexiTableColorConditionRule("ParentHolderNetProfitYoy", ForegroundScheme.RiseFallByZero);
            tableViewModel.AddCondition(colorRule, "ParentHolderNetProfitYoy");

            // The bound field names place Yoy after LowBound and HighBound
            // (ParentHolderNetProfitLowBoundYoy), so they are not the column key plus a suffix;
            // these strings are passed as they stand, and any renaming has to keep this spelling.
            var textRule = new PerformanceRangeTextRule(
                "ParentHolderNetProfitYoy",
                "ParentHolderNetProfitLowBoundYoy",
                "ParentHolderNetProfitHighBoundYoy",
                PerformanceFormatters.FormatPercentage
            );
            tableViewModel.AddCondition(textRule, "ParentHolderNetProfitYoy");
        }

        /// <summary>
        /// Mirrors the parent-holder net profit helper, keyed on DeductNonRecurringNetProfit with
        /// its own LowBound and HighBound fields.
        /// </summary>
        private static void ConfigureDeductNonRecurringNetProfitColumn(FlexiTableViewModel tableViewModel)
        {
            tableViewModel.SetTableColumnWidth("DeductNonRecurringNetProfit", 125);
            tableViewModel.SetTableColumnSortable("DeductNonRecurringNetProfit", true);
            tableViewModel.SetTableColumnAlign("DeductNonRecurringNetProfit", TextAlignment.Right);

            var colorRule = new FlexiTableColorConditionRule("DeductNonRecurringNetProfit", ForegroundScheme.RiseFallByZero);
            tableViewModel.AddCondition(colorRule, "DeductNonRecurringNetProfit");

            var textRule = new PerformanceRangeTextRule(
                "DeductNonRecurringNetProfit",
                "DeductNonRecurringNetProfitLowBound",
                "DeductNonRecurringNetProfitHighBound",
                PerformanceFormatters.FormatAmount
            );
            tableViewModel.AddCondition(textRule, "DeductNonRecurringNetProfit");
        }

        /// <summary>
        /// Growth column for the deducted net profit, again with the Yoy suffix after the bound
        /// word in the two bound field names.
        /// </summary>
        private static void ConfigureDeductNonRecurringNetProfitYoyColumn(FlexiTableViewModel tableViewModel)
        {
            tableViewModel.SetTableColumnWidth("DeductNonRecurringNetProfitYoy", 144);
            tableViewModel.SetTableColumnSortable("DeductNonRecurringNetProfitYoy", true);
            tableViewModel.SetTableColumnAlign("DeductNonRecurringNetProfitYoy", TextAlignment.Right);

            var colorRule = new FlexiTableColorConditionRule("DeductNonRecurringNetProfitYoy", ForegroundScheme.RiseFallByZero);
            tableViewModel.AddCondition(colorRule, "DeductNonRecurringNetProfitYoy");

            // FormatPercentage is used here, as in every Yoy column, while the matching amount
            // column uses FormatAmount.
            var textRule = new PerformanceRangeTextRule(
                "DeductNonRecurringNetProfitYoy",
                "DeductNonRecurringNetProfitLowBoundYoy",
                "DeductNonRecurringNetProfitHighBoundYoy",
                PerformanceFormatters.FormatPercentage
            );
            tableViewModel.AddCondition(textRule, "DeductNonRecurringNetProfitYoy");
        }

        /// <summary>
        /// Operating income follows the same amount pattern: width 125, sortable, right-aligned,
        /// RiseFallByZero colouring and a range text rule with FormatAmount.
        /// </summary>
        private static void ConfigureOperatingIncomeColumn(FlexiTableViewModel tableViewModel)
        {
            tableViewModel.SetTableColumnWidth("OperatingIncome", 125);
            tableViewModel.SetTableColumnSortable("OperatingIncome", true);
            tableViewModel.SetTableColumnAlign("OperatingIncome", TextAlignment.Right);

            var colorRule = new FlexiTableColorConditionRule("OperatingIncome", ForegroundScheme.RiseFallByZero);
            tableViewModel.AddCondition(colorRule, "OperatingIncome");

            var textRule = new PerformanceRangeTextRule(
                "OperatingIncome",
                "OperatingIncomeLowBound",
                "OperatingIncomeHighBound",
                PerformanceFormatters.FormatAmount
            );
            tableViewModel.AddCondition(textRule, "OperatingIncome");
        }

        /// <summary>
        /// Last helper in the sequence; operating income growth uses width 144, the percentage
        /// formatter and the OperatingIncomeLowBoundYoy and OperatingIncomeHighBoundYoy fields.
        /// </summary>
        private static void ConfigureOperatingIncomeYoyColumn(FlexiTableViewModel tableViewModel)
        {
            tableViewModel.SetTableColumnWidth("OperatingIncomeYoy", 144);
            tableViewModel.SetTableColumnSortable("OperatingIncomeYoy", true);
            tableViewModel.SetTableColumnAlign("OperatingIncomeYoy", TextAlignment.Right);

            var colorRule = new FlexiTableColorConditionRule("OperatingIncomeYoy", ForegroundScheme.RiseFallByZero);
            tableViewModel.AddCondition(colorRule, "OperatingIncomeYoy");

            var textRule = new PerformanceRangeTextRule(
                "OperatingIncomeYoy",
                "OperatingIncomeLowBoundYoy",
                "OperatingIncomeHighBoundYoy",
                PerformanceFormatters.FormatPercentage
            );
            tableViewModel.AddCondition(textRule, "OperatingIncomeYoy");
        }
    }
}
