using System.Linq;
using System.Threading.Tasks;
using PrefabComponent.Base;
using PrefabComponent.Business.PerformanceForcast.Configuration;
using PrefabComponent.Business.PerformanceForcast.Models;
using PrefabComponent.Business.PerformanceForcast.Services;
using PrefabComponent.ComplexPrefab.FlexiTable;
using PrefabComponent.Plugin.Interface;
using Privotec.Context;
using Privotec.Table.Core.DataSources;
using Privotec.Table.Core.Events;

namespace PrefabComponent.Business
{
    /// <summary>
    /// The performance-forecast panel: the latest results of the stocks (StockPerformanceModel,
    /// columns by StockPerformanceTableConfig) over the reports of one stock
    /// (HistoricalPerformanceModel, columns by HistoricalPerformanceTableConfig). Each table shows
    /// a data result of PerformanceDataService; a failed result empties it and shows its message.
    /// The latest results refresh every 60 s by the global timer; selecting one of them loads that
    /// stock's reports.
    /// </summary>
    public class PerformanceForcastViewModel : BaseViewModel, ITimerCallBackSettable
    {
        private readonly ModelTableDataSource<StockPerformanceModel> _latestSource = new ModelTableDataSource<StockPerformanceModel>();
        private readonly ModelTableDataSource<HistoricalPerformanceModel> _historySource = new ModelTableDataSource<HistoricalPerformanceModel>();
        private string _errorMessage;

        public PerformanceForcastViewModel(IPluginSetting pluginSetting, IFrameMenuCreator frameMenuCreator, IPluginMessageCenter pluginMessageCenter)
            : base(pluginSetting, frameMenuCreator, pluginMessageCenter)
        {
            LatestTable.SetTableData(_latestSource, true);
            StockPerformanceTableConfig.ConfigureColumns(LatestTable);
            HistoryTable.SetTableData(_historySource, true);
            HistoricalPerformanceTableConfig.ConfigureColumns(HistoryTable);
            LatestTable.SelectionChanged += OnLatestSelectionChanged;
        }

        public FlexiTableViewModel LatestTable { get; } = new FlexiTableViewModel { AutoSelectFirstRow = true };

        public FlexiTableViewModel HistoryTable { get; } = new FlexiTableViewModel();

        /// <summary>
        /// The message of the last failed result; null after a success.
        /// </summary>
        public string ErrorMessage
        {
            get => _errorMessage;
            private set => SetProperty(ref _errorMessage, value);
        }

        public void ShowLatest(PerformanceDataResult result)
        {
            ErrorMessage = result?.IsSuccess == false ? result.ErrorMessage : null;
            // A refresh that still holds the selected stock keeps the scroll and that stock's row
            // selected; otherwise the table starts anew.
            var selected = LatestTable.TableViewModel.SelectedRows.Select(r => _latestSource.Items.ElementAtOrDefault(r)?.Security).FirstOrDefault();
            var refresh = selected != null && result?.Data?.Any(m => selected.Equals(m.Security)) == true;
            _latestSource.SetItems(result?.Data, !refresh);
            if (refresh)
            {
                LatestTable.TableViewModel.Select(_latestSource.Items.ToList().FindIndex(m => selected.Equals(m.Security)));
            }
        }

        public void ShowHistory(HistoricalPerformanceDataResult result)
        {
            ErrorMessage = result?.IsSuccess == false ? result.ErrorMessage : null;
            _historySource.SetItems(result?.Data);
        }

        public void TimerElapedCallBack()
        {
            _ = LoadLatestAsync();
        }

        public override void Start()
        {
            _ = LoadLatestAsync();
            PrivotecContext?.GetInterface<IGlobalTimer>()?.Registry(this, 60);
        }

        public override void Stop()
        {
            PrivotecContext?.GetInterface<IGlobalTimer>()?.UnRegistry(this);
        }

        private async Task LoadLatestAsync()
        {
            ShowLatest(await PerformanceDataService.QueryLatestAsync());
        }

        private async void OnLatestSelectionChanged(object sender, TableSelectionChangedEventArgs e)
        {
            var rows = _latestSource.Items;
            if (e.TriggerRow is int row && row < rows.Count)
            {
                ShowHistory(await PerformanceDataService.QueryHistoryAsync(rows[row].Security));
            }
        }
    }
}
