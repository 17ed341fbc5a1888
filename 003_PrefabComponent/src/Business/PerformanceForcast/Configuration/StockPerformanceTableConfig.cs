/*
 * Writes the display setup for the stock performance forecast table into a FlexiTableViewModel in
 * a single pass. ConfigureColumns checks its argument, freezes three columns and sets up the "#"
 * column, then calls one private method per column in a fixed sequence. Each method addresses its
 * column by a string key and sets its width and sortability, often right alignment too. It then
 * attaches condition rules through AddCondition: a colour rule for every column, plus a text rule
 * for price, for the profit and income ranges and for the two PE ratios. No state is kept: the
 * class only writes into the view model it is given.
 */
using PrefabComponent.Business.PerformanceForcast.Rules;
using PrefabComponent.Business.PerformanceForcast.Utils;
using PrefabComponent.ComplexPrefab.FlexiTable;
using System.Windows;
using Privotec.DataModel.Business;

namespace PrefabComponent.Business.PerformanceForcast.Configuration
{
    /// <summary>
    /// 股绩表表格配置类
    /// 职责：集中管理所有列的配置规则，提供统一的配置入口
    /// </summary>
    public static class StockPerformanceTableConfig
    {
        /// <summary>
        /// 配置所有表格列
        /// </summary>
        /// <param name="tableViewModel">表格视图模型</param>
        public static void ConfigureColumns(FlexiTableViewModel tableViewModel)
        {
            // Rejects a null view model up front with ArgumentNullException; otherwise the first
            // setter call below would fail with a NullReferenceException.
            if (tableViewModel == null)
                throw new System.ArgumentNullException(nameof(tableViewModel));

            // 配置冻结列：确保前3个关键列在水平滚动时始终可见
            tableViewModel.FrozenColumnCount = 3;

            // 配置序号列
            tableViewModel.SetTableColumnWidth("#", 50);
            // The "#" column is set up inline rather than in a helper: width 50, no sorting, and
            // no colour or text rule.
            tableViewModel.SetTableColumnSortable("#", false);

            // 配置各个列
            ConfigureCodeColumn(tableViewModel);
            ConfigureNameColumn(tableViewModel);
            ConfigurePriceColumn(tableViewModel);
            ConfigureReportPeriodColumn(tableViewModel);
            ConfigureForecastTypeColumn(tableViewModel);
            ConfigurePerformanceTypeColumn(tableViewModel);
            ConfigureDeclareDateColumn(tableViewModel);
            ConfigureParentHolderNetProfitColumn(tableViewModel);
            ConfigureParentHolderNetProfitYoyColumn(tableViewModel);
            ConfigureDeductNonRecurringNetProfitColumn(tableViewModel);
            ConfigureDeductNonRecurringNetProfitYoyColumn(tableViewModel);
            ConfigureOperatingIncomeColumn(tableViewModel);
            ConfigureOperatingIncomeYoyColumn(tableViewModel);
            ConfigureMarketCapitalizationColumn(tableViewModel);
            ConfigureStaticPriceEarningsColumn(tableViewModel);
            ConfigurePriceEarningRatioNewColumn(tableViewModel);
            ConfigureSecondIndustryColumn(tableViewModel);
        }

        /// <summary>
        /// 配置股票代码列
        /// </summary>
        private static void ConfigureCodeColumn(FlexiTableViewModel tableViewModel)
        {
            // Code and Name follow the same pattern: a fixed width, no sorting, and a colour rule
            // keyed "Security" rather than by the column's own name.
            tableViewModel.SetTableColumnWidth("Code", 60);
            tableViewModel.SetTableColumnSortable("Code", false);

            // 添加证券颜色条件规则
            var codeColorRule = new FlexiTableColorConditionRule("Security", ForegroundScheme.Custom);
            // The rule's key ("Security") differs from the column it is attached to; the target
            // column is named separately, as the second AddCondition argument.
            tableViewModel.AddCondition(codeColorRule, "Code");
        }
        
