using System;
using System.Linq;
using System.Threading.Tasks;
using PrefabComponent.Base;
using PrefabComponent.Business.BlockRotation;
using PrefabComponent.Plugin.Interface;
using Privotec.Context;
using Privotec.Table.ComparisonTable;
using Privotec.Table.Core.Rendering.Engine.Cell;
using Privotec.Util;

namespace PrefabComponent.Business
{
    /// <summary>
    /// Block rotation: the hot-block ranking of each trade date (rotation cells) beside how often
    /// each block was on the board in the chosen period (rank-frequency cells), for the block
    /// type, sort field, period and rank range of BlockRotationSettingViewModel; refreshed every
    /// 60 s by the global timer.
    /// </summary>
    public class BlockRotationViewModel : BaseViewModel, ITimerCallBackSettable
    {
        private BlockRotationSettingViewModel _setting = new BlockRotationSettingViewModel();

        static BlockRotationViewModel()
        {
            CellRenderers.Register(RotationCellMetaData.RotationCell, new RotationCellRenderer());
            CellRenderers.Register(RankFrequencyCellMetaData.RankFrequencyCell, new RankFrequencyCellRenderer());
        }

        public BlockRotationViewModel(IPluginSetting pluginSetting, IFrameMenuCreator frameMenuCreator, IPluginMessageCenter pluginMessageCenter)
            : base(pluginSetting, frameMenuCreator, pluginMessageCenter)
        {
            RotationTable.SetRequestService(RotationService);
            RankFrequencyTable.SetRequestService(RankFrequencyService);
        }

        public RotationDataService RotationService { get; } = new RotationDataService();

        public RankFrequencyDataService RankFrequencyService { get; } = new RankFrequencyDataService();

        public ComparisonTableViewModel RotationTable { get; } = new ComparisonTableViewModel();

        public ComparisonTableViewModel RankFrequencyTable { get; } = new ComparisonTableViewModel();

        public override void LoadConfig(string config)
        {
            if (!string.IsNullOrEmpty(config))
            {
                _setting = JsonHelper.DeserializeObjectByString<BlockRotationSettingViewModel>(config) ?? new BlockRotationSettingViewModel();
            }
        }

        /// <summary>
        /// Requests both tables with the menu entries the setting names (the first entry where a
        /// name is unknown).
        /// </summary>
        public async Task RequestDataAsync()
        {
            var block = BlockRotationMenuConfig.BlockTypeMenuConfigs.FirstOrDefault(b => b.Block == _setting.DefaultBlock) ?? BlockRotationMenuConfig.BlockTypeMenuConfigs.First();
            var field = BlockRotationMenuConfig.GetSortFieldByName(_setting.RankSort) ?? BlockRotationMenuConfig.SortFieldMenuConfigs.First();
            var period = BlockRotationMenuConfig.GetRankPeriodByName(_setting.RankPeriod) ?? BlockRotationMenuConfig.RankPeriodMenuConfigs.First();
            var range = BlockRotationMenuConfig.GetRankRangeByName(_setting.RankRange) ?? BlockRotationMenuConfig.RankRangeMenuConfigs.First();
            try
            {
                await Task.WhenAll(
                    RotationService.RequestRotationDataAsync(block.Type, field, range.TopCount, range.BottomCount),
                    RankFrequencyService.RequestRankFrequencyDataAsync(block.Type, field.Field, period.Days, range.TopCount, range.BottomCount));
                await RankFrequencyTable.RefreshAsync();
                await RotationTable.RefreshAsync();
            }
            catch (Exception ex)
            {
                PrefabLogger?.Error("BlockRotation request error " + ex.Message);
            }
        }

        public void TimerElapedCallBack()
        {
            // The global timer calls on a thread-pool thread: the request starts on the UI thread,
            // so the rows and cells are replaced there, where ComparisonTable draws them.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => _ = RequestDataAsync()));
        }

        public override void Start()
        {
            RankFrequencyTable.Start();
            _ = RequestDataAsync();
            PrivotecContext?.GetInterface<IGlobalTimer>()?.Registry(this, 60);
        }

        public override void Stop()
        {
            PrivotecContext?.GetInterface<IGlobalTimer>()?.UnRegistry(this);
            RankFrequencyTable.Stop();
        }
    }
}
