/*
 * Puts one table data source in front of two child sources, a block source and a stock source, and
 * switches between them by HotThemeType. Setting ThemeKey passes the key to both children and
 * starts the feed for the active mode, after stopping the other mode's feed. The same mode check
 * sends paging and row lookups to the right child, and picks the rule list and width table that
 * UpdateColumn applies to a FlexiTableViewModel. HotThemeType is read each time a member is
 * called, so changing it does not restart a feed or rebuild columns on its own.
 */
using Privotec.Core;
using Privotec.DataModel.Business;
using Privotec.Table.Core.DataSources;
using Privotec.Table.Core.Events;
using Privotec.Table.Core.Table.DataBase.Conditions;
using Privotec.Table.Core.ViewModels.Data;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using PrefabComponent.Business.HotTheme.Model;
using PrefabComponent.ComplexPrefab.FlexiTable;

namespace PrefabComponent.Business.HotTheme
{
    class HotThemeDataSource
    {
        /// <summary>
        /// Holds the last key the ThemeKey setter accepted, and is used only to ignore repeated
        /// assignments; it starts as null, so the first non-empty key always gets through.
        /// </summary>
        private string _themeKey;
        /// <summary>
        /// Both children live as long as this object; StartDataFeed keeps only the one for the
        /// current mode subscribed.
        /// </summary>
        private readonly HotThemeBlockDataSource _blockDataSource = new HotThemeBlockDataSource();
        private readonly HotThemeStockDataSource _stockDataSource = new HotThemeStockDataSource();

        /// <summary>
        /// colName is the column that AddCondition attaches the rule to. A column can appear twice,
        /// once with a color rule and once with a text rule, and both are added.
        /// </summary>
        private readonly List<(string colName, IConditionRule rule)> _blockRuleConditions = new()
        {
            ("SubField", new FlexiTableColorConditionRule("SubField", ForegroundScheme.Custom)),
            ("MainNet", new FlexiTableColorConditionRule("MainNet", ForegroundScheme.RiseFallByZero)),
            ("RisePercent", new FlexiTableColorConditionRule("RisePercent", ForegroundScheme.RiseFallByZero)),
            ("LimitUpCount", new FlexiTableColorConditionRule("LimitUpCount", ForegroundScheme.DisplayScheme) { QuoteField = QuoteFields.rise_limit_count, FieldFormat = "rise" }),
            ("RiseCount", new FlexiTableColorConditionRule("RiseCount", ForegroundScheme.DisplayScheme) { QuoteField = QuoteFields.rise_count, FieldFormat = "rise" }),
            ("DownCount", new FlexiTableColorConditionRule("DownCount", ForegroundScheme.DisplayScheme) { QuoteField = QuoteFields.fall_count, FieldFormat = "fall" }),

            ("SubField", new FlexiTableTextConditionRule("SubField", TextScheme.Text, QuoteFields.security_name)),
            ("RisePercent", new FlexiTableTextConditionRule("RisePercent", TextScheme.Percentage, QuoteFields.rise_percentage)),
            ("MainNet", new FlexiTableTextConditionRule("MainNet", TextScheme.DisplayScheme, QuoteFields.DDE_MONEY) { FieldFormat = "plus_unit_int" }),
            ("BlockType", new FlexiTableTextConditionRule("BlockType", TextScheme.Text, QuoteFields.security_name)),
        };

        /// <summary>
        /// UpdateAllBlockColumn uses each value as the width and twice it as the maximum, so
        /// MainNet starts at 115 and can widen to 230. SubField is not listed here because it gets
        /// a fixed width of its own.
        /// </summary>
        private readonly Dictionary<string, double> _blockWidth = new()
        {
            { "#", 50 }, // 序号
            { "RisePercent", 85 },  // 涨幅
            { "LimitUpCount", 85 },  // 涨停家数
            { "RiseCount", 85 }, // 上涨家数
            { "DownCount", 85 },  // 下跌家数
            { "MainNet", 115 },  // 主力净额
            { "BlockType", 116 },  // 板块类型
        };