        /// <summary>
        /// 配置股票名称列
        /// </summary>
        private static void ConfigureNameColumn(FlexiTableViewModel tableViewModel)
        {
            // Width 64 and no sorting, mirroring the Code column apart from its width.
            tableViewModel.SetTableColumnWidth("Name", 64);
            tableViewModel.SetTableColumnSortable("Name", false);
            
            // 添加证券颜色条件规则
            var codeColorRule = new FlexiTableColorConditionRule("Security", ForegroundScheme.Custom);
            // A fresh rule instance with the same "Security" key and Custom scheme is built for
            // Name instead of reusing the Code rule object.
            tableViewModel.AddCondition(codeColorRule, "Name");
        }

        /// <summary>
        /// 配置最新价列
        /// </summary>
        private static void ConfigurePriceColumn(FlexiTableViewModel tableViewModel)
        {
            // Unlike Code and Name, Price is right-aligned; like them, it is not sortable.
            tableViewModel.SetTableColumnWidth("Price", 70);
            tableViewModel.SetTableColumnSortable("Price", false);
            tableViewModel.SetTableColumnAlign("Price", TextAlignment.Right);

            // 设置价格颜色（基于前收盘价计算涨跌）
            var priceColorRule = new FlexiTableColorConditionRule("Price", ForegroundScheme.RiseFallByPreclose);
            // Price colour follows RiseFallByPreclose, whereas the six profit and income columns
            // below use RiseFallByZero.
            tableViewModel.AddCondition(priceColorRule, "Price");

            // 设置价格文本格式化
            var priceRule = new FlexiTableTextConditionRule("Price", TextScheme.MarketPrecise, QuoteFields.latest);
            // The text comes from QuoteFields.latest under the MarketPrecise scheme. The colour
            // rule is added before the text rule, an order kept by every column that has both.
            tableViewModel.AddCondition(priceRule, "Price");
        }

        /// <summary>
        /// 配置报告时间列
        /// </summary>
        private static void ConfigureReportPeriodColumn(FlexiTableViewModel tableViewModel)
        {
            // ReportPeriod, ForecastType and PerformanceType are simple text columns: fixed width,
            // no sorting, no alignment override, and only a Plain colour rule with no text rule.
            tableViewModel.SetTableColumnWidth("ReportPeriod", 96);
            tableViewModel.SetTableColumnSortable("ReportPeriod", false);

            // 设置报告时间颜色规则
            var reportPeriodColorRule = new FlexiTableColorConditionRule("ReportPeriod", ForegroundScheme.Plain);
                tableViewModel.AddCondition(reportPeriodColorRule, "ReportPeriod");
        }

        /// <summary>
        /// 配置预测类型列
        /// </summary>
        private static void ConfigureForecastTypeColumn(FlexiTableViewModel tableViewModel)
        {
            // Width 80, the same as PerformanceType.
            tableViewModel.SetTableColumnWidth("ForecastType", 80);
            tableViewModel.SetTableColumnSortable("ForecastType", false);

            // 设置预测类型颜色规则
            var forecastColorRule = new FlexiTableColorConditionRule("ForecastType", ForegroundScheme.Plain);
                tableViewModel.AddCondition(forecastColorRule, "ForecastType");
        }

        /// <summary>
        /// 配置性质列
        /// </summary>
        private static void ConfigurePerformanceTypeColumn(FlexiTableViewModel tableViewModel)
        {
            tableViewModel.SetTableColumnWidth(
                "PerformanceType",
                80);
            tableViewModel.SetTableColumnSortable("PerformanceType", false);

            // 设置颜色规则
            var performanceColorRule = new FlexiTableColorConditionRule("PerformanceType", ForegroundScheme.Plain);
                tableViewModel.AddCondition(performanceColorRule, "PerformanceType");
        }

        /// <summary>
        /// 配置公告日期列
        /// </summary>
        private static void ConfigureDeclareDateColumn(FlexiTableViewModel tableViewModel)
        {
            // DeclareDate is the first sortable column in call order. Every column from here
            // through OperatingIncomeYoy is sortable, and every other column in this class is not.
            tableViewModel.SetTableColumnWidth(
                "DeclareDate",
                90);
            tableViewModel.SetTableColumnSortable("DeclareDate", true);
            
            // 设置公告日期颜色规则
            var declareDateColorRule = new FlexiTableColorConditionRule("DeclareDate", ForegroundScheme.Plain);
            // Apart from being sortable, DeclareDate is set up like the other simple text columns,
            // with only a Plain colour rule.
            tableViewModel.AddCondition(declareDateColorRule, "DeclareDate");
        }

