using System.Linq;
using MaybeAbnormalFluctuation.Models;
using PrefabComponent.Base;
using PrefabComponent.ComplexPrefab.FlexiTable;
using PrefabComponent.Plugin.Interface;
using Privotec.Table.Core.DataSources;

namespace MaybeAbnormalFluctuation.ViewModels
{
    /// <summary>
    /// The possible-abnormal-fluctuation panel: a table of AbnormalFluctuationModel rows whose
    /// name, change, trigger, deviation and triggered cells are drawn by the content providers of
    /// AbnormalFluctuationCellContentTemplate. Rows come from a page of the reply
    /// (MaybeAbnormalFluctuationDatas); the repo names no address to ask for it.
    /// </summary>
    public class MaybeAbnormalFluctuationViewModel : BaseViewModel
    {
        private readonly ModelTableDataSource<AbnormalFluctuationModel> _dataSource = new ModelTableDataSource<AbnormalFluctuationModel>();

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
    }
}