        /// <summary>
        /// The rule's first argument can name a different field than the column it is attached to.
        /// Code and Name are both colored by Security, and Last is colored by RisePercent, so the
        /// price takes the color of the change's sign. DDE has a text rule but no color rule and no
        /// width entry.
        /// </summary>
        private readonly List<(string colName, IConditionRule rule)> _stockRuleConditions = new()
        {
            ("Code", new FlexiTableColorConditionRule("Security", ForegroundScheme.Custom)),
            ("Name", new FlexiTableColorConditionRule("Security", ForegroundScheme.Custom)),
            ("RisePercent", new FlexiTableColorConditionRule("RisePercent", ForegroundScheme.RiseFallByZero)),
            ("Last", new FlexiTableColorConditionRule("RisePercent", ForegroundScheme.RiseFallByZero)),
            ("IncreateRate", new FlexiTableColorConditionRule("IncreateRate", ForegroundScheme.RiseFallByZero)),
            ("NetInstitutionalFlow", new FlexiTableColorConditionRule("NetInstitutionalFlow", ForegroundScheme.RiseFallByZero)),
            ("MainNet", new FlexiTableColorConditionRule("MainNet", ForegroundScheme.RiseFallByZero)),
            ("VolumeRatio", new FlexiTableColorConditionRule("VolumeRatio", ForegroundScheme.Macro)),
            ("FlowMarketCap", new FlexiTableColorConditionRule("FlowMarketCap", ForegroundScheme.Macro)),
            ("BelongIndustry", new FlexiTableColorConditionRule("BelongIndustry", ForegroundScheme.Macro)),
            ("ActualTurnover", new FlexiTableColorConditionRule("ActualTurnover", ForegroundScheme.Macro)),
            ("FiveRisePercent", new FlexiTableColorConditionRule("FiveRisePercent", ForegroundScheme.RiseFallByZero)),
            ("TenRisePercent", new FlexiTableColorConditionRule("TenRisePercent", ForegroundScheme.RiseFallByZero)),
            ("PERatio", new FlexiTableColorConditionRule("PERatio", ForegroundScheme.Macro)),
            ("PBRatio", new FlexiTableColorConditionRule("PBRatio", ForegroundScheme.Macro)),

            ("RisePercent", new FlexiTableTextConditionRule("RisePercent", TextScheme.Percentage, QuoteFields.rise_percentage)),
            ("Last", new FlexiTableTextConditionRule("Last", TextScheme.DisplayScheme, QuoteFields.latest) { FieldFormat = "brand_precise" }),
            ("IncreateRate", new FlexiTableTextConditionRule("IncreateRate", TextScheme.DisplayScheme, QuoteFields.rise_per_five_minutes) { FieldFormat = "brand_percentage" }),
            ("DDE", new FlexiTableTextConditionRule("DDE", TextScheme.DisplayScheme, QuoteFields.DDE) { FieldFormat = "precise" }),
            ("FlowMarketCap", new FlexiTableTextConditionRule("FlowMarketCap", TextScheme.DisplayScheme, QuoteFields.LTSZ) { FieldFormat = "money" }),
            ("FiveRisePercent", new FlexiTableTextConditionRule("FiveRisePercent", TextScheme.DisplayScheme, QuoteFields.ZHANGDIFU_5D) { FieldFormat = "precise" }),
            ("BelongIndustry", new FlexiTableTextConditionRule("BelongIndustry", TextScheme.DisplayScheme, QuoteFields.industry) { FieldFormat = "text" }),
            ("TenRisePercent", new FlexiTableTextConditionRule("TenRisePercent", TextScheme.DisplayScheme, QuoteFields.ZHANGDIFU_10D) { FieldFormat = "precise" }),
            ("PERatio", new FlexiTableTextConditionRule("PERatio", TextScheme.DisplayScheme, QuoteFields.price_earnings_ttm) { FieldFormat = "earning_ratio" }),
            ("PBRatio", new FlexiTableTextConditionRule("PBRatio", TextScheme.DisplayScheme, QuoteFields.price_to_book_ratio) { FieldFormat = "earning_ratio" }),
            ("NetInstitutionalFlow", new FlexiTableTextConditionRule("NetInstitutionalFlow", TextScheme.DisplayScheme, QuoteFields.DDE) { FieldFormat = "precise" }),
            ("MainNet", new FlexiTableTextConditionRule("MainNet", TextScheme.DisplayScheme, QuoteFields.DDE_MONEY) { FieldFormat = "plus_unit_int" }),
            ("ActualTurnover", new FlexiTableTextConditionRule("ActualTurnover", TextScheme.DisplayScheme, QuoteFields.real_turnover_rate) { FieldFormat = "brand_percentage" }),
            ("VolumeRatio", new FlexiTableTextConditionRule("VolumeRatio", TextScheme.DisplayScheme, QuoteFields.volume_ratio) { FieldFormat = "precise" }),
        };