        /// <summary>
        /// 配置归属母公司股东的净利润列
        /// </summary>
        private static void ConfigureParentHolderNetProfitColumn(FlexiTableViewModel tableViewModel)
        {
            // Amount columns are 125 wide and their year-on-year counterparts 144; all three
            // amount/Yoy pairs below keep these widths.
            tableViewModel.SetTableColumnWidth(
                "ParentHolderNetProfit",
                125);
            tableViewModel.SetTableColumnSortable("ParentHolderNetProfit", true);
            // Right alignment is set on all six profit and income columns, as well as on Price,
            // MarketCapitalization and both PE columns.
            tableViewModel.SetTableColumnAlign("ParentHolderNetProfit", TextAlignment.Right);

            // 设置颜色规则
            var profitColorRule = new FlexiTableColorConditionRule("ParentHolderNetProfit", ForegroundScheme.RiseFallByZero);
            // RiseFallByZero is the colour scheme for all six profit and income columns.
            tableViewModel.AddCondition(profitColorRule, "ParentHolderNetProfit");

            // 设置范围文本格式化
            var profitRangeRule = new PerformanceRangeTextRule(
                "ParentHolderNetProfit",
                "ParentHolderNetProfitLowBound",
                "ParentHolderNetProfitHighBound",
                PerformanceFormatters.FormatAmount);
            // The range rule is given the column key, a low-bound and a high-bound field name, and
            // PerformanceFormatters.FormatAmount. Amount bound names follow the form
            // <Column>LowBound and <Column>HighBound.
            tableViewModel.AddCondition(profitRangeRule, "ParentHolderNetProfit");
        }

        /// <summary>
        /// 配置归属母公司股东的净利润同比列
        /// </summary>
        private static void ConfigureParentHolderNetProfitYoyColumn(FlexiTableViewModel tableViewModel)
        {
            tableViewModel.SetTableColumnWidth(
                "ParentHolderNetProfitYoy",
                144);
            tableViewModel.SetTableColumnSortable("ParentHolderNetProfitYoy", true);
            tableViewModel.SetTableColumnAlign("ParentHolderNetProfitYoy", TextAlignment.Right);

            // 设置颜色规则
            var yoyColorRule = new FlexiTableColorConditionRule("ParentHolderNetProfitYoy", ForegroundScheme.RiseFallByZero);
            // Same colour rule as the amount column, keyed by the Yoy column name.
            tableViewModel.AddCondition(yoyColorRule, "ParentHolderNetProfitYoy");

            // 设置范围文本格式化
            var yoyRangeRule = new PerformanceRangeTextRule(
                "ParentHolderNetProfitYoy",
                "ParentHolderNetProfitLowBoundYoy",
                "ParentHolderNetProfitHighBoundYoy",
                PerformanceFormatters.FormatPercentage);
            // For year-on-year columns, Yoy goes at the end of the bound names
            // (ParentHolderNetProfitLowBoundYoy) and FormatPercentage replaces FormatAmount. All
            // keys are plain strings, so a mistyped name is not caught at compile time.
            tableViewModel.AddCondition(yoyRangeRule, "ParentHolderNetProfitYoy");
        }

        /// <summary>
        /// 配置扣除非经常性损益后的净利润列
        /// </summary>
        private static void ConfigureDeductNonRecurringNetProfitColumn(FlexiTableViewModel tableViewModel)
        {
            // Same four-step setup as ParentHolderNetProfit: width, sortable, right-aligned, then
            // a colour rule and a range text rule.
            tableViewModel.SetTableColumnWidth("DeductNonRecurringNetProfit", 
                125);
            tableViewModel.SetTableColumnSortable("DeductNonRecurringNetProfit", true);
            tableViewModel.SetTableColumnAlign("DeductNonRecurringNetProfit", TextAlignment.Right);
            
            // 设置颜色规则
            var profitColorRule = new FlexiTableColorConditionRule("DeductNonRecurringNetProfit", ForegroundScheme.RiseFallByZero);
            tableViewModel.AddCondition(profitColorRule, "DeductNonRecurringNetProfit");
            
            // 设置范围文本格式化
            var profitRangeRule = new PerformanceRangeTextRule(
                "DeductNonRecurringNetProfit",
                "DeductNonRecurringNetProfitLowBound",
                "DeductNonRecurringNetProfitHighBound",
                PerformanceFormatters.FormatAmount);
            // Bound names follow the amount form, DeductNonRecurringNetProfitLowBound and
            // DeductNonRecurringNetProfitHighBound, formatted as amounts.
            tableViewModel.AddCondition(profitRangeRule, "DeductNonRecurringNetProfit");
        }

