using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MaybeAbnormalFluctuation.Models;
using Newtonsoft.Json;
using PrefabComponent.Base;
using PrefabComponent.Business.MaybeAbnormalFluctuation;
using PrefabComponent.ComplexPrefab.FlexiTable;
using PrefabComponent.Plugin.Interface;
using Privotec.Context;
using Privotec.Table.Core.DataSources;

namespace MaybeAbnormalFluctuation.ViewModels
{
    /// <summary>
    /// The possible-abnormal-fluctuation panel: a table of AbnormalFluctuationModel rows whose
    /// name, change, trigger, deviation and triggered cells are drawn by the content providers of
    /// AbnormalFluctuationCellContentTemplate. Rows come from a page of the reply
    /// (MaybeAbnormalFluctuationDatas) of a MaybeAbnormalRequest, refreshed every 60 s by the
    /// global timer.
    /// </summary>
    public class MaybeAbnormalFluctuationViewModel : BaseViewModel, ITimerCallBackSettable
    {
        // This library chose this address; the path sits beside the
        // limit-strength service of the same host.
        private const string URL = "http://quotes.example/fuyao/pc_privotec_ztjj/abnormal_fluctuation/v1/list";

        private readonly ModelTableDataSource<AbnormalFluctuationModel> _dataSource = new ModelTableDataSource<AbnormalFluctuationModel>();
        private readonly MaybeAbnormalRequest _request = new MaybeAbnormalRequest();

        public MaybeAbnormalFluctuationViewModel(IPluginSetting pluginSetting, IFrameMenuCreator frameMenuCreator, IPluginMessageCenter pluginMessageCenter)
            : base(pluginSetting, frameMenuCreator, pluginMessageCenter)
        {
            Table.SetTableData(_dataSource, true);
            var columns = Table.TableViewModel;
            columns.GetColumn(nameof(AbnormalFluctuationModel.SecurityName)).ContentProvider = new CodeNameContentProvider();
            columns.GetColumn(nameof(AbnormalFluctuationModel.PriceChangeRatio)).ContentProvider = new RaiseContentProvider();
            columns.GetColumn(nameof(AbnormalFluctuationModel.PriceChangeRatioTrigger)).ContentProvider = new TriggerConditionContentProvider();
            columns.GetColumn(nameof(AbnormalFluctuationModel.RatioDeviation)).ContentProvider = new PriceChangeRatioDeviationContentProvider();
            columns.GetColumn(nameof(AbnormalFluctuationModel.IsRuleTriggered)).ContentProvider = new IsRuleTriggeredContentProvider();
        }

        public FlexiTableViewModel Table { get; } = new FlexiTableViewModel { AutoSelectFirstRow = true };

        /// <summary>
        /// Shows the rows of a reply page (null or no data: an empty table).
        /// </summary>
        public void ShowPage(MaybeAbnormalFluctuationDatas page)
        {
            _dataSource.SetItems(page?.Data?.Select(d => d.ToModelData()));
        }

        /// <summary>
        /// Asks for the request's page; a failed status, an empty reply or a failed request empties
        /// the table.
        /// </summary>
        internal async Task RequestDataAsync()
        {
            MaybeAbnormalFluctuationDatas page = null;
            try
            {
                var url = $"{URL}?page={_request.PageId}&size={_request.PageSize}";
                var text = await PrivotecContext.DataAccessor.DataProviders.HttpProvider.HttpGetStringAsync(url, new Dictionary<string, string>());
                var reply = JsonConvert.DeserializeObject<ApiResponse<MaybeAbnormalFluctuationDatas>>(text);
                page = reply?.StatusCode == 0 ? reply.Data : null;
            }
            catch (Exception ex)
            {
                PrefabLogger?.Error("MaybeAbnormalFluctuation request error " + ex.Message);
            }
            ShowPage(page);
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
