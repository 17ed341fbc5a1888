using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PrefabComponent.Base;
using PrefabComponent.ComplexPrefab.FlexiTable;
using PrefabComponent.Plugin.Interface;
using Privotec.Context;
using Privotec.Core;
using Privotec.DataModel.Business;
using Privotec.Table.Core.ViewModels.Data;

namespace PrefabComponent.Business
{
    /// <summary>
    /// The industry bonus (dividend) ranking: the industry blocks (Blocks.ths_hszs_bk) by dividend
    /// yield, one row each with the columns of BonusRankingTableConfig read by their quote
    /// fields, in a FlexiTable; refreshed every 60 s by the global timer.
    /// </summary>
    public class IndustryBonusRankingViewModel : BaseViewModel, ITimerCallBackSettable
    {
        /// <summary>
        /// The most rows asked for: the first of the blocks by dividend yield.
        /// </summary>
        private const int MaxRowCount = 100;

        private readonly BonusRankingDataSource _source = new BonusRankingDataSource();

        public IndustryBonusRankingViewModel(IPluginSetting pluginSetting, IFrameMenuCreator frameMenuCreator, IPluginMessageCenter pluginMessageCenter)
            : base(pluginSetting, frameMenuCreator, pluginMessageCenter)
        {
            Table.SetTableData(_source, true);
            foreach (var definition in BonusRankingTableConfig.GetColumnDefinitions())
            {
                Table.SetTableColumnWidth(definition.ColumnId, definition.Width);
                Table.AddCondition(new FlexiTableColorConditionRule(definition.ColumnId, definition.ColorScheme) { QuoteField = definition.QuoteField }, definition.ColumnId);
                Table.AddCondition(new FlexiTableTextConditionRule(definition.ColumnId, definition.TextScheme, definition.QuoteField), definition.ColumnId);
            }
            Table.GetRowSecurity += (row, column) => _source.GetData(row, 1).FirstOrDefault()?.SourceObject as Security;
        }

        public FlexiTableViewModel Table { get; } = new FlexiTableViewModel { AutoSelectFirstRow = true };

        /// <summary>
        /// Sorts the industry blocks by dividend yield, then reads every column's field; the rows
        /// are replaced as a whole. No accessor or no block leaves the rows as they were.
        /// </summary>
        public async Task<bool> RequestDataAsync()
        {
            if (DataAccessor == null)
            {
                return false;
            }
            try
            {
                var sort = await DataAccessor.RequestSortDataAsync(DataAccessor.ParameterFactory.Sort.Create(Blocks.ths_hszs_bk, QuoteFields.PMGXL, SortOrder.desc, 0, MaxRowCount));
                var securities = sort?.securities?.ToList();
                if (securities == null || securities.Count == 0)
                {
                    return false;
                }
                var definitions = BonusRankingTableConfig.GetColumnDefinitions();
                var fields = definitions.Where(d => d.QuoteField != null).Select(d => d.QuoteField).Append(QuoteFields.security_name).Distinct().ToList();
                var reply = await DataAccessor.RequestRealtimeDataAsync(DataAccessor.ParameterFactory.Realtime.Create(securities, fields));
                var rows = new List<RowData>(securities.Count);
                foreach (var security in securities)
                {
                    var row = new RowData { SourceObject = security };
                    foreach (var definition in definitions)
                    {
                        object value = definition.QuoteField != null ? reply?.GetDoubleValue(security, definition.QuoteField) ?? double.NaN : null;
                        row.SetCellValue(definition.ColumnId, value is double number && double.IsNaN(number) ? "--" : value);
                    }
                    row.SetCellValue("Code", security.Code);
                    row.SetCellValue("Name", reply?.GetStringValue(security, QuoteFields.security_name));
                    rows.Add(row);
                }
                // A reload that still holds the selected block keeps the scroll and that block's
                // row selected; otherwise the table starts anew.
                var selected = Table.TableViewModel.SelectedRows.Select(r => Table.GetSecurity(r, 0)).FirstOrDefault();
                var refresh = securities.Contains(selected);
                _source.SetRows(rows, !refresh);
                if (refresh)
                {
                    Table.TableViewModel.Select(_source.GetData(0, rows.Count).ToList().FindIndex(r => selected.Equals(r.SourceObject)));
                }
                return true;
            }
            catch (Exception ex)
            {
                PrefabLogger?.Error("BonusRanking request error " + ex.Message);
            }
            return false;
        }

        public void TimerElapedCallBack()
        {
            _ = RequestDataAsync();
        }

        public override void Start()
        {
            _ = RequestDataAsync();
            PrivotecContext?.GetInterface<IGlobalTimer>()?.Registry(this, 60);
        }

        public override void Stop()
        {
            PrivotecContext?.GetInterface<IGlobalTimer>()?.UnRegistry(this);
        }
    }
}