        /// <summary>
        /// 配置扣非净利润同比列
        /// </summary>
        private static void ConfigureDeductNonRecurringNetProfitYoyColumn(FlexiTableViewModel tableViewModel)
        {
            // Mirrors ParentHolderNetProfitYoy: width 144, sortable, right-aligned.
            tableViewModel.SetTableColumnWidth("DeductNonRecurringNetProfitYoy", 
                144);
            tableViewModel.SetTableColumnSortable("DeductNonRecurringNetProfitYoy", true);
            tableViewModel.SetTableColumnAlign("DeductNonRecurringNetProfitYoy", TextAlignment.Right);
            
            // 设置颜色规则
            var yoyColorRule = new FlexiTableColorConditionRule("DeductNonRecurringNetProfitYoy", ForegroundScheme.RiseFallByZero);
            tableViewModel.AddCondition(yoyColorRule, "DeductNonRecurringNetProfitYoy");
            
            // 设置范围文本格式化
            var yoyRangeRule = new PerformanceRangeTextRule(
                "DeductNonRecurringNetProfitYoy",
                "DeductNonRecurringNetProfitLowBoundYoy",
                "DeductNonRecurringNetProfitHighBoundYoy",
                PerformanceFormatters.FormatPercentage);
            // Bound names use the Yoy-suffix form and the values are formatted as percentages.
            tableViewModel.AddCondition(yoyRangeRule, "DeductNonRecurringNetProfitYoy");
        }

        /// <summary>
        /// 配置营业收入列（合计金额）
        /// </summary>
        private static void ConfigureOperatingIncomeColumn(FlexiTableViewModel tableViewModel)
        {
            // Set up exactly like the other two amount columns.
            tableViewModel.SetTableColumnWidth("OperatingIncome",
                125);
            tableViewModel.SetTableColumnSortable("OperatingIncome", true);
            tableViewModel.SetTableColumnAlign("OperatingIncome", TextAlignment.Right);

            // 设置颜色规则
            var incomeColorRule = new FlexiTableColorConditionRule("OperatingIncome", ForegroundScheme.RiseFallByZero);
            tableViewModel.AddCondition(incomeColorRule, "OperatingIncome");

            // 设置范围文本格式化
            var incomeRangeRule = new PerformanceRangeTextRule(
                "OperatingIncome",
                "OperatingIncomeLowBound",
                "OperatingIncomeHighBound",
                PerformanceFormatters.FormatAmount);
            // Bound names are OperatingIncomeLowBound and OperatingIncomeHighBound, formatted as
            // amounts.
            tableViewModel.AddCondition(incomeRangeRule, "OperatingIncome");
        }

        /// <summary>
        /// 配置主营收入同比列
        /// </summary>
        private static void ConfigureOperatingIncomeYoyColumn(FlexiTableViewModel tableViewModel)
        {
            // Last of the three Yoy columns, with the same 144 width and settings.
            tableViewModel.SetTableColumnWidth("OperatingIncomeYoy",
                144);
            tableViewModel.SetTableColumnSortable("OperatingIncomeYoy", true);
            tableViewModel.SetTableColumnAlign("OperatingIncomeYoy", TextAlignment.Right);

            // 设置颜色规则
            var yoyColorRule = new FlexiTableColorConditionRule("OperatingIncomeYoy", ForegroundScheme.RiseFallByZero);
            tableViewModel.AddCondition(yoyColorRule, "OperatingIncomeYoy");

            // 设置范围文本格式化
            var yoyRangeRule = new PerformanceRangeTextRule(
                "OperatingIncomeYoy",
                "OperatingIncomeLowBoundYoy",
                "OperatingIncomeHighBoundYoy",
                PerformanceFormatters.FormatPercentage);
            // Bound names use the Yoy-suffix form, formatted as percentages.
            tableViewModel.AddCondition(yoyRangeRule, "OperatingIncomeYoy");
        }

