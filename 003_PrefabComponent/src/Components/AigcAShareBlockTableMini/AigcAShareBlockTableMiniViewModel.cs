using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PrefabComponent.Base;
using PrefabComponent.Plugin.Interface;
using Privotec.Context;
using Privotec.Core;
using Privotec.Core.Interfaces.DataAccess.Business;
using Privotec.DataModel.Business;
using Privotec.Table.Core.DataSources;
using Privotec.Table.Core.Events;

namespace PrefabComponent.Components.AigcAShareBlockTableMini
{
    /// <summary>
    /// A small table of the A-share block: the leading stocks by rise, with name, latest price and
    /// rise, refreshed on the global timer. The selected row is the linked stock: it goes to the
    /// plug-in group and to LinkSecuirtyChanged.
    /// </summary>
    public class AigcAShareBlockTableMiniViewModel : BaseViewModel, ITimerCallBackSettable
    {
        /// <summary>
        /// Rows the table asks for.
        /// </summary>
        public const int RowCount = 50;

        private const int RefreshSeconds = 10;

        private readonly IPluginMessageCenter _pluginMessageCenter;
        private readonly ModelTableDataSource<AShareBlockStockRow> _dataSource = new ModelTableDataSource<AShareBlockStockRow>();

        public AigcAShareBlockTableMiniViewModel(IFrameMenuCreator frameMenuCreator, IPluginMessageCenter pluginMessageCenter)
        {
            _pluginMessageCenter = pluginMessageCenter;
            QuotationTableVM.SetTableData(_dataSource, true);
            QuotationTableVM.GetRowSecurity += (row, column) => RowSecurity(row);
            QuotationTableVM.SelectionChanged += OnSelectionChanged;
        }

        public QuotationTableViewModel QuotationTableVM { get; } = new QuotationTableViewModel { AutoSelectFirstRow = true };

        /// <summary>
        /// The stocks in the table, in its order.
        /// </summary>
        public IReadOnlyList<Security> CurrentSecurities => _dataSource.Items.Select(r => r.Security).ToList();

        /// <summary>
        /// Called with the newly linked stock.
        /// </summary>
        public Action<Security> LinkSecuirtyChanged { get; set; }

        public override void Start()
        {
            var timer = PrivotecContext?.GetInterface<IGlobalTimer>();
            timer?.UnRegistry(this);
            timer?.Registry(this, RefreshSeconds);
            _ = RequestDataAsync();
        }

        public override void Stop()
        {
            PrivotecContext?.GetInterface<IGlobalTimer>()?.UnRegistry(this);
        }

        public void TimerElapedCallBack()
        {
            _ = RequestDataAsync();
        }

        /// <summary>
        /// Asks for the block's leading stocks and then their quotes; a failed sort keeps the rows
        /// shown, an empty one empties the table. False when nothing new was shown.
        /// </summary>
        internal async Task<bool> RequestDataAsync()
        {
            if (DataAccessor == null)
            {
                return false;
            }
            var sort = await DataAccessor.RequestSortDataAsync(DataAccessor.ParameterFactory.Sort.Create(Blocks.sh_sz_a, QuoteFields.rise_percentage, SortOrder.desc, 0, RowCount));
            if (sort == null || sort.IsBad || sort.ErrorCode != BussinessResponseCode.Normal || sort.securities == null)
            {
                return false;
            }
            var securities = sort.securities.ToList();
            var rows = securities.Select(s => new AShareBlockStockRow { Security = s, Name = s.Code }).ToList();
            if (securities.Count > 0)
            {
                var fields = new List<QuoteField> { QuoteFields.security_name, QuoteFields.latest, QuoteFields.rise_percentage };
                var quotes = await DataAccessor.RequestRealtimeDataAsync(DataAccessor.ParameterFactory.Realtime.Create(securities, fields));
                if (quotes != null && !quotes.IsBad)
                {
                    foreach (var row in rows.Where(r => quotes.IsExists(r.Security)))
                    {
                        var name = quotes.GetStringValue(row.Security, QuoteFields.security_name);
                        row.Name = string.IsNullOrEmpty(name) ? row.Name : name;
                        row.Latest = quotes.GetDoubleValue(row.Security, QuoteFields.latest);
                        row.RisePercentage = quotes.GetDoubleValue(row.Security, QuoteFields.rise_percentage);
                    }
                }
            }
            // A refresh that still holds the linked stock keeps the scroll and that stock's row
            // selected (not cast again); otherwise the table starts anew.
            var linked = QuotationTableVM.ConfigurationProperties.LinkSecurity;
            var refresh = rows.Any(r => r.Security.Equals(linked));
            _dataSource.SetItems(rows, !refresh);
            if (refresh)
            {
                QuotationTableVM.TableViewModel.Select(CurrentSecurities.ToList().IndexOf(linked));
            }
            return true;
        }

        private Security RowSecurity(int row)
        {
            var items = _dataSource.Items;
            return row >= 0 && row < items.Count ? items[row].Security : null;
        }

        /// <summary>
        /// A selected row that holds another stock becomes the linked stock.
        /// </summary>
        private void OnSelectionChanged(object sender, TableSelectionChangedEventArgs e)
        {
            var security = e.TriggerRow.HasValue ? RowSecurity(e.TriggerRow.Value) : null;
            if (Security.IsNullOrBad(security) || security.Equals(QuotationTableVM.ConfigurationProperties.LinkSecurity))
            {
                return;
            }
            QuotationTableVM.ConfigurationProperties.LinkSecurity = security;
            _pluginMessageCenter?.CastMessageToGroup(new CastSecurityMessage(security));
            LinkSecuirtyChanged?.Invoke(security);
        }
    }
}