        /// <summary>
        /// Uses the same width-and-double-maximum scheme as the block table; for example,
        /// BelongIndustry starts at 120 and can widen to 240.
        /// </summary>
        private readonly Dictionary<string, double> _stockWidth = new()
        {
            { "#", 50 }, // 序号
            { "Code",60 }, // 证券代码
            { "Name",70 }, // 证券简称
            { "RisePercent",75 }, // 涨跌幅
            { "Last",60 }, // 最新价
            { "IncreateRate",70 }, // 涨速
            { "NetInstitutionalFlow",85 }, // 机构净流入
            { "MainNet",95 }, // 主力净额
            { "FlowMarketCap",105 }, // 流通市值
            { "BelongIndustry",120 }, // 所属行业
            { "ActualTurnover",95 }, // 换手率
            { "VolumeRatio",80 }, // 量比
            { "FiveRisePercent",70 }, // 5日涨幅
            { "TenRisePercent",70 }, // 10日涨幅
            { "PERatio",68 }, // 市盈率
            { "PBRatio",60 }, // 市净率
        };

        public HotThemeDataSource()
        {

        }

        /// <summary>
        /// After changing this, call StartDataFeed and UpdateColumn, because nothing here reacts to
        /// the change.
        /// </summary>
        public HotThemeType HotThemeType { get; set; }

        /// <summary>
        /// Every value other than AllBlock selects the stock source.
        /// </summary>
        public ITableDataSource DataSource => HotThemeType == HotThemeType.AllBlock ? _blockDataSource : _stockDataSource;

        public string ThemeKey
        {
            set
            {
                // Null or empty keys are ignored, and so is a repeat of the current key, which
                // keeps the feed from being started again for the same theme.
                if (string.IsNullOrEmpty(value) || _themeKey == value)
                {
                    return;
                }
                // The key goes to both children, so the inactive one already has the current theme
                // when the mode is switched later.
                _blockDataSource.ThemeKey = value;
                _stockDataSource.ThemeKey = value;
                _themeKey = value;
                // Starts the feed for whichever mode is set now.
                StartDataFeed();
            }
        }


        /// <summary>
        /// The inactive child is stopped before the active one starts, so only one subscription
        /// runs at a time.
        /// </summary>
        public void StartDataFeed()
        {
            if (HotThemeType == HotThemeType.AllBlock)
            {
                // 关闭股票数据订阅
                _stockDataSource.StopDataFeed();
                _blockDataSource.StartDataFeed();
            }
            else
            {
                // 关闭板块数据订阅
                _blockDataSource.StopDataFeed();
                _stockDataSource.StartDataFeed();
            }
        }

        /// <summary>
        /// Passes the request unchanged to the active child, which decides what startIndex and
        /// count mean.
        /// </summary>
        public IEnumerable<RowData> GetData(int startIndex, int count)
        {
            return HotThemeType == HotThemeType.AllBlock
                ? _blockDataSource.GetData(startIndex, count)
                : _stockDataSource.GetData(startIndex, count);
        }

        /// <summary>
        /// Stops both children whatever the mode, unlike StartDataFeed.
        /// </summary>
        public void StopDataFeed()
        {
            _stockDataSource.StopDataFeed();
            _blockDataSource.StopDataFeed();
        }

        /// <summary>
        /// The getter reads the stock child's delegate only. The setter gives the same delegate to
        /// both children, so either one can ask the view for its visible range once it becomes
        /// active.
        /// </summary>
        public Func<(int topRow, int bottomRow)> GetVisibleRow
        {
            get => _stockDataSource.GetVisibleRow;
            set
            {
                _stockDataSource.GetVisibleRow = value;
                _blockDataSource.GetVisibleRow = value;
            }
        }