        /// <summary>
        /// 配置总市值列
        /// </summary>
        private static void ConfigureMarketCapitalizationColumn(FlexiTableViewModel tableViewModel)
        {
            // MarketCapitalization is 100 wide, right-aligned and, unlike the profit columns
            // before it, not sortable.
            tableViewModel.SetTableColumnWidth("MarketCapitalization", 100);
            tableViewModel.SetTableColumnSortable("MarketCapitalization", false);
            tableViewModel.SetTableColumnAlign("MarketCapitalization", TextAlignment.Right);

            // 设置市值颜色规则（使用普通颜色，不根据涨跌变色）
            var marketCapColorRule = new FlexiTableColorConditionRule("MarketCapitalization", ForegroundScheme.Plain);
                tableViewModel.AddCondition(marketCapColorRule, "MarketCapitalization");
            
            // 设置数字格式化规则，使用返回金额的字段
          var marketCapRule = new FlexiTableTextConditionRule("MarketCapitalization", TextScheme.Number,
                                                                QuoteFields.transaction_amount);
                tableViewModel.AddCondition(marketCapRule, "MarketCapitalization");
        }

        /// <summary>
        /// 配置静态市盈率列
        /// </summary>
        private static void ConfigureStaticPriceEarningsColumn(FlexiTableViewModel tableViewModel)
        {
            // The static and dynamic PE columns are identical apart from their key: width 80,
            // right-aligned, not sortable, Plain colour.
            tableViewModel.SetTableColumnWidth("StaticPriceEarnings", 80);
            tableViewModel.SetTableColumnSortable("StaticPriceEarnings", false);
            tableViewModel.SetTableColumnAlign("StaticPriceEarnings", TextAlignment.Right);
            
            // 设置颜色规则
            var peColorRule = new FlexiTableColorConditionRule("StaticPriceEarnings", ForegroundScheme.Plain);
            tableViewModel.AddCondition(peColorRule, "StaticPriceEarnings");
            
            // 设置PE格式化规则
            var peRule = new PERatioTextRule("StaticPriceEarnings");
            // PERatioTextRule takes only the column key, with no bound fields or formatter, unlike
            // PerformanceRangeTextRule.
            tableViewModel.AddCondition(peRule, "StaticPriceEarnings");
        }

        /// <summary>
        /// 配置动态市盈率列
        /// </summary>
        private static void ConfigurePriceEarningRatioNewColumn(FlexiTableViewModel tableViewModel)
        {
            tableViewModel.SetTableColumnWidth("PriceEarningRatioNew", 80);
            tableViewModel.SetTableColumnSortable("PriceEarningRatioNew", false);
            tableViewModel.SetTableColumnAlign("PriceEarningRatioNew", TextAlignment.Right);
            
            // 设置颜色规则
            var peColorRule = new FlexiTableColorConditionRule("PriceEarningRatioNew", ForegroundScheme.Plain);
            tableViewModel.AddCondition(peColorRule, "PriceEarningRatioNew");
            
            // 设置PE格式化规则
            var peRule = new PERatioTextRule("PriceEarningRatioNew");
            // The same PE text rule as the static column, keyed by PriceEarningRatioNew.
            tableViewModel.AddCondition(peRule, "PriceEarningRatioNew");
        }

        /// <summary>
        /// 配置二级行业列
        /// </summary>
        private static void ConfigureSecondIndustryColumn(FlexiTableViewModel tableViewModel)
        {
            // SecondIndustry, the last column configured, is 112 wide and gets only a Plain colour
            // rule, like the other text columns.
            tableViewModel.SetTableColumnWidth("SecondIndustry", 112);
            tableViewModel.SetTableColumnSortable("SecondIndustry", false);
            
            // 设置颜色规则
            var industryColorRule = new FlexiTableColorConditionRule("SecondIndustry", ForegroundScheme.Plain);
            tableViewModel.AddCondition(industryColorRule, "SecondIndustry");
        }
    }
}