        /// <summary>
        /// Returns an empty string in stock mode, and also when GetData(row, 1) returns no row or
        /// its SourceObject is not a HotThemeBlockModel.
        /// </summary>
        public string GetRowBlockCode(int row)
        {
            if (HotThemeType == HotThemeType.AllBlock)
            {
                var blockModel = _blockDataSource.GetData(row, 1).FirstOrDefault()?.SourceObject as HotThemeBlockModel;
                if (blockModel != null)
                {
                    return blockModel.BlockCode;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns null in stock mode, when the row has no block model, or when the block is not a
        /// THS block.
        /// </summary>
        public Block? GetRowBlock(int row)
        {
            if (HotThemeType == HotThemeType.AllBlock)
            {
                var blockModel = _blockDataSource.GetData(row, 1).FirstOrDefault()?.SourceObject as HotThemeBlockModel;
                // BlockCode is parsed as hexadecimal without a "0x" prefix, so "1A2B" gives
                // subfield 6699; a code that is not valid hex makes TryParse fail and the result
                // null.
                return blockModel != null && blockModel.IsThsBlock && int.TryParse(blockModel.BlockCode, NumberStyles.HexNumber, null, out var subfield)
                    ? new Block(subfield, blockModel.SubField)
                    : null;
            }

            return null;
        }

        /// <summary>
        /// Returns Security.BadSecurity instead of null when no model is found, in either mode, so
        /// callers can test against that value.
        /// </summary>
        public Security GetRowSecurity(int row)
        {
            if (HotThemeType == HotThemeType.AllBlock)
            {
                var blockModel = _blockDataSource.GetData(row, 1).FirstOrDefault()?.SourceObject as HotThemeBlockModel;
                return blockModel != null ? blockModel.Security : Security.BadSecurity;
            }

            var stockModel = _stockDataSource.GetData(row, 1).FirstOrDefault()?.SourceObject as HotThemeStockModel;
            return stockModel != null ? stockModel.Security : Security.BadSecurity;
        }

        /// <summary>
        /// Applies only the settings that do not depend on the mode. The row-number width of 50
        /// matches the "#" entries in both width tables, and the "#" column is centered and cannot
        /// be sorted.
        /// </summary>
        public void InitColumn(FlexiTableViewModel viewModel)
        {
            viewModel.RowNumberColumnWidth = 50;
            viewModel.SetTableColumnSortable("#", false);
            viewModel.SetTableColumnAlign("#", TextAlignment.Center);
            viewModel.SetTableColumnAlign("BlockType", TextAlignment.Right);
        }

        /// <summary>
        /// Adds every block rule and then applies the block widths.
        /// </summary>
        public void UpdateAllBlockColumn(FlexiTableViewModel viewModel)
        {
            foreach (var tuple in _blockRuleConditions)
            {
                viewModel.AddCondition(tuple.rule, tuple.colName);
            }

            foreach (var co in _blockWidth)
            {
                viewModel.SetTableColumnWidth(co.Key, co.Value);
                viewModel.SetTableColumnMaxWidth(co.Key, co.Value * 2);
            }

            // SubField gets the same value as its width and its maximum, so it stays at 130 and
            // cannot be widened.
            viewModel.SetTableColumnWidth("SubField", 130);
            viewModel.SetTableColumnMaxWidth("SubField", 130);
        }

        public void UpdateAllStockColumn(FlexiTableViewModel viewModel)
        {
            foreach (var tuple in _stockRuleConditions)
            {
                viewModel.AddCondition(tuple.rule, tuple.colName);
            }

            foreach (var co in _stockWidth)
            {
                viewModel.SetTableColumnWidth(co.Key, co.Value);
                viewModel.SetTableColumnMaxWidth(co.Key, co.Value * 2);
            }
        }

        /// <summary>
        /// Chooses the rule and width tables by the current mode; any mode other than AllBlock gets
        /// the stock columns.
        /// </summary>
        public void UpdateColumn(FlexiTableViewModel viewModel)
        {
            if (HotThemeType == HotThemeType.AllBlock)
            {
                UpdateAllBlockColumn(viewModel);
            }
            else
            {
                UpdateAllStockColumn(viewModel);
            }
        }

        /// <summary>
        /// Only stock mode requests data again when the visible rows change; block mode does
        /// nothing in this handler.
        /// </summary>
        public void OnVisibleRowsChanged(object sender, VisibleRowsChangedEventArgs e)
        {
            if (HotThemeType != HotThemeType.AllBlock)
            {
                _stockDataSource.RequestDataAsync(false);
            }
        }
    }
}
